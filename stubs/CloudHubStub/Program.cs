// Stand-in for the outside servers that can't be had here: the cloud hub (backups, messages) and the
// licence server. Not the real services. Usage: CloudHubStub.exe PORT FOLDER, on 127.0.0.1.
// It keeps each uploaded backup file per licence under FOLDER with its level, size, date and Deleted flag
// (FOLDER/backups.json), lists, serves back and marks them deleted, appends each message to FOLDER/outbox.txt,
// and refuses every licence lookup.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;

namespace CloudHubStub
{
	class Backup
	{
		public int Id { get; set; }
		public string LicenseNumber { get; set; }
		public string FileName { get; set; }
		public DateTime BackupDateTimeUtc { get; set; }
		public int Level { get; set; }
		public long KBSize { get; set; }
		public bool Deleted { get; set; }
	}

	static class Program
	{
		static string folder;
		static readonly object sync = new object();

		static void Main(string[] args)
		{
			folder = Path.GetFullPath(args[1]);
			Directory.CreateDirectory(folder);

			var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{int.Parse(args[0])}/");
			listener.Start();
			Console.WriteLine($"CloudHubStub on 127.0.0.1:{args[0]}, folder {folder}");

			while (true)
			{
				var context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => handle(context));
			}
		}

		static void handle(HttpListenerContext context)
		{
			object result;
			try
			{
				string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();

				if (path == "/api/license/getlicensedata")
					result = new { Status = false, Message = "Licenza non valida: il server delle licenze ha rifiutato la richiesta." };
				else if (!(context.Request.Headers["Authorization"] ?? "").StartsWith("Bearer "))
				{
					context.Response.StatusCode = 401;
					result = new { Status = false, Message = "API key mancante." };
				}
				else
					lock (sync)
						result = hub(path, body);
			}
			catch (Exception ex)
			{
				result = new { Status = false, Message = ex.Message };
			}

			byte[] response = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(response, 0, response.Length);
			context.Response.Close();
		}

		static object hub(string path, string body)
		{
			string indexFileName = Path.Combine(folder, "backups.json");
			var backups = File.Exists(indexFileName) ? JsonConvert.DeserializeObject<List<Backup>>(File.ReadAllText(indexFileName)) : new List<Backup>();

			if (path == "/api/clouddatarecovery/upload")
			{
				var form = HttpUtility.ParseQueryString(body);
				var backup = new Backup()
				{
					Id = backups.Count + 1,
					LicenseNumber = form["LicenseNumber"],
					FileName = Path.GetFileName(form["FileName"]),
					BackupDateTimeUtc = DateTime.UtcNow,
					Level = int.Parse(form["Level"]),
					KBSize = long.Parse(form["KBSize"])
				};
				Directory.CreateDirectory(Path.Combine(folder, backup.LicenseNumber));
				File.WriteAllBytes(fileOf(backup), Convert.FromBase64String(form["FileContent"]));
				backups.Add(backup);
				File.WriteAllText(indexFileName, JsonConvert.SerializeObject(backups, Formatting.Indented));
				return new { Status = true };
			}

			var request = JObject.Parse(body);
			var licenseBackups = backups.Where(x => x.LicenseNumber == (string)request["LicenseNumber"]).ToList();
			switch (path)
			{
				case "/api/messages/sendlistmessages":
					File.AppendAllText(Path.Combine(folder, "outbox.txt"), request.ToString(Formatting.None) + Environment.NewLine);
					return new { Status = true };
				case "/api/clouddatarecovery/getbackups":
					int? year = (int?)request["Year"];
					return new { Status = true, Response = licenseBackups.Where(x => year == null || x.BackupDateTimeUtc.Year == year) };
				case "/api/clouddatarecovery/download":
					var backup = licenseBackups.Single(x => x.Id == (int)request["Id"]);
					return new { Status = true, Response = Convert.ToBase64String(File.ReadAllBytes(fileOf(backup))) };
				case "/api/clouddatarecovery/delete":
					var ids = request["Ids"].ToObject<List<int>>();
					licenseBackups.Where(x => ids.Contains(x.Id)).ToList().ForEach(x => x.Deleted = true);
					File.WriteAllText(indexFileName, JsonConvert.SerializeObject(backups, Formatting.Indented));
					return new { Status = true };
				default:
					throw new Exception("Richiesta sconosciuta: " + path);
			}
		}

		static string fileOf(Backup backup) => Path.Combine(folder, backup.LicenseNumber, backup.Id + "_" + backup.FileName);
	}
}
