/*
 * Wraps outgoing HTTP calls as blocking methods that return the response body as a string.
 * Get(Uri), PostJson and Post fill a parameter model for SendData. SendData creates an HttpClient
 * for the call, sets authorization, waits on .Result and throws with the reason phrase for any
 * non-success status. Get(string) is a separate path through HttpWebRequest with no
 * authentication, and DownloadSetup uses it to fetch the listing page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace CloudDataRecoveryService.Helpers
{
	public static class WebClientHelper
	{
		public static string Get(Uri url, BasicAuthenticationCredentials credentials = null, string token = null)
		{
			return SendData(new HttpClientManagerParamsModel
			{
				Method = MethodType.GET,
				Url = url,
				Credentials = credentials,
				OAuthCredentials = new OAuthAuthentication
				{
					SerializedToken = token
				}
			});
		}

		public static string PostJson(Uri url, object jsonObject, BasicAuthenticationCredentials credentials = null, string token = null, string genericToken = null)
		{
			return SendData(new HttpClientManagerParamsModel
			{
				Method = MethodType.POSTJSON,
				Url = url,
				JsonObject = jsonObject,
				Credentials = credentials,
				GenericToken = genericToken,
				OAuthCredentials = new OAuthAuthentication
				{
					SerializedToken = token
				}
			});
		}

		public static string Post(Uri url, List<KeyValuePair<string, string>> paramsList, BasicAuthenticationCredentials credentials = null, string token = null)
		{
			return SendData(new HttpClientManagerParamsModel
			{
				Method = MethodType.POST,
				Url = url,
				ParamsList = paramsList,
				Credentials = credentials,
				OAuthCredentials = new OAuthAuthentication
				{
					SerializedToken = token
				}
			});
		}

		private static string SendData(HttpClientManagerParamsModel parameters)
		{
			using (var httpClient = new HttpClient())
			{
				// Allows 600 seconds (ten minutes) per request.
				httpClient.Timeout = new TimeSpan(0, 0, 600);

				HttpResponseMessage httpResponse;
				string contentResponse;

				// Headers are set in order and the last one wins. Basic credentials go first; a
				// bearer token from the OAuth token clears all default headers and replaces them;
				// a GenericToken clears them again and overrides both.
				if (parameters.Credentials != null)
				{
					var byteArray = new ASCIIEncoding().GetBytes(parameters.Credentials.Username + ":" + parameters.Credentials.Password);
					httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
				}


				if (parameters.OAuthCredentials != null && !string.IsNullOrEmpty(parameters.OAuthCredentials.SerializedToken))
				{
					// The serialized token is JSON read into Token, and only a non-blank
					// access_token is used; otherwise any Basic header stays.
					var token = JsonConvert.DeserializeObject<Token>(parameters.OAuthCredentials.SerializedToken);
					if (!string.IsNullOrWhiteSpace(token.access_token))
					{
						httpClient.DefaultRequestHeaders.Clear();
						httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + token.access_token);
					}
				}

				if (!string.IsNullOrEmpty(parameters.GenericToken))
				{
					httpClient.DefaultRequestHeaders.Clear();
					httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + parameters.GenericToken);
				}


				switch (parameters.Method)
				{
					case MethodType.GET:
						httpResponse = httpClient.GetAsync(parameters.Url).Result;
						break;
					case MethodType.POSTJSON:
						httpResponse = httpClient.PostAsJsonAsync(parameters.Url, parameters.JsonObject).Result;
						break;
					case MethodType.POST:
						var content = new VeryLargeUrlEncodedContent(parameters.ParamsList);
						httpResponse = httpClient.PostAsync(parameters.Url, content).Result;
						break;
					default:
						throw new Exception("chiamata sconosciuta");
				}

				// The body is read before the status check, but on failure only the reason phrase
				// is thrown and the body is dropped.
				contentResponse = httpResponse.Content.ReadAsStringAsync().Result;

				if (httpResponse.IsSuccessStatusCode)
				{
					return contentResponse;
				}
				else
				{
					throw new Exception(httpResponse.ReasonPhrase);
				}
			}
		}

		public static string Get(string url)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			var response = (HttpWebResponse)request.GetResponse();

			// GetResponse throws WebException for error statuses, so this else branch covers other
			// non-200 codes such as 204, which throw their status description.
			if (response.StatusCode == HttpStatusCode.OK)
			{
				var receiveStream = response.GetResponseStream();
				StreamReader readStream = null;

				// Uses the charset the response declares; if there is none, StreamReader defaults
				// to UTF-8 and detects a byte order mark.
				if (String.IsNullOrWhiteSpace(response.CharacterSet))
					readStream = new StreamReader(receiveStream);
				else
					readStream = new StreamReader(receiveStream, Encoding.GetEncoding(response.CharacterSet));

				string data = readStream.ReadToEnd();
				response.Close();
				readStream.Close();

				return data;
			}
			else
			{
				throw new Exception(response.StatusDescription);
			}
		}

		#region "Inner Classes"
		public class BasicAuthenticationCredentials
		{
			public string Username { get; set; }
			public string Password { get; set; }
		}

		public class OAuthAuthentication
		{
			public string SerializedToken { get; set; }
		}

		public class HttpClientManagerParamsModel
		{
			/// <summary>
			/// Starts ParamsList empty, so the POST branch gets a list even when the caller sets
			/// none.
			/// </summary>
			public HttpClientManagerParamsModel()
			{
				ParamsList = new List<KeyValuePair<string, string>>();
			}

			public Uri Url { get; set; }
			public BasicAuthenticationCredentials Credentials { get; set; }
			public OAuthAuthentication OAuthCredentials { get; set; }
			public string GenericToken { get; set; }
			public MethodType Method { get; set; }
			public object JsonObject { get; set; }
			public List<KeyValuePair<string, string>> ParamsList { get; set; }
		}

		/// <summary>
		/// Any other value reaching SendData hits its default branch and throws.
		/// </summary>
		public enum MethodType
		{
			GET,
			POST,
			POSTJSON
		}
		#endregion
	}
}
