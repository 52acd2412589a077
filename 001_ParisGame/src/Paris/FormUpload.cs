/*
 * Builds a multipart/form-data request body in memory and posts it over HTTP.
 * MultipartFormDataPost picks a fresh boundary, GetMultipartFormData writes one part per
 * dictionary entry (a file part for each FileParameter value, a text part for any other value),
 * and PostForm sends the bytes with that boundary named in the content type and returns the
 * server's response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Paris
{
    /// <summary>
    /// Posts a form as multipart/form-data: each value as a text part, each FileParameter as a file part.
    /// </summary>
    public static class FormUpload
    {
        private static readonly Encoding _encoding = Encoding.UTF8;

        /// <summary>
        /// A file to send in a form: its bytes, its name and its content type.
        /// </summary>
        public class FileParameter
        {
            public byte[] File { get; set; }
            public string FileName { get; set; }
            public string ContentType { get; set; }

            public FileParameter(byte[] file, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                ContentType = contenttype;
            }
        }

        /// <summary>Posts the form to the URL and returns the server's response.</summary>
        public static HttpWebResponse MultipartFormDataPost(string postUrl, string userAgent, Dictionary<string, object> postParameters)
        {
            // Ten dashes then a new GUID in "N" format (32 hex digits, no hyphens), so each post
            // gets a boundary unlikely to occur inside any part's data.
            string formDataBoundary = string.Format("----------{0:N}", Guid.NewGuid());
            string contentType = "multipart/form-data; boundary=" + formDataBoundary;

            byte[] formData = GetMultipartFormData(postParameters, formDataBoundary);

            return PostForm(postUrl, userAgent, contentType, formData);
        }

        private static HttpWebResponse PostForm(string postUrl, string userAgent, string contentType, byte[] formData)
        {
#pragma warning disable SYSLIB0014 // the caller reads an HttpWebResponse
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(postUrl);
#pragma warning restore SYSLIB0014

            request.Method = "POST";
            request.ContentType = contentType;
            request.UserAgent = userAgent;
            // The length of the finished body is known before the request stream opens.
            request.ContentLength = formData.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(formData, 0, formData.Length);
            }

            return (HttpWebResponse)request.GetResponse();
        }

        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            using (MemoryStream formDataStream = new MemoryStream())
            {
                // The CRLF goes between parts, not before the first. With two text entries the
                // body reads "--b ... value1\r\n--b ... value2\r\n--b--\r\n".
                bool needsCLRF = false;

                foreach (KeyValuePair<string, object> param in postParameters)
                {
                    if (needsCLRF)
                        Write(formDataStream, "\r\n");

                    needsCLRF = true;

                    FileParameter fileToUpload = param.Value as FileParameter;
                    if (fileToUpload != null)
                    {
                        // A missing file name falls back to the field's key, and a missing content
                        // type to application/octet-stream.
                        string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                            boundary, param.Key, fileToUpload.FileName ?? param.Key, fileToUpload.ContentType ?? "application/octet-stream");
                        Write(formDataStream, header);
                        formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                    }
                    else
                    {
                        // The value goes through string.Format, so it is sent as its ToString
                        // text, and a null value is sent as an empty string.
                        string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                            boundary, param.Key, param.Value);
                        Write(formDataStream, postData);
                    }
                }

                // The CRLF ends the last part's data, and the trailing "--" marks the closing
                // boundary.
                Write(formDataStream, "\r\n--" + boundary + "--\r\n");

                return formDataStream.ToArray();
            }
        }

        private static void Write(Stream stream, string text)
        {
            // Every header and text value is encoded as UTF-8; file bytes are written as they are.
            byte[] bytes = _encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
