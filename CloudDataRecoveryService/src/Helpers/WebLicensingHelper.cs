/*
 * Fetches license data from the server named by the LicensingServerUrl setting; the license number
 * is URL-escaped and the reply's Status is left to the caller.
 */
using CloudDataRecoveryService.Models;
using Newtonsoft.Json;
using System;
using System.Configuration;

namespace CloudDataRecoveryService.Helpers
{
	public class WebLicensingHelper
	{
		private readonly Uri licensingServerUrl = new Uri(Convert.ToString(ConfigurationManager.AppSettings["LicensingServerUrl"]));

		public ApiResponseLicense GetLicenseData(string licenseNumber)
		{
			string response = WebClientHelper.Get(new Uri(licensingServerUrl, "api/License/GetLicenseData?licenseNumber=" + Uri.EscapeDataString(licenseNumber)));
			return JsonConvert.DeserializeObject<ApiResponseLicense>(response);
		}
	}
}
