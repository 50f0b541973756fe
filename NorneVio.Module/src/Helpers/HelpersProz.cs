/*
 * Links a User to the ProZ.com marketplace through the OAuth authorization-code flow. ProzConnect
 * listens on a local redirect address, opens the sign-in page in the browser and waits for the
 * single redirect. It answers that redirect with a short HTML page and passes the returned code to
 * PerformCodeExchange. That method posts the code to the token endpoint and stores the access and
 * refresh tokens with their due dates on the user, or resets the access data when the exchange
 * fails. Failures are reported to the user through Helpers.ShowMessage.
 */
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// ProZ server helper.
    /// </summary>
    public static class HelpersProz
    {
        /// <summary>
        /// Method closes listener.
        /// </summary>
        /// <param name="listener">Http listener.</param>
        private static void CloseListener(HttpListener listener)
        {
            // Errors from Stop are ignored, since the timeout task in ProzConnect may already have
            // closed the listener.
            try
            {
                listener.Stop();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Method connects to the ProZ cloud.
        /// </summary>
        public static async void ProzConnect(User user, Action finishAction)
        {
            // The same redirect address must be sent again with the code, so it is passed to
            // PerformCodeExchange as redirectURI.
            string redirectURI = "http://localhost:40588/";
            string clientId = "YOUR_PROZ_CLIENT_ID";
            // The redirect address is appended as is here, while PerformCodeExchange
            // percent-encodes it for the form body.
            string authzEndpoint = Helpers.ServiceAddress("ProzAuthorizeUrl", "https://www.proz.com/oauth/authorize")
              + "?client_id=" + clientId
              + "&redirect_uri=" + redirectURI
              + "&response_type=code&scope=public+wiwo+bb.all+bb.write+availability+quickpoll+media.post+invoicing.read+job.post";

            // Creates an HttpListener to listen for requests on that redirect URI.
            HttpListener listener = null;
            try
            {
                // If creating the listener or registering the prefix throws, the error is logged
                // and the user is told to use manual mode. The listener then stays null, so the
                // method returns just below.
                listener = new HttpListener();
                listener.Prefixes.Add(redirectURI);
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, null);
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "Proz_Please_try_manual_mode", true);
            }

            if (listener == null)
            {
                return;
            }

            try
            {
                // A failed Start shows the same manual-mode message, and the listener is stopped
                // before returning.
                listener.Start();
            }
            catch (Exception ex)
            {
                Helpers.ProcessException(ex, null);
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "Proz_Please_try_manual_mode", true);
                CloseListener(listener);
                return;
            }

            //Close listener after 5 minutes.
            System.Threading.Tasks.Task.Run(() =>
            {
                // This puts a 5-minute limit on the whole sign-in, counted from before the
                // browser opens, long enough for the user to type the credentials and approve
                // access. Once the listener closes, a pending GetContextAsync throws and the catch
                // below shows the manual-mode message.
                System.Threading.Thread.Sleep(TimeSpan.FromMinutes(5));
                listener.Close();
            });

            // Open request in the browser.
            if (!Helpers.StartProcess(authzEndpoint, true))
            {
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "Proz_Please_try_manual_mode", true);
                CloseListener(listener);
                return;
            }

            HttpListenerContext context = null;
            // Waits for the OAuth authorization response.
            try
            {
                // Only the first request reaching the redirect address is taken; its query string
                // carries either a code or an error.
                context = await listener.GetContextAsync();

                // Sends an HTTP response to the browser.
                var response = context.Response;
                // The browser gets the same confirmation page whether the query holds a code or an
                // error.
                response.ContentType = "text/html";
                string responseString = "<center><h2>Connection operation with your ProZ.com profile is finished. Please close this tab/window.</h2></center>";
                var buffer = Encoding.UTF8.GetBytes(responseString);
                response.ContentLength64 = buffer.Length;
                var responseOutput = response.OutputStream;
                responseOutput.Write(buffer, 0, buffer.Length);
                responseOutput.Close();
            }
            catch (Exception) 
            {
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "Proz_Please_try_manual_mode", true);
                CloseListener(listener);
                return;
            }
            // The listener is stopped once the reply is sent; only context.Request.QueryString is
            // used afterwards.
            CloseListener(listener);

            // The error parameter is checked first, so a redirect carrying both error and code
            // counts as a failure.
            if (context.Request.QueryString.Get("error") != null)
            {
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "OAuth_authorization_error", true);
                return;
            }
            if (context.Request.QueryString.Get("code") == null)
            {
                Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Captions\\messages", "Malformed_authorization_response", true);
                return;
            }
            // finishAction runs after every completed exchange, whether it returned true or false,
            // but never on the earlier return paths. Because ProzConnect is async void, this
            // callback is the caller's only completion signal.
            await PerformCodeExchange(context.Request.QueryString.Get("code"), redirectURI, user);
            finishAction?.Invoke();
        }

        /// <summary>
        /// Code exchange method.
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="redirectURI">Address of redirect page.</param>
        /// <param name="user">Current user.</param>
        /// <returns></returns>
        public static async Task<bool> PerformCodeExchange(string code, string redirectURI, User user)
        {
            // builds the  request
            string clientId = "YOUR_PROZ_CLIENT_ID";
            string clientSecret = "YOUR_PROZ_CLIENT_SECRET";
            string tokenRequestURI = Helpers.ServiceAddress("ProzTokenUrl", "https://www.proz.com/oauth/token");
            // Only the redirect address is percent-encoded here, and it must equal the value sent
            // in the authorization request.
            string tokenRequestBody = string.Format("code={0}&redirect_uri={1}&client_id={2}&client_secret={3}&grant_type=authorization_code",
                code,
                Uri.EscapeDataString(redirectURI),
                clientId,
                clientSecret
                );

            try
            {
                // sends the request
                HttpWebRequest tokenRequest = (HttpWebRequest)WebRequest.Create(tokenRequestURI);
                tokenRequest.Method = "POST";
                tokenRequest.ContentType = "application/x-www-form-urlencoded";
                tokenRequest.Accept = "application/json";
                // The body is ASCII-encoded and its byte length is set as ContentLength before the
                // stream opens. Errors from creating or writing the request land in the catch
                // below.
                byte[] _byteVersion = Encoding.ASCII.GetBytes(tokenRequestBody);
                tokenRequest.ContentLength = _byteVersion.Length;
                using (Stream stream = tokenRequest.GetRequestStream())
                {
                    await stream.WriteAsync(_byteVersion, 0, _byteVersion.Length);
                }

                // gets the response
                WebResponse tokenResponse = await tokenRequest.GetResponseAsync();
                using (StreamReader reader = new StreamReader(tokenResponse.GetResponseStream()))
                {
                    // reads response body
                    string responseText = await reader.ReadToEndAsync();
                    // The response is read as a string dictionary, so a missing access_token or
                    // refresh_token key throws and lands in the catch below, as does a failed
                    // GetResponseAsync.
                    Dictionary<string, string> tokenEndpointDecoded = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseText);

                    string access_token = tokenEndpointDecoded["access_token"];
                    string refresh_token = tokenEndpointDecoded["refresh_token"];
                    // Tokens are stored only when the access token has text. The due dates come
                    // from the local clock, not from the response, and ProzManualMode is cleared
                    // because the browser flow succeeded.
                    if (!Helpers.IsNullOrWhiteSpace(access_token))
                    {
                        user.ProzAccessToken = access_token.Trim();
                        user.ProzRefreshToken = refresh_token.Trim();
                        user.ProzAccessTokenDue = DateTime.Now.AddDays(13);
                        user.ProzRefreshTokenDue = DateTime.Now.AddDays(59);
                        // ProzLastCheck holds the date as encrypted by HelpersCrypt.EncryptDate,
                        // not as a DateTime.
                        user.ProzLastCheck = HelpersCrypt.EncryptDate(DateTime.Now);
                        user.ProzManualMode = false;
                        user.Save();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, the access token, its due date, the last check and the
                // subscriber field are reset and saved. The refresh token is left unchanged.
                Helpers.ProcessException(ex, null);
                user.ProzAccessToken = "";
                user.ProzAccessTokenDue = DateTime.Today;
                user.ProzLastCheck = "";
                user.ProzPlusSubscriber = "";
                user.Save();
                Helpers.ShowMessage(SessionParameters.app, "Error during connection with ProZ.com", InformationType.Error, null, null, true);
                return false;
            }
            // Reached when the response has a blank access token; the user is left unchanged.
            return false;
        }
    }
}
