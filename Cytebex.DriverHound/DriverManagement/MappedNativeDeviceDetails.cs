/*
 * Reads public fields of a wrapped object by name through reflection. An unknown name or any
 * reflection failure is logged and returns null instead of throwing.
 */
using System;
using Cytebex.Utils.Log;
using System.Reflection;

namespace Cytebex.DriverHound.DriverManagement
{
	public class MappedNativeDeviceDetails
	{
		private Type _nativeType;
		private object _native;

		public MappedNativeDeviceDetails(Type nativeType, object native)
		{
			_nativeType = nativeType;
			_native = native;
		}

		public object GetFieldValue(string name)
		{
			try
			{
				return _nativeType.GetField(name).GetValue(_native);
			}
			catch (Exception ex) {
				Logger.LogException(ex);
			}
			return null;
		}
	}
}
