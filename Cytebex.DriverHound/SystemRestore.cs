/*
 * Wraps the WMI SystemRestore class in root\default on the local machine. It lists restore points,
 * creates one marked as a driver install, and restores one by its sequence number. Each method
 * builds its own ManagementClass, so the calls share no state.
 */
namespace Cytebex.DriverHound
{
	using System.Management;
	using System.Collections.Generic;

	public class SystemRestore
	{
		#region Methods

		/// <summary>
		/// Finds restore points
		/// </summary>
		public static List<RestorePoint> FindRestorePoints()
		{
			ManagementScope scope = new ManagementScope(@"\\localhost\root\default");
			ManagementPath path = new ManagementPath("SystemRestore");

			ManagementClass manClass = new ManagementClass(scope, path, new ObjectGetOptions());

			var result = new List<RestorePoint>();
			RestorePoint restorePoint;
			// Copies only the description and the sequence number of each instance into the
			// result.
			foreach (ManagementBaseObject mbo in manClass.GetInstances(new EnumerationOptions()))
			{
				restorePoint = new RestorePoint();

				restorePoint.Description = System.Convert.ToString(mbo["Description"]);
				restorePoint.SequenceNumber = System.Convert.ToInt32(mbo["SequenceNumber"]);
				result.Add(restorePoint);
			}
			return result;

		}//method ends

		/// <summary>
		/// Create restore point
		/// </summary>
		public static int CreateRestorePoint(string description)
		{
			ManagementScope scope = new ManagementScope(@"\\localhost\root\default");
			ManagementPath path = new ManagementPath("SystemRestore");

			ManagementClass manClass = new ManagementClass(scope, path, new ObjectGetOptions());

			ManagementBaseObject restoreParams = manClass.GetMethodParameters("CreateRestorePoint");

			restoreParams["Description"] = description;
			restoreParams["RestorePointType"] = RestorePointType.DeviceDriverInstall;
			restoreParams["EventType"] = EventType.BeginSystemChange;
			// The value returned by the WMI method is discarded. The result is found by searching
			// the existing points instead.
			manClass.InvokeMethod("CreateRestorePoint",
				restoreParams, null);

			//retrive sequence number
			int seqNumber = 0;
			// Picks the highest sequence number among the points whose description exactly equals
			// description. With matching points 12 and 15 it returns 15; with no match it returns
			// 0.
			foreach (ManagementBaseObject mbo in manClass.GetInstances(new EnumerationOptions()))
			{
				string cmpDesc = System.Convert.ToString(mbo["Description"]);
				int cmpSeqNumber = System.Convert.ToInt32(mbo["SequenceNumber"]);
				if ((cmpDesc == description) && (seqNumber < cmpSeqNumber))
					seqNumber = cmpSeqNumber;
			}
			return seqNumber;

		}//method ends

		/// <summary>
		/// Restores restore point
		/// </summary>
		public static void Restore(int sequnce)
		{
			ManagementScope scope = new ManagementScope(@"\\localhost\root\default");
			ManagementPath path = new ManagementPath("SystemRestore");

			ManagementClass manClass = new ManagementClass(scope, path, new ObjectGetOptions());

			ManagementBaseObject restoreParams = manClass.GetMethodParameters("Restore");
			// Expects a sequence number such as the one CreateRestorePoint returns or
			// FindRestorePoints reads.
			restoreParams["SequenceNumber"] = sequnce;

			manClass.InvokeMethod("Restore",
				restoreParams, null);
		}

		#endregion
	}

	/// <summary>
	/// Holds the two values that FindRestorePoints reads from each WMI instance.
	/// </summary>
	public class RestorePoint
	{
		public string Description { get; set; }
		public int SequenceNumber { get; set; }
	}
}
