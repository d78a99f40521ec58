/*
 * Holds fixed lookup tables and dropdown data for the backup service. Numeric application codes
 * map to display names and to one-letter prefixes, and those prefixes key the registry paths and
 * download file prefixes. The backup schedule draws on three sources: the chosen backup type value
 * selects a day interval, and the hour and weekday lists supply the time and day. The methods
 * build a new dictionary or list on every call, while the type and weekday lists are single static
 * instances that all callers share.
 */
using CloudDataRecoveryService.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Timers;

namespace CloudDataRecoveryService.Common
{
	public static class Constants
	{
		/// <summary>
		/// Maps each one-letter application prefix to its registry subkey path; the same letters
		/// come from GetHotelDatabaseAliases.
		/// </summary>
		public static Dictionary<string, string> GetRegistryKey()
		{
			return new Dictionary<string, string>()
			{
				{"G", @"SOFTWARE\Garverio\Geri Automation\" },
				{"S", @"SOFTWARE\Garverio\Beach Automation\" },
				{"R", @"SOFTWARE\Garverio\Retail Shop Automation\" },
				{"P", @"SOFTWARE\Garverio\Hotel Automation Plus\" },
				{"H", @"SOFTWARE\Garverio\Hotel Automation\" },
				{"B", @"SOFTWARE\Garverio\Beauty Automation\" }
			};
		}

		/// <summary>
		/// Maps a backup type Value from GetCbxBackupTypeDatasource to the number of days between
		/// backups. An interval of 0 means suspended, and GetNextBackupDateTimeUtc then returns
		/// null.
		/// </summary>
		public static Dictionary<int, int> GetBackupDaysInterval()
		{
			return new Dictionary<int, int>()
			{
				{0,0 },       //	Sospeso
				{1,1 },       //	Giorno
				{2,7 },       //	1- Settimana
				{3,14},       //	2- Settimane
				{4,28}        //  MESE
			};

		}

		public static Dictionary<string, string> GetApplications()
		{
			return new Dictionary<string, string>()
			{
				{"973","Gerì"},
				{"975","Beach"},
				{"982","Retail"},
				{"974","Plus"}, 
				{"972","Hotel"},  
				{"977","Deluxe"},  
				{"976","Beauty"},
				{"987","Retail"},
				{"986","Retail"}
			};
		}

		public static Dictionary<string, string> GetDownloadPrefixFilename()
		{
			return new Dictionary<string, string>()
			{
				{"G","Hospitality"},
				{"S","Hospitality"},
				{"P","Hospitality"},
				{"H","Hospitality"},
				{"B","Hospitality"},
				{"R","RetailShopAutomation"},
			};
		}

		/// <summary>
		/// Several codes share a prefix (974 and 977 both give "P"; 982, 987 and 986 give "R"), so
		/// a prefix cannot be turned back into a single code.
		/// </summary>
		public static Dictionary<string, string> GetHotelDatabaseAliases()
		{
			return new Dictionary<string, string>()
			{
				{ "973", "G"},
				{ "975", "S"},
				{ "982", "R"},
				{ "974", "P"},
				{ "977", "P"},
				{ "972", "H"},
				{ "976", "B"},
				{ "987", "R"},
				{ "986", "R"}
			};
		}

		public static List<ComboBoxItem> GetCbxBackupTimeDatasource()
		{
			List<ComboBoxItem> comboBoxItems = new List<ComboBoxItem>();

			// Builds 24 entries; for example i = 7 gives Text "07:00" and Value 7, the hour added
			// to midnight when the schedule is computed.
			for (int i = 0; i < 24; i++)
			{
				comboBoxItems.Add(new ComboBoxItem()
				{
					Text = i.ToString().PadLeft(2, '0') + ":00",
					Value = i
				});
			}

			return comboBoxItems;
		}

		public static string GetFirebirdConnectionString()
		{
			return Convert.ToString(ConfigurationManager.AppSettings["FirebirdConnectionString"]);
		}

		public static List<ComboBoxItem> GetCbxBackupTypeDatasource = new List<ComboBoxItem>()
		{
			new ComboBoxItem()
			{
				Text = "Sospeso",
				Value = 0
			},
			new ComboBoxItem()
			{
				Text = "Giorno",
				Value = 1
			},
			new ComboBoxItem()
			{
				Text = "1 Settimana",
				Value = 2
			},
			new ComboBoxItem()
			{
				Text = "2 Settimana",
				Value = 3
			},
			new ComboBoxItem()
			{
				Text = "Mese",
				Value = 4
			},
		};

		/// <summary>
		/// Values 0 to 6 start on Sunday, which matches DayOfWeek numbering;
		/// GetNextBackupDateTimeUtc relies on this when it subtracts the current weekday.
		/// </summary>
		public static List<ComboBoxItem> GetCbxBackupDayOfWeekDatasource = new List<ComboBoxItem>()
		{
			new ComboBoxItem()
			{
				Text = "Domenica",
				Value = 0
			},
			new ComboBoxItem()
			{
				Text = "Lunedì",
				Value = 1
			},
			new ComboBoxItem()
			{
				Text = "Martedì",
				Value = 2
			},
			new ComboBoxItem()
			{
				Text = "Mercoledì",
				Value = 3
			},
			new ComboBoxItem()
			{
				Text = "Giovedì",
				Value = 4
			},
			new ComboBoxItem()
			{
				Text = "Venerdì",
				Value = 5
			},
			new ComboBoxItem()
			{
				Text = "Sabato",
				Value = 6
			},
		};
	}

	public class TimerExtended : Timer
	{
		/// <summary>
		/// Both fields are readonly, so each timer keeps the license and key it was created with.
		/// </summary>
		public TimerExtended(string licenseNumber, string apiKey)
		{
			LicenseNumber = licenseNumber;
			ApiKey = apiKey;
		}

		public readonly string LicenseNumber;
		public readonly string ApiKey;
	}
}
