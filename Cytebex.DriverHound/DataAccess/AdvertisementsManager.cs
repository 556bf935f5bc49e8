using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using Cytebex.DriverHound.CommonEntities;
using CommonUtils;

namespace Cytebex.DriverHound.DataAccess
{
	/// <summary>
	/// Manages advertisements
	/// </summary>
	public class AdvertisementsManager
	{
		#region Properties

		/// <summary>
		/// Gets url of advertisements service
		/// </summary>
		public string ServiceUrl { get; private set; }

		/// <summary>
		/// Gets path to file with ignores list
		/// </summary>
		public string IgnoresListFile { get; private set; }

		/// <summary>
		/// Gets/Sets timeout for connecting to service
		/// </summary>
		public Int32 ServiceTimeout { get; set; }

		#endregion

		#region Private fields

		private List<string> _ignores;

		#endregion

		/// <summary>
		/// Initializes a new instance
		/// </summary>
		/// <param name="serviceUrl">Url of advertisements service</param>
		/// <param name="ignoresListFile">Path to file with ignores list</param>
		public AdvertisementsManager(string serviceUrl, string ignoresListFile)
		{
			ServiceTimeout = 4000;
			ServiceUrl = serviceUrl;
			IgnoresListFile = ignoresListFile;
			// The ignore list is read once here; later checks use this in-memory copy.
			_ignores = GetIgnores();
		}

		/// <summary>
		/// Gets advertisements from server
		/// </summary>
		/// <returns>Collection of advertisements</returns>
		public List<AdvertisementInfo> GetAdvertisements()
		{
			// ServiceUrl has a private setter, so a null or empty value can only come from the
			// constructor.
			if (String.IsNullOrEmpty(ServiceUrl))
				throw new ArgumentNullException("ServiceUrl");

			List<AdvertisementInfo> result = new List<AdvertisementInfo>();
			XmlDocument doc = new XmlDocument();
			// With no resolver, the downloaded XML cannot make the parser fetch external DTDs or
			// entities.
			doc.XmlResolver = null;
			doc.LoadXml(CommonUtils.WebUtil.GetPageSource(ServiceUrl, ServiceTimeout));
			XmlNodeList Ads = doc.SelectNodes("//message");
			if (Ads != null)
			{
				AdvertisementInfo advert;
				foreach (XmlNode ad in Ads)
				{
					advert = new AdvertisementInfo();
					// Every attribute read here must be present: a missing one throws on .Value
					// and a malformed from/to throws in Version, so one bad message fails the
					// whole call.
					advert.Id = ad.Attributes["id"].Value;
					advert.DestinationApplication = ad.Attributes["app"].Value;
					advert.MinVersion = new Version(ad.Attributes["from"].Value);
					advert.MaxVersion = new Version(ad.Attributes["to"].Value);
					advert.Text = ad.Attributes["text"].Value;
					advert.Url = ad.Attributes["link"].Value;

					// Any other value leaves DestinationUserRole at its default.
					switch (ad.Attributes["registered"].Value.ToLower())
					{
						case "all":
							advert.DestinationUserRole = AdvertisementInfo.RegistrationRole.Any;
							break;
						case "true":
							advert.DestinationUserRole = AdvertisementInfo.RegistrationRole.Registered;
							break;
						case "false":
							advert.DestinationUserRole = AdvertisementInfo.RegistrationRole.Unregistered;
							break;
					}
					result.Add(advert);
				}
			}
			return result;
		}

		private List<string> GetIgnores()
		{
			// Also throws from the constructor when no ignores path is given.
			if (String.IsNullOrEmpty(IgnoresListFile))
				throw new ArgumentNullException("IgnoresListFile");

			// A missing file means nothing is ignored yet.
			if (!File.Exists(IgnoresListFile)) return new List<String>();
			XmlSerializer serializer = new XmlSerializer(typeof(List<string>));
			// An unreadable or corrupt file also yields an empty list, so ignores stored in it are
			// dropped.
			using (FileStream stream = new FileStream(IgnoresListFile, FileMode.OpenOrCreate))
				try
				{ return (List<string>)serializer.Deserialize(stream); }
				catch
				{ return new List<String>(); }
		}

		/// <summary>
		/// Adds advertisement's id to ignore list
		/// </summary>
		/// <param name="id">Id of advertisement</param>
		public void Ignore(string id)
		{
			// Duplicates are never written; each new id rewrites the whole file.
			if (!_ignores.Contains(id))
			{
				_ignores.Add(id);
				using (FileStream stream = new FileStream(IgnoresListFile, FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(List<string>));
					serializer.Serialize(stream, _ignores);
				}
				// Reloading makes the in-memory list match exactly what was written to the file.
				_ignores = GetIgnores();
			}
		}

		/// <summary>
		/// Determines whether particular advertisement is in ignore list
		/// </summary>
		public bool IsIgnored(AdvertisementInfo advertisement)
		{
			return _ignores.Contains(advertisement.Id);
		}

	}
}
