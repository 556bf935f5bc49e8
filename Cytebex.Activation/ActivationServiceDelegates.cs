/*
 * Event signatures used by ActivationContext: every activation outcome passes an
 * ActivationResponseEventArgs built from the service reply, while the server-not-responding case
 * carries no data.
 */
namespace Cytebex.Activation
{
  /// <summary>
  /// Raised only when a deactivation attempt throws.
  /// </summary>
  public delegate void CanNotDeactivateServerNotResponding();
  public delegate void NumberOfActivationsExceeded(ActivationResponseEventArgs args);
  public delegate void SerialKeyBlocked(ActivationResponseEventArgs args);
  public delegate void SerialKeyExpired(ActivationResponseEventArgs args);
  public delegate void SerialKeyInvalid(ActivationResponseEventArgs args);
  public delegate void SerialKeyValid(ActivationResponseEventArgs args);
  public delegate void SerialKeyNearExpiration(ActivationResponseEventArgs args);
  public delegate void SerialKeyExistAndDeactivationJustOccured(ActivationResponseEventArgs args);
  public delegate void SerialKeyValidAndActivationJustOccured(ActivationResponseEventArgs args);
}
