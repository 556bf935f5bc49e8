/*
 * Builds the client product list from an XML catalogue and then marks each product with its
 * install state, read from the Windows registry. GetProducts runs the two steps in order.
 * LoadProductsInfo reads the XML over HTTP or from a local path and turns each product element
 * into a ProductInfo. LoadProductsInstallationInfo then fills InstallationInfo from values under
 * each product's RegistryKey.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;

using CommonUtils;
using CommonUtils.Http;
using Cytebex.DriverHound.CommonEntities;
using Microsoft.Win32;

namespace Cytebex.DriverHound.DataAccess
{
	/// <summary>
	/// Loads products information and performs products checks 
	/// </summary>
	public class ProductsManager
	{
		/// <summary>
		/// Returns service url.
		/// </summary>
		public string ServiceUrl { get; private set; }

		public string LocalCache 
		{
			get;
			set;
		}

		/// <summary>
		/// Creates new instance of manager and sets service url.
		/// </summary>
		/// <param name="serviceUrl">The path to product configuration resource.</param>
		public ProductsManager(string serviceUrl)
		{
			ServiceUrl = serviceUrl;
		}

		/// <summary>
		/// Returns client products including installation info.
		/// </summary>
		public List<ProductInfo> GetProducts()
		{
			var products = LoadProductsInfo();
			LoadProductsInstallationInfo(products);
			return products;
		}

		List<ProductInfo> LoadProductsInfo()
		{
			if (string.IsNullOrEmpty(ServiceUrl))
				throw new ArgumentNullException("ServiceUrl");

			var productsList = new List<ProductInfo>();
			var document = new XmlDocument();
			// With no resolver, external DTDs or entities referenced by the XML are not fetched
			// during loading.
			document.XmlResolver = null;

			// The prefix check is case-sensitive, so any other value, an https address included,
			// goes to XmlDocument.Load.
			if (ServiceUrl.StartsWith("http://"))
			{
				document.LoadXml(WebUtil.GetPageSource(ServiceUrl));
				if (!string.IsNullOrEmpty(LocalCache))
					document.Save(LocalCache);
			}
			else
				document.Load(ServiceUrl);

			var nodes = document.SelectNodes("products/product");
			if (nodes != null)
			{
				foreach (XmlNode node in nodes)
				{
					var info = new ProductInfo();
					// Each product element must carry all six attributes read here; a missing one
					// makes the indexer return null, and the .Value access then throws.
					info.Id = node.Attributes["id"].Value;
					info.Name = HttpUtil.DecodeXml(node.Attributes["name"].Value);
					info.Text = HttpUtil.DecodeXml(node.Attributes["text"].Value);
					info.DownloadUrl = HttpUtil.DecodeXml(node.Attributes["downloadLink"].Value);
					info.RegistryKey = node.Attributes["registryKey"].Value;
					var upgradeable = Convert.ToString(node.Attributes["upgradeable"].Value);
					info.Upgradeable = (upgradeable.ToLower() == "true");
					productsList.Add(info);
				}
			}
			return productsList;
		}

		void LoadProductsInstallationInfo(List<ProductInfo> products)
		{
			for (int i = 0; i < products.Count; i++)
			{
				var product = products[i];
				var info = new ProductInfo.InstalledProductInfo();
				// A missing key or value gives null, which Convert.ToString turns into "", so the
				// flag is false; only the exact string "1" sets it.
				var value = Convert.ToString(Registry.GetValue(product.RegistryKey, "Installed", null));
				var upgradeValue = Convert.ToString(Registry.GetValue(product.RegistryKey, "Upgraded", null));
				info.Installed = value == "1";
				info.Upgraded = upgradeValue == "1";
				info.UpgradeLink = Convert.ToString(Registry.GetValue(product.RegistryKey, "UpgradeLink", null));
				product.InstallationInfo = info;
			}
		}
	}
}
