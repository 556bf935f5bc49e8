namespace Cytebex.DriverHound.DriverManagement.InfNativeWrapper
{
	/// <summary>
	/// Result codes of the INF wrapper methods, compared with their uint results.
	/// </summary>
	public static class InfErrors
	{
		public const uint NoError = 0;
	}
}
