/*
 * Sends an XML document to a web endpoint as a single-file multipart/form-data POST. It builds the
 * whole body in memory before the request is opened, and returns whatever text the server answers.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CommonUtils.Upload
{
    public static class FileUploader
    {
        /// <summary>
        /// Posts xml as the file of form field formFileName (multipart/form-data) and returns the
        /// response body.
        /// </summary>
        public static string UploadXml(string xml, string url, string formFileName)
        {
            // The boundary comes from the clock's ticks in hex, and it must not appear inside the
            // xml.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            var body = new StringBuilder();
            body.Append("--").Append(boundary).Append("\r\n");
            body.AppendFormat("Content-Disposition: form-data; name=\"{0}\"; filename=\"{0}.xml\"\r\n", formFileName);
            body.Append("Content-Type: text/xml\r\n\r\n");
            body.Append(xml).Append("\r\n");
            body.Append("--").Append(boundary).Append("--\r\n");
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            // The length is counted in UTF-8 bytes, not characters, so it matches what is written.
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // An error status makes GetResponse throw a WebException, so only successful bodies
            // are returned.
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
