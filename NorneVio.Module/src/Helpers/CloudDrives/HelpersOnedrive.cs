/*
 * Lists and downloads OneDrive items through Microsoft Graph, using the bearer token that
 * HelpersCalendar.GetOutlooktoken returns. Both calls block until their request completes. They
 * return null when the token is empty or the request fails, and the listing also passes its
 * exception to Helpers.ProcessException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorneVio.Module.Helpers.CloudDrives
{
	public static class HelpersOnedrive
	{
		private static readonly string GraphUrl = Helpers.ServiceAddress("MicrosoftGraphUrl", "https://graph.microsoft.com/v1.0/");

		//https://docs.microsoft.com/it-it/onedrive/developer/rest-api/api/driveitem_list_children?view=odsp-graph-online
		public static List<OneDriveItem> GetOnedriveItems(string itemId)
		{
			// The request starts on a pool thread and is then waited on synchronously, the same
			// pattern the Google Drive helpers use.
			TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

			string accessToken = HelpersCalendar.GetOutlooktoken();

			if(Helpers.IsNullOrWhiteSpace(accessToken))
				return null;

			// An empty item id lists the drive root; any other id lists that item's children, so
			// passing a folder id from an earlier listing walks one level down.
			string url = $"{GraphUrl}me/drive/root/children";
			if(!Helpers.IsNullOrWhiteSpace(itemId))
				url = $"{GraphUrl}me/drive/items/{itemId}/children";

			try
			{
				HttpClient client = new HttpClient();
				List<OneDriveItem> items = new List<OneDriveItem>();

				// Graph sends the children a page at a time; every page but the last links the
				// next one in @odata.nextLink.
				while(url != null)
				{
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
					request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

					HttpResponseMessage response = factory.StartNew(() => client.SendAsync(request)).Unwrap().GetAwaiter().GetResult();

					var responseString = response.Content.ReadAsStringAsync().Result;

					var fileItems = JsonConvert.DeserializeObject<JObject>(responseString);

					// The children arrive in the value array; when that array is missing, as in an
					// error body, the method returns null.
					if(fileItems["value"] == null)
						return null;
					items.AddRange(fileItems["value"].ToObject<List<OneDriveItem>>());
					url = (string)fileItems["@odata.nextLink"];
				}
				return items;
			}
			catch(Exception ex)
			{
				Helpers.ProcessException(ex);
			}

			return null;
		}

		public static MemoryStream DownloadOneDriveFile(string fileId)
		{
			TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

			string accessToken = HelpersCalendar.GetOutlooktoken();

			if(Helpers.IsNullOrWhiteSpace(accessToken))
				return null;

			//Il contenuto dove si trova https://docs.microsoft.com/en-us/onedrive/developer/rest-api/api/driveitem_get_content?view=odsp-graph-online
			string url = $"{GraphUrl}me/drive/items/{fileId}/content";

			try
			{
				HttpClient client = new HttpClient();

				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

				HttpResponseMessage response = factory.StartNew(() => client.SendAsync(request)).Unwrap().GetAwaiter().GetResult();

				Stream responseFile = response.Content.ReadAsStreamAsync().Result;

				// Only a MemoryStream body of a successful answer is returned; an error status or
				// any other stream type returns null, as does any exception.
				if(response.IsSuccessStatusCode && responseFile is MemoryStream)
					return (MemoryStream)responseFile;
			}
			catch(Exception)
			{
			}

			return null;
		}

	}

	public class OneDriveItem
	{
		public string id { get; set; }
		public string name { get; set; }
		/// <summary>
		/// Graph fills file for files and folder for folders, so a caller can tell the two apart by
		/// which property is non-null.
		/// </summary>
		public OneDriveFile file { get; set; }
		public OneDriveFolder folder { get; set; }
		public decimal size { get; set; }
	}

	public class OneDriveFile
	{
		public string mimeType { get; set; }
	}

	public class OneDriveFolder
	{
		public int childCount { get; set; }
	}
}
