/*
 * Lists and downloads files from the user's Google Drive through the Drive REST API, and blocks
 * the caller until each request finishes. Every public call first gets a bearer token from
 * GetGoogleDriveToken. That method reads the access token and its due time from AppSetting. Once
 * the due time has passed, RefreshGoogleDriveToken trades the stored refresh token for a new
 * access token and saves both values back. When the token comes back empty, the public methods
 * return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using NorneVio.Module.BusinessObjects.Other;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorneVio.Module.Helpers.CloudDrives
{
	public static class HelpersGoogleDrive
	{
		private static readonly string DriveApiUrl = Helpers.ServiceAddress("GoogleDriveApiUrl", "https://www.googleapis.com/drive/v3/");

		/// <summary>
		/// Returns the new access token, or empty in three cases: no refresh token is stored, the
		/// endpoint answers with a failure status, or the answer carries a blank token. Only a
		/// successful refresh overwrites the saved token and its due time.
		/// </summary>
		private static string RefreshGoogleDriveToken()
		{
			string refreshToken = AppSetting.GetStringValue("GoogleDriveRefreshToken", "");

			if(Helpers.IsNullOrWhiteSpace(refreshToken))
				return string.Empty;

			string clientId = "YOUR_GOOGLE_CLIENT_ID";
			string clientSecret = "YOUR_GOOGLE_CLIENT_SECRET";
			string url = Helpers.ServiceAddress("GoogleTokenUrl", "https://www.googleapis.com/oauth2/v4/token");

			List<KeyValuePair<string, string>> formContent = new List<KeyValuePair<string, string>>();
			formContent.Add(new KeyValuePair<string, string>("refresh_token", refreshToken));
			formContent.Add(new KeyValuePair<string, string>("client_id", clientId));
			formContent.Add(new KeyValuePair<string, string>("client_secret", clientSecret));
			formContent.Add(new KeyValuePair<string, string>("grant_type", "refresh_token"));

			using(HttpClient client = new HttpClient())
			{
				client.DefaultRequestHeaders.Accept.Clear();
				client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				HttpContent content = new FormUrlEncodedContent(formContent);

				using(var response = client.PostAsync(url, content).Result)
				{
					if(response.IsSuccessStatusCode)
					{
						string respJson = response.Content.ReadAsStringAsync().Result;
						Dictionary<string, string> resultJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(respJson);

						string accessToken = resultJson["access_token"];

						if(!Helpers.IsNullOrWhiteSpace(accessToken))
						{
							AppSetting.SaveStringValue("GoogleDriveAccessToken", accessToken);
							// The due time is set 59 minutes ahead in local time, which matches the
							// DateTime.Now check in GetGoogleDriveToken. A token saved at 10:00 is due at
							// 10:59, so a call at 11:00 refreshes it.
							AppSetting.SaveDateValue("GoogleDriveAccessTokenDue", DateTime.Now.AddMinutes(59));
							return accessToken;
						}
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the cached token while its due time still lies ahead and refreshes only after
		/// that time has passed. When no access token is stored at all, it returns empty and never
		/// tries the refresh token.
		/// </summary>
		public static string GetGoogleDriveToken()
		{
			string accessToken = AppSetting.GetStringValue("GoogleDriveAccessToken", "");

			if(Helpers.IsNullOrWhiteSpace(accessToken))
				return string.Empty;

			DateTime tokenDue = AppSetting.GetDateValue("GoogleDriveAccessTokenDue");

			//Se il token è scaduto lo rinnovo....
			if(tokenDue < DateTime.Now)
			{
				return RefreshGoogleDriveToken();
			}
			//oppure resttiuisco il valore...
			return accessToken;
		}

		public static List<GoogleDriveItem> GetGoogleDriveFiles(string folderId)
		{
			// StartNew on the default scheduler sends the request from a pool thread, so the
			// blocking GetResult below waits on a task that does not need the caller's
			// synchronization context.
			TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

			string accessToken = GetGoogleDriveToken();

			if(Helpers.IsNullOrWhiteSpace(accessToken))
				return null;

			string url = DriveApiUrl + "files?fields=kind,files(kind,name,id,size,mimeType)";

			if(!Helpers.IsNullOrWhiteSpace(folderId))
			{
				// Backslashes are doubled before quotes are escaped, so the id stays one quoted
				// literal in the query; for example a'b becomes a\'b.
				string escapedFolderId = folderId.Replace("\\", "\\\\").Replace("'", "\\'");
				// Without a folder id no q filter is appended, so the listing is limited neither
				// to one folder nor to untrashed files.
				url += $"&q='{escapedFolderId}' in parents and trashed = false";
			}

			using(HttpClient client = new HttpClient())
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

				string responseString;
				using(request)
				using(HttpResponseMessage response = factory.StartNew(() => client.SendAsync(request)).Unwrap().GetAwaiter().GetResult())
					responseString = response.Content.ReadAsStringAsync().Result;

				var fileItems= JsonConvert.DeserializeObject<JObject>(responseString);

				// A reply without a files array, such as an error body, falls through to null, and
				// so does any exception caught below.
				if(fileItems["files"] != null)
					return fileItems["files"].ToObject<List<GoogleDriveItem>>();
			}
			catch(Exception)
			{

			}

			return null;
		}

		public static GoogleDriveItemDownload DownloadGoogleDriveFile(string fileId)
		{
			TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

			string accessToken = GetGoogleDriveToken();

			if(Helpers.IsNullOrWhiteSpace(accessToken))
				return null;

			string url = $"{DriveApiUrl}files/{fileId}";

			using(HttpClient client = new HttpClient())
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

				string responseString;
				using(HttpResponseMessage response = factory.StartNew(() => client.SendAsync(request)).Unwrap().GetAwaiter().GetResult())
					responseString = response.Content.ReadAsStringAsync().Result;

				// This first request has no alt parameter, so it returns the file's metadata, and
				// the metadata's mimeType picks the download route below.
				var fileItem = JsonConvert.DeserializeObject<GoogleDriveItem>(responseString);

				if(fileItem != null)
				{
					string urlFile = $"{DriveApiUrl}files/{fileId}?alt=media";
					string responseFileName = fileItem.name;

					#region Esporta in caso di Documenti google
					// Native Google documents, presentations and spreadsheets go through the
					// export endpoint as Word, PowerPoint and Excel files, and the matching
					// extension is appended, so Report arrives as Report.docx. Any other type
					// downloads its stored bytes as they are.
					if(fileItem.mimeType == "application/vnd.google-apps.document")
					{
						urlFile = $"{DriveApiUrl}files/{fileId}/export?alt=media&mimeType=application/vnd.openxmlformats-officedocument.wordprocessingml.document";
						responseFileName += ".docx";
					}
					else if(fileItem.mimeType == "application/vnd.google-apps.presentation")
					{
						urlFile = $"{DriveApiUrl}files/{fileId}/export?alt=media&mimeType=application/vnd.openxmlformats-officedocument.presentationml.presentation";
						responseFileName += ".pptx";
					}
					else if(fileItem.mimeType == "application/vnd.google-apps.spreadsheet")
					{
						urlFile = $"{DriveApiUrl}files/{fileId}/export?alt=media&mimeType=application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
						responseFileName += ".xlsx";
					}
					//Effettuo la connessione per il download diretto
					HttpRequestMessage requestDownload = new HttpRequestMessage(HttpMethod.Get, urlFile);
					requestDownload.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

					Stream responseFile = factory.StartNew(() => client.SendAsync(requestDownload)).Unwrap().GetAwaiter().GetResult().Content.ReadAsStreamAsync().Result;

					// Only a MemoryStream body is handed back; any other stream type returns null.
					if(responseFile is MemoryStream)
						return new GoogleDriveItemDownload()
						{
							Name = responseFileName,
							Stream = (MemoryStream)responseFile
						}; 
					#endregion

				}
			}
			catch(Exception)
			{
			}

			return null;
		}
	}

	public class GoogleDriveItem
	{
		public string id { get; set; }
		public string mimeType { get; set; }
		public ulong size { get; set; }
		public bool trashed { get; set; }
		public string name { get; set; }
	}

	public class GoogleDriveItemDownload
	{
		public MemoryStream Stream { get; set; }
		public string Name { get; set; }
	}
}
