namespace Cytebex.DriverHound.DriverManagement.InfNativeWrapper
{
	using System.Text;

	/// <summary>
	/// A line of a text Windows INF file, as found by InfFile.FindFirstLine or FindFirstKey.
	/// </summary>
	public abstract class InfLine : InfError
	{
		#region Fields

		protected Native.INFCONTEXT _context;//position of the line in the open INF
		protected string _section;//section the line belongs to
		protected string _file;//file name of the inf

		#endregion Fields

		#region Methods

		/// <summary>
		/// Returns the field at the index: 0 is the line's key, 1 its first value. Null when the
		/// line has no such field (a line without a key has no field 0).
		/// </summary>
		public string GetString(int fieldIndex)
		{
			uint requiredSize;
			StringBuilder buffer = new StringBuilder(256);
			int result = Native.SetupGetStringField(ref _context, fieldIndex, buffer, buffer.Capacity, out requiredSize);
			// A value longer than the buffer is read once more with the reported size.
			if (result == 0 && requiredSize > buffer.Capacity)
			{
				buffer.Capacity = (int)requiredSize;
				result = Native.SetupGetStringField(ref _context, fieldIndex, buffer, buffer.Capacity, out requiredSize);
			}
			if (result == 0)
			{
				GetLastError();
				return null;
			}
			ResetError();
			return buffer.ToString();
		}

		/// <summary>
		/// Number of values on the line, not counting its key.
		/// </summary>
		public int GetFieldCount()
		{
			return Native.SetupGetFieldCount(ref _context);
		}

		/// <summary>
		/// Moves to the next line of the same section; returns InfErrors.NoError when there is one.
		/// </summary>
		public uint FindNextLine()
		{
			if (Native.SetupFindNextLine(ref _context, ref _context) == 0)
			{
				GetLastError();
				_lastMessage = string.Format("No line after this one in section '{0}' of file '{1}',\r\n  message = \"{2}\"", _section, _file, LastMessage);
			}
			else
			{
				ResetError();
			}
			return LastError;
		}

		#endregion Methods
	}
}
