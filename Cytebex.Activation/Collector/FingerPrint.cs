namespace Cytebex.Activation.Collector
{
  /// <summary>
  /// Identifies this computer: the MD5 of its processor's id.
  /// </summary>
  public static class FingerPrint
  {
    private static string _value;

    public static string Value()
    {
      return _value ?? (_value = Util.GetMd5Hash(System.Convert.ToString(Wmi.Read("Win32_Processor", "ProcessorId"))));
    }
  }
}
