/*
 * Shape of the licensing server's reply: the license with its status and expiry, its customer and
 * supplier contacts, and the codes of its modules.
 */
using System.Collections.Generic;

namespace CloudDataRecoveryService.Models
{
	public class ApiResponseLicense : ApiResponse<ApiLicense>
	{
	}

	public class ApiLicense
	{
		public string LicenseNumber { get; set; }
		public string ExpirationDate { get; set; }		// yyyyMMdd...
		public int LicenseStatus { get; set; }
		public ApiLicenseContact Customer { get; set; }
		public ApiLicenseContact Supplier { get; set; }
		public List<ApiLicenseItem> LicenseModules { get; set; }
	}

	public class ApiLicenseContact
	{
		public string VatNumber { get; set; }
		public string Email { get; set; }
	}

	public class ApiLicenseItem
	{
		public string ItemCode { get; set; }
	}
}
