/*
 * Exception carrying a message, optionally wrapping the exception that caused it.
 */
using System;

namespace Cytebex.Common.BurningUtility
{
    public class BurningException : System.Exception
    {
        public BurningException(string msg) : base(msg)
        {

        }
        public BurningException(string msg, Exception ex) : base(msg, ex)
        {

        }
    }
}
