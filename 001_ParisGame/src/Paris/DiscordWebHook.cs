/*
 * Posts a bug report as a multipart form to the webhook address in WebhookUrl, with the message
 * text and one attached file, and returns the response body as a string. The form fields are built
 * in a dictionary, sent through FormUpload.MultipartFormDataPost, and the response stream is read
 * in full before the response is closed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace Paris
{
    public static class DiscordWebHook
    {
        /// <summary>Where bug reports are posted; a setting, so a run can point it at a listener on this machine.</summary>
        public static string WebhookUrl { get; set; } = "https://discord.com/api/webhooks/<WEBHOOK_ID>/<WEBHOOK_TOKEN>";

        public static string SendFile(string mssgBody, string filename, string fileformat, Byte[] data, string application)
        {
            Dictionary<string, object> formData = new Dictionary<string, object>();
            formData.Add("filename", filename);
            formData.Add("fileformat", fileformat);
            // The same filename labels both the plain field and the attached bytes.
            formData.Add("file", new FormUpload.FileParameter(data, filename, application));
            formData.Add("username", "Bug Report");
            formData.Add("content", mssgBody);

            var discordWebhookUrl = WebhookUrl;

            HttpWebResponse webResponse = FormUpload.MultipartFormDataPost(discordWebhookUrl, System.Reflection.Assembly.GetEntryAssembly().FullName, formData);

            StreamReader responseReader = new StreamReader(webResponse.GetResponseStream());

            string fullResponse = responseReader.ReadToEnd();
            // Closing comes only after ReadToEnd, because reading needs the response still open.
            webResponse.Close();

            return fullResponse;
        }
    }
}
