/*
 * Carries the result of an activation request to event handlers as settable properties, with no
 * logic of its own.
 */
using System;

namespace Cytebex.Activation
{
  public class ActivationResponseEventArgs : EventArgs
  {
    public int ActivatedInstances { get; set; }
    public int AllowedInstancesNumber { get; set; }
    public DateTime Expires { get; set; }
    public DateTime ServerDate { get; set; }
    public bool SilentMode { get; set; }
    public string SerialKey { get; set; }
  }
}
