/*
 * Checks licenses with a web licensing service, computes backup schedules and storage use, and
 * handles setup downloads, archives and external processes. ValidateAndGetLicense fetches a
 * license and passes it to ValidateLicense, which checks the status, expiry, VAT number, cloud
 * backup module and storage quota. DownloadSetup runs that check before it picks the installer
 * prefix. CalculateKBUsed gets the backup list through getRecoveryBackups and sums it, giving a KB
 * figure of the kind ValidateLicense takes as currentKBUsed. Compress and ExtractAll wrap
 * SharpCompress to write zip files and unpack archives.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using Garverio.Core.Helpers;
using Serilog;
using SharpCompress.Archives;
using SharpCompress.Writers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CloudDataRecoveryService.Common
{
	public static class Utils
	{
		/// <summary>
		/// Only prefix "R" can change: if any module's ItemCode is in this list, the result is
		/// "EasyAutomation" instead of "RetailShopAutomation". An unknown prefix throws
		/// KeyNotFoundException at the dictionary lookup.
		/// </summary>
		public static string GetPrefixFilenameDownloadSetup(List<ApiLicenseItem> modules, string appPrefix)
		{
			List<string> easyAutomationModuleNames = new List<string>()
			{
				"LS EASYAVA",
				"LS EASYCON",
				"LS EASYCONMAG",
				"LS EASYEDU",
				"LS EASYMAGFAT",
				"LTD EASYAVA",
				"LTD EASYCON",
				"LTD EASYCONMAG",
				"LTD EASYEDU",
				"LTD EASYMAGFAT"
			};

			string prefixDownload = Constants.GetDownloadPrefixFilename()[appPrefix];
			
			if (appPrefix != "R")		// solo Retail può avere configurazioni differenti
				return prefixDownload;

			foreach (ApiLicenseItem item in modules)
			{
				if (easyAutomationModuleNames.Contains(item.ItemCode))
					return "EasyAutomation";
			}

			return prefixDownload;

		}

		/// <summary>
		/// Prossimo backup secondo la schedulazione, dopo NextBackupDateTimeUtc se c'è: null se sospeso.
		/// </summary>
		public static DateTime? GetNextBackupDateTimeUtc(ApplicationItem item)
		{
			// The stored BackupType text must exactly match a combo Text to get its Value, which
			// then maps to days; for example "1 Settimana" gives Value 2 and 7 days. If no text
			// matches, First throws.
			int daysInterval = Constants.GetBackupDaysInterval()[Constants.GetCbxBackupTypeDatasource.First(x => x.Text == item.BackupType).Value];
			if (daysInterval == 0)
				return null;

			// With no stored time, the first run is today at BackupTime hours. For intervals
			// longer than one day it moves ahead to the chosen weekday: on a Wednesday (3) with
			// BackupDayOfWeek 1, (1 - 3 + 7) % 7 = 5 days, which lands on Monday.
			DateTime next = item.NextBackupDateTimeUtc?.ToLocalTime()
				?? DateTime.Today.AddHours(item.BackupTime).AddDays(daysInterval > 1 ? (item.BackupDayOfWeek - (int)DateTime.Today.DayOfWeek + 7) % 7 : 0);
			// Adds whole intervals until the time is in the future, so a slot that has already
			// passed moves to the next one on the same cadence.
			while (next <= DateTime.Now)
				next = next.AddDays(daysInterval);

			return next.ToUniversalTime();
		}

		public static ApiResponseLicense GetLicenseData(string licenseNumber)
		{
			WebLicensingHelper webLicensing = new WebLicensingHelper();
			ApiResponseLicense apiResponse = webLicensing.GetLicenseData(licenseNumber);
			return apiResponse;
		}
		
		public static void ValidateLicense(ApiResponseLicense apiResponse, string vatNumber = null,
			int addDaysToExpirationDate = 0, bool? checkSize = false, int? currentKBUsed = 0)
		{
			if (!apiResponse.Status)
				throw new Exception(apiResponse.Message);

			var license = apiResponse.Response;

			// Reads the first eight characters as yyyyMMdd and extends the date by
			// addDaysToExpirationDate. This parse runs before the status check, so a malformed
			// date throws first.
			DateTime expirationDate = DateTime.ParseExact(license.ExpirationDate.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture)
				.AddDays(addDaysToExpirationDate);

			if (license.LicenseStatus != 1 && license.LicenseStatus != 2 && license.LicenseStatus != 4)
				throw new Exception($"Status licenza errato. VALORE STATUS = {license.LicenseStatus}");

			// Compares dates only, so the license is still valid on its expiration day.
			if (DateTime.Now.Date > expirationDate.Date)
				throw new Exception("La licenza " + license.LicenseNumber + " risulta essere scaduta il " + expirationDate.ToString("dd/MM/yyyy"));

			if (vatNumber != null && license.Customer.VatNumber != vatNumber)
				throw new Exception("La partita iva inserita non risulta collegata alla licenza inserita.");

			foreach (var item in license.LicenseModules)
			{
				//Calcolo modulo cloud backup
				if (item.ItemCode == "LTD MODULOCLOUDREC" || item.ItemCode == "LTD MODULOCLOUDREC10" || item.ItemCode == "LTD MODULOCLOUDREC50")
				{
					int megaBytes = 0;
					switch (item.ItemCode)
					{
						case "LTD MODULOCLOUDREC":
							megaBytes = 3;
							break;
						case "LTD MODULOCLOUDREC10":
							megaBytes = 10;
							break;
						case "LTD MODULOCLOUDREC50":
							megaBytes = 50;
							break;
					}

					//Se l'opzione checkSize è attiva (valore di default false), blocco la trasmissione quando è stata raggiunta la soglia limite KB
					if (Convert.ToBoolean(checkSize) && currentKBUsed >= 1048576 * megaBytes)
						throw new Exception("Attenzione, per la licenza indicata lo spazio disponibile è terminato. Contattare il proprio referente commerciale.");

					// Runs only below the hard limit. From 80% (8388608 KB for the 10 module), a
					// warning is emailed to the customer and the supplier; sendEmail only logs a
					// mail failure, so validation still passes.
					if (Convert.ToBoolean(checkSize) && currentKBUsed >= 1048576 * megaBytes * 0.8)
					{
						NotificationHubHelper notificationHubHelper = new NotificationHubHelper(LocalDatabase.Get().ApiKey, license.LicenseNumber);
						Utils.sendEmail(notificationHubHelper, "[BACKUP CLOUD] Attenzione",
							$"Gentile utente, per la licenza {license.LicenseNumber} lo spazio disponibile sta per terminare. Contattare il proprio referente commerciale.",
							new List<string>() { license.Customer.Email,license.Supplier.Email }		// invio mail sia a cliente che a rivenditore finale
						);
					}

					return;
				}
			}
			// Reached when no module code matches, so a license without the cloud backup module
			// always fails.
			throw new Exception("Attenzione, per la licenza indicata non è presente il modulo di backup cloud. Contattare il proprio referente commerciale.");

		}

		/// <summary>
		/// Logs any sending error instead of rethrowing it, so a failed notification never breaks
		/// the caller.
		/// </summary>
		public static void sendEmail(NotificationHubHelper notificationHubHelper, string subject, string body, List<string> recipients)
		{
			try
			{
                notificationHubHelper.SendListMessages(subject, body, recipients);
            }
			catch (Exception emailEx)
			{
				Log.Error("Errore durante l'invio dell'email => {emailEx}", emailEx);

			}
		}

        public static ApiResponseLicense ValidateAndGetLicense(string licenseNumber, string vatNumber = null,
		   int addDaysToExpirationDate = 0, bool? checkSize = false, int? currentKBUsed = 0)
        {
			var dataResponse = GetLicenseData(licenseNumber);
			ValidateLicense(dataResponse, vatNumber, addDaysToExpirationDate, checkSize, currentKBUsed);
			return dataResponse;
		}
		
		public static void ProcessWaitForExit(string command, string argument)
		{
			try
			{
				Process process = new Process();
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;

				startInfo.CreateNoWindow = true;
				startInfo.UseShellExecute = false;
				startInfo.RedirectStandardOutput = true;
				startInfo.RedirectStandardError = true;

				startInfo.FileName = command;	
				startInfo.Arguments = argument;	

				process.StartInfo = startInfo;
				process.Start();

				// Reads stderr asynchronously while stdout is read to the end, so a child process
				// that fills the stderr pipe cannot stall while this thread waits on stdout.
				var errorReading = process.StandardError.ReadToEndAsync();
				string outputText = process.StandardOutput.ReadToEnd();
				if (!string.IsNullOrEmpty(outputText))
					Log.Information(outputText);

				string errorText = errorReading.Result;
				if (!string.IsNullOrEmpty(errorText))
					Log.Error(errorText);

				// Both streams are already at their end, so this only waits for the process to
				// exit; the exit code is not checked.
				process.WaitForExit();
				process.Dispose();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public static DownloadSetupAsynchResult DownloadSetup(string workingSpaceDirectory, ApplicationItem applicationItem)
		{
			// An invalid license or VAT number throws here, before anything is downloaded.
			ApiResponseLicense dataResponse = Utils.ValidateAndGetLicense(applicationItem.LicenseNumber, applicationItem.VatNumber);
			string prefixDownload = GetPrefixFilenameDownloadSetup(dataResponse.Response.LicenseModules, applicationItem.Prefix);

			string url = "https://updates.vendor.example/laser-update/downloads/";
			string response = WebClientHelper.Get(url);
			var findingPattern = @"HREF=""/laser-update/downloads/(.*?).exe\""";
			var options = RegexOptions.Compiled | RegexOptions.IgnoreCase;
			// Scans the listing page in order for .exe links. It downloads the first link whose
			// absolute URL contains the prefix and saves it under its own file name in
			// workingSpaceDirectory; if none match, it throws.
			foreach (Match matchingHref in new Regex(findingPattern, options).Matches(response))
			{
				string urlFileName = matchingHref.Value;
				urlFileName = "https://updates.vendor.example" + urlFileName.Replace("HREF=\"", "").Replace("\"", "");
				
				if (urlFileName.Contains(prefixDownload))
				{
					string pathLocalFileName = workingSpaceDirectory + @"\" + urlFileName.Replace("https://updates.vendor.example/laser-update/downloads/", "");
					System.Net.WebClient wc = new System.Net.WebClient();
					Console.WriteLine("Downloading File \"{0}\" from \"{1}\"", urlFileName, pathLocalFileName);
					wc.DownloadFile(urlFileName, pathLocalFileName);

					return new DownloadSetupAsynchResult()
					{
						SetupPathFileName = pathLocalFileName,
						Success = true
					};
				}
			}

			throw new Exception("File to download not found!");
		}
	
		public static void Compress(string fileName, IEnumerable<string> files)
		{
			using (var stream = System.IO.File.Create(fileName))
			using (var writer = SharpCompress.Writers.WriterFactory.Open(stream, SharpCompress.Common.ArchiveType.Zip, SharpCompress.Common.CompressionType.Deflate))
			foreach (var file in files)
			{
				// Stores each file at the archive root under its bare name, with its folders
				// dropped.
				writer.Write(Path.GetFileName(file), file);
			}
		}

		public static void ExtractAll(string sourceArchiveFileName, string destinationDirectory)
		{
			using (Stream stream = System.IO.File.OpenRead(sourceArchiveFileName))
			{
				using (var archive = SharpCompress.Archives.ArchiveFactory.Open(stream))
				{
					foreach (var entry in archive.Entries)
					{
						if (entry.IsDirectory == false)
						{
							try
							{
								// Skips any entry whose key resolves outside the destination; the
								// others are written with their relative paths, overwriting
								// existing files.
								if (!IsInsideDirectory(destinationDirectory, entry.Key))
									continue;

								entry.WriteToDirectory(destinationDirectory, new SharpCompress.Common.ExtractionOptions
								{
									ExtractFullPath = true,
									Overwrite = true
								});
							}
							catch (Exception)
							{
								throw;
							}
						}
					}
				}
			}
		}

		private static bool IsInsideDirectory(string baseDirectory, string entryKey)
		{
			// An empty destination means the current directory. The trailing separator stops base
			// "C:\out\" from matching "C:\output\a.txt", which plain "C:\out" would match.
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;

			string targetPath = Path.GetFullPath(Path.Combine(basePath, entryKey));
			return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		public static async Task<int> CalculateKBUsed(string licenseNumber)
		{
			var localDatabaseModel = LocalDatabase.Get();

            var dataResponse = await Task.Run(() => { return getRecoveryBackups(licenseNumber, localDatabaseModel); });


            if (!dataResponse.Status)
                throw new System.Exception(dataResponse.Message);

            // Counts only entries with Level >= 0 that are not Deleted, converting each KBSize to
            // int. A failed response throws with its message.
            return dataResponse.Response.Where(x => x.Level >= 0 && !x.Deleted).Sum(x => Convert.ToInt32(x.KBSize));
		}
	
		/// <summary>
		/// Runs synchronously and returns an already finished task. Any exception becomes a
		/// response with Status false and the message of the exception returned by
		/// GetInnerException, so callers check Status instead of catching.
		/// </summary>
		public static Task<ApiResponseCloudDataRecoveryBackups> getRecoveryBackups(string licenseNumber, LocalDatabaseModel localDatabaseModel, int? year = null)
        {
            ApiResponseCloudDataRecoveryBackups dataResponse = new ApiResponseCloudDataRecoveryBackups();

            try
            {
                var notificationHubHelper = new NotificationHubHelper(localDatabaseModel.ApiKey, licenseNumber);
                dataResponse = notificationHubHelper.GetCloudDataRecoveryBackups(new GetCloudDataRecoveryBackupsRequest()
                {
                    Year = year,
                    LicenseNumber = licenseNumber
                });
            }
            catch (Exception ex)
            {
                ex = Garverio.Core.Helpers.ErrorHelper.GetInnerException(ex);

                dataResponse = new ApiResponseCloudDataRecoveryBackups()
                {
                    Status = false,
                    Message = ex.Message
                };
            }

            return Task.FromResult(dataResponse);
        }
    }
}
