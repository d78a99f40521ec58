/*
 * Calls the cloud hub's JSON endpoints for one license: sending messages and listing, uploading,
 * downloading and deleting backups. Paths are resolved against the NotificationHubUrl setting,
 * which is read each time an instance is built. Every call except the listing goes through
 * checkResponse, so a reply with Status false becomes an exception carrying the hub's message.
 */
using CloudDataRecoveryService.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace CloudDataRecoveryService.Helpers
{
	/// <summary>
	/// Client del cloud hub (setting NotificationHubUrl): messaggi e backup della licenza, con l'API key come bearer token.
	/// </summary>
	public class NotificationHubHelper
	{
		/// <summary>
		/// An absent setting becomes an empty string, which the Uri constructor rejects, so
		/// construction throws. The base should end with a slash, or the relative paths replace its
		/// last segment.
		/// </summary>
		private readonly Uri notificationHubUrl = new Uri(Convert.ToString(ConfigurationManager.AppSettings["NotificationHubUrl"]));
		private readonly string apiKey;
		private readonly string licenseNumber;

		public NotificationHubHelper(string apiKey, string licenseNumber)
		{
			this.apiKey = apiKey;
			this.licenseNumber = licenseNumber;
		}

		public void SendListMessages(string subject, string body, List<string> recipients)
		{
			postJson<object>("api/Messages/SendListMessages", new { LicenseNumber = licenseNumber, Subject = subject, Body = body, Recipients = recipients });
		}

		public ApiResponseCloudDataRecoveryBackups GetCloudDataRecoveryBackups(GetCloudDataRecoveryBackupsRequest request)
		{
			// Status is left for the caller to check.
			return JsonConvert.DeserializeObject<ApiResponseCloudDataRecoveryBackups>(
				WebClientHelper.PostJson(new Uri(notificationHubUrl, "api/CloudDataRecovery/GetBackups"), request, null, null, apiKey));
		}

		public void UploadCloudDataRecoveryBackup(string fileName, int level)
		{
			byte[] fileContent = File.ReadAllBytes(fileName);
			// The size is in kilobytes rounded up: 1 byte gives 1, 1024 gives 1, 1025 gives 2 and
			// an empty file 0. The whole file is read into memory and sent as base64 in a
			// URL-encoded form field.
			string response = WebClientHelper.Post(new Uri(notificationHubUrl, "api/CloudDataRecovery/Upload"), new List<KeyValuePair<string, string>>()
			{
				new KeyValuePair<string, string>("LicenseNumber", licenseNumber),
				new KeyValuePair<string, string>("Level", level.ToString()),
				new KeyValuePair<string, string>("KBSize", ((fileContent.Length + 1023) / 1024).ToString()),
				new KeyValuePair<string, string>("FileName", Path.GetFileName(fileName)),
				new KeyValuePair<string, string>("FileContent", Convert.ToBase64String(fileContent))
			}, null, JsonConvert.SerializeObject(new Token() { access_token = apiKey }));

			checkResponse(JsonConvert.DeserializeObject<ApiResponse<object>>(response));
		}

		public byte[] DownloadCloudDataRecoveryBackup(int id)
		{
			// Status is checked before the base64 payload is decoded.
			return Convert.FromBase64String(postJson<string>("api/CloudDataRecovery/Download", new { LicenseNumber = licenseNumber, Id = id }).Response);
		}

		public void DeleteCloudDataRecoveryBackups(List<int> ids)
		{
			postJson<object>("api/CloudDataRecovery/Delete", new { LicenseNumber = licenseNumber, Ids = ids });
		}

		private ApiResponse<T> postJson<T>(string path, object request)
		{
			var response = JsonConvert.DeserializeObject<ApiResponse<T>>(WebClientHelper.PostJson(new Uri(notificationHubUrl, path), request, null, null, apiKey));
			checkResponse(response);
			return response;
		}

		private static void checkResponse<T>(ApiResponse<T> response)
		{
			if (!response.Status)
				throw new Exception(response.Message);
		}
	}
}
