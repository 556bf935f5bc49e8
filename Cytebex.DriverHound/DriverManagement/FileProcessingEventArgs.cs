/*
 * Event data that carries the DriverFile being processed.
 */
using System;

namespace Cytebex.DriverHound.DriverManagement
{
	public class FileProcessingEventArgs : EventArgs
	{
		public DriverFile File { get; set; }
	}
}
