/*
 * Decides whether a product serial key is usable on this machine and reports the outcome through
 * events. ActivateInstance first asks the remote activation service and caches each reply as XML
 * in a file named by the key's MD5 hash. If that call throws, it derives a status from the cached
 * file or from the key's form, and a background thread keeps retrying the service every two
 * minutes. Every path ends in FireCorrespondingEvent, which maps the ActivationResponse to one
 * event. DeactivateInstance reports through the same events, or through
 * CanNotDeactivateServerNotResponding when the call fails.
 */
using System;
using System.IO;
using System.Threading;
using Cytebex.Activation.ActivationService;
using Cytebex.Activation.Collector;

namespace Cytebex.Activation
{
  public class ActivationContext
  {
    /// <summary>
    /// Created lazily by Current on first read; the private constructor leaves Current as the only
    /// way to get an instance.
    /// </summary>
    private static ActivationContext _instance;

    public event NumberOfActivationsExceeded NumberOfActivationsExceeded;
    public event SerialKeyBlocked SerialKeyBlocked;
    public event SerialKeyExpired SerialKeyExpired;
    public event SerialKeyInvalid SerialKeyInvalid;
    public event SerialKeyValid SerialKeyValid;
    public event SerialKeyNearExpiration SerialKeyNearExpiration;
    public event SerialKeyExistAndDeactivationJustOccured SerialKeyExistAndDeactivationJustOccured;
    public event SerialKeyValidAndActivationJustOccured SerialKeyValidAndActivationJustOccured;
    public event CanNotDeactivateServerNotResponding CanNotDeactivateServerNotResponding;

    public static ActivationContext Current
    {
      get { return _instance ?? (_instance = new ActivationContext()); }
    }

    private ActivationContext()
    {
    }

    /// <summary>
    /// Returns true only when the final validity is SerialKeyValid, SerialKeyNearExpiration or
    /// SerialKeyValidAndActivationJustOccured; every other status gives false, including an expiry
    /// found offline. beSilent is passed only into the event args for the immediate result.
    /// </summary>
    public bool ActivateInstance(Product product, string serialKey, string appSettingsFolder, bool beSilent)
    {
      var md5 = Util.GetMd5Hash(serialKey);
      // The cache file sits directly in appSettingsFolder under the hash, so the same key always
      // reuses one file and different keys get separate files.
      var path = Path.Combine(appSettingsFolder, md5);

      ActivationInfo activationInfo;
      try
      {
        activationInfo = ActivateRemotely(serialKey, product, path);
      }
      catch (Exception)
      {
        // Any exception from the remote call or from writing the cache lands here, so the answer
        // comes from the cached reply or, with no cache, from the key's format alone.
        activationInfo = GetLocalActivationInfo(product, serialKey, path);
        // The retry thread sleeps two minutes before each attempt and stops only after one
        // succeeds; that success rewrites the cache and raises its event with SilentMode true.
        // IsBackground lets the process exit while the thread is still waiting.
        new Thread(delegate()
                     {
                       while (true)
                       {
                         Thread.Sleep(TimeSpan.FromMinutes(2));
                         try
                         {
                           activationInfo = ActivateRemotely(serialKey, product, path);
                           FireCorrespondingEvent(activationInfo, serialKey, true);
                         }
                         catch
                         {
                           continue;
                         }
                         break;
                       }
                     	
                     }){IsBackground = true, Name = "Activation Watcher"}.Start();
      }

      // Raised once here for whichever result was chosen; if the retry thread later succeeds, a
      // second event follows.
      FireCorrespondingEvent(activationInfo, serialKey, beSilent);

      return activationInfo.Validity == ActivationResponse.SerialKeyValid
             || activationInfo.Validity == ActivationResponse.SerialKeyNearExpiration
             || activationInfo.Validity == ActivationResponse.SerialKeyValidAndActivationJustOccured;
    }

    /// <summary>
    /// Sends the key, the machine fingerprint, the current time and OS and hardware details to the
    /// service, and persists the reply before returning it, so a later offline start sees the last
    /// server answer.
    /// </summary>
    private static ActivationInfo ActivateRemotely(string serialKey, Product product, string serializationPath)
    {
      var service = new ActivationService.Activation();
      var activationInfo = service.Activate(product, true, serialKey, 
                                            FingerPrint.Value(), DateTime.Now,
                                         true, OSVersion.MajorVersion,
                                         true, OSVersion.MinorVersion,
                                         true, OSVersion.SuiteMask,
                                         true, OSVersion.ProductType,
                                         true, OSVersion.BuildVersion,
                                         true, OSVersion.CsdVersion,
                                         OSVersion.ServicePackMajor, true,
                                         OSVersion.ServicePackMinor, true,
                                         OSVersion.Bits == 64, true,
                                         ComputerId.Model, ComputerId.Manufacturer,
                                         Environment.MachineName, (int)Environment.OSVersion.Platform, true);
      Serialize(activationInfo, serializationPath);
      return activationInfo;
    }

    /// <summary>
    /// Exceptions from the service call and from the event handlers it triggers are both caught and
    /// reported as CanNotDeactivateServerNotResponding.
    /// </summary>
    public void DeactivateInstance(Product product, string serialKey, string appSettingsFolder)
    {
      var service = new ActivationService.Activation();

      try
      {
        var activationInfo = service.Deactivate(product, true, serialKey,
                             FingerPrint.Value(), DateTime.Now,
                             true, OSVersion.MajorVersion,
                             true, OSVersion.MinorVersion,
                             true, OSVersion.SuiteMask,
                             true, OSVersion.ProductType,
                             true, OSVersion.BuildVersion,
                             true, OSVersion.CsdVersion,
                             OSVersion.ServicePackMajor, true,
                             OSVersion.ServicePackMinor, true,
                             OSVersion.Bits == 64, true,
                             ComputerId.Model, ComputerId.Manufacturer,
                             Environment.MachineName, (int)Environment.OSVersion.Platform, true);

        FireCorrespondingEvent(activationInfo, serialKey, false);
      }
      catch
      {
        if (CanNotDeactivateServerNotResponding != null)
          CanNotDeactivateServerNotResponding();
      }
    }

    /// <summary>
    /// Returns null instead of throwing when the file cannot be opened or parsed.
    /// </summary>
    private static ActivationInfo Deserialize(string path)
    {
      try
      {
        using(var fileStream = new FileStream(path, FileMode.Open))
        {
          var serializer = new System.Xml.Serialization.XmlSerializer(typeof (ActivationInfo), new[] {typeof (ActivationResponse)});
          return (ActivationInfo) serializer.Deserialize(fileStream);
        }
      }
      catch(Exception)
      {
        return null;
      }
    }

    private static void Serialize(ActivationInfo activationInfo, string path)
    {
      // FileMode.Create truncates an existing file, so each reply replaces the previous cache for
      // that key.
      using (var fileStream = new FileStream(path, FileMode.Create))
      {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ActivationInfo), new[] { typeof(ActivationResponse) });
        serializer.Serialize(fileStream, activationInfo);
      }
    }

    /// <summary>
    /// A cached Blocked status is kept as is; otherwise Expires decides. Example: Expires 10 days
    /// ahead gives TotalDays 10, which is at most 14, so SerialKeyNearExpiration; Expires yesterday
    /// gives SerialKeyExpired; 30 days ahead keeps the cached Validity.
    /// </summary>
    private static ActivationInfo GetLocalActivationInfo(Product product, string serialKey, string path)
    {
      ActivationInfo activationInfo;
      if(File.Exists(path))
      {
        activationInfo = Deserialize(path);
        if (activationInfo.Validity != ActivationResponse.SerialKeyBlocked)
        {
          if (activationInfo.Expires < DateTime.Now)
            activationInfo.Validity = ActivationResponse.SerialKeyExpired;
          else if (activationInfo.Expires.Subtract(DateTime.Now).TotalDays <=14)
            activationInfo.Validity = ActivationResponse.SerialKeyNearExpiration;
        }
      }
      else
      {
        // With no cache, only a format check is possible, and the other fields keep their
        // defaults.
        activationInfo = new ActivationInfo
                           {Validity = Util.IsSerialKeyInValidForm(product, serialKey) 
                           ? ActivationResponse.SerialKeyValid 
                           : ActivationResponse.SerialKeyInvalid};
      }
      return activationInfo;
    }

    /// <summary>
    /// Copies the reply's counts and dates into one args object and raises at most one event.
    /// Statuses without a case raise nothing, and events with no subscribers are skipped.
    /// </summary>
    private void FireCorrespondingEvent(ActivationInfo activationInfo, string serialKey, bool beSilent)
    {
      if (activationInfo == null)
        throw new ArgumentNullException("activationInfo");
      var activationResponseEventArgs = new ActivationResponseEventArgs
      {
        ActivatedInstances = activationInfo.ActivatedInstances,
        AllowedInstancesNumber = activationInfo.InstancesNumber,
        Expires = activationInfo.Expires,
        ServerDate = activationInfo.Date,
        SilentMode = beSilent,
        SerialKey = serialKey
      };

      switch (activationInfo.Validity)
      {
        case ActivationResponse.NumberOfActivationsExceeded:
          if (NumberOfActivationsExceeded != null)
            NumberOfActivationsExceeded(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyBlocked:
          if (SerialKeyBlocked != null)
            SerialKeyBlocked(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyExistsAndDeactivationJustOccured:
          if (SerialKeyExistAndDeactivationJustOccured != null)
            SerialKeyExistAndDeactivationJustOccured(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyExpired:
          if (SerialKeyExpired != null)
            SerialKeyExpired(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyInvalid:
          if (SerialKeyInvalid != null)
            SerialKeyInvalid(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyNearExpiration:
          if (SerialKeyNearExpiration != null)
            SerialKeyNearExpiration(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyValid:
          if (SerialKeyValid != null)
            SerialKeyValid(activationResponseEventArgs);
          break;
        case ActivationResponse.SerialKeyValidAndActivationJustOccured:
          if (SerialKeyValidAndActivationJustOccured != null)
            SerialKeyValidAndActivationJustOccured(activationResponseEventArgs);
          break;
      }
    }
  }
}
