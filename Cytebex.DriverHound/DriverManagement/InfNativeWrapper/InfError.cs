namespace Cytebex.DriverHound.DriverManagement.InfNativeWrapper
{
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Holds the error of the last SetupAPI call made through an INF wrapper object.
	/// </summary>
	public abstract class InfError
	{
		#region Fields

		private uint _lastError = InfErrors.NoError;
		protected string _lastMessage = string.Empty;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Windows error code of the last call; InfErrors.NoError after a call that succeeded.
		/// </summary>
		public uint LastError
		{
			get { return _lastError; }
		}

		public string LastMessage
		{
			get { return _lastMessage; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Takes the error the last SetupAPI call left; call it straight after the failed call.
		/// </summary>
		protected void GetLastError()
		{
			int error = Marshal.GetLastWin32Error();
			_lastError = (uint)error;
			_lastMessage = new Win32Exception(error).Message;
		}

		protected void ResetError()
		{
			_lastError = InfErrors.NoError;
			_lastMessage = string.Empty;
		}

		#endregion Methods
	}
}
