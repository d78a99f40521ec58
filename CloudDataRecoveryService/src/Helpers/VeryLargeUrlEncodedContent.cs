using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace CloudDataRecoveryService.Helpers
{
	/// <summary>
	/// Contenuto application/x-www-form-urlencoded senza il limite di lunghezza di FormUrlEncodedContent (file in base64).
	/// </summary>
	public class VeryLargeUrlEncodedContent : ByteArrayContent
	{
		public VeryLargeUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
			: base(Encoding.ASCII.GetBytes(string.Join("&", nameValueCollection.Select(x => WebUtility.UrlEncode(x.Key) + "=" + WebUtility.UrlEncode(x.Value)))))
		{
			Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
		}
	}
}
