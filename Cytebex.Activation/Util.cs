using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Cytebex.Activation.ActivationService;

namespace Cytebex.Activation
{
  public static class Util
  {
    // Three groups of five: the first two from one letter set, the last from the other, with
    // optional dashes between them.
    private const string DriverHoundKeyPattern =
      @"\A[2468bdgjmprtwyBDGJMPRTWY]{5}-?[2468bdgjmprtwyBDGJMPRTWY]{5}-?[3579cfhknqsvxzCFHKNQSVXZ]{5}\Z";

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 bytes of input.
    /// </summary>
    public static string GetMd5Hash(string input)
    {
      using (var md5 = MD5.Create())
      {
        var data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        var builder = new StringBuilder();
        foreach (var b in data)
          builder.Append(b.ToString("x2"));
        return builder.ToString();
      }
    }

    /// <summary>
    /// Checks the form of the key only; whether it is a licence is for the activation service to
    /// say. Keys of products with no known form are never in valid form.
    /// </summary>
    public static bool IsSerialKeyInValidForm(Product product, string serialKey)
    {
      if (serialKey == null)
        return false;
      switch (product)
      {
        case Product.DriverHound:
        case Product.DriverHoundAgent:
          return Regex.IsMatch(serialKey.Trim(), DriverHoundKeyPattern);
        default:
          return false;
      }
    }
  }
}
