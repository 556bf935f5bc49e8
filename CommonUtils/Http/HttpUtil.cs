using System;
using System.IO;
using System.Net;
using System.Text;


namespace CommonUtils.Http
{
    /// <summary>
    /// Summary description for HTTPUtil.
    /// </summary>
    public class HttpUtil
    {
        // HttpUtil Class is used to for loading URLs and 
        // sending back the response to the
        // user.

        public HttpUtil()
        {   
               }

        /// <summary>
        /// Call back delegate function to be called whern
        /// URL is successfully visited
        /// </summary>
        public delegate void ContentOfURLLoaded (String url, String content);
        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Event delegate that is called whern
        /// content of URL is loaded.
        /// </summary>
        public event ContentOfURLLoaded OnContentLoad;

        /// <summary>
        /// Starts the request and returns at once; the content arrives later through OnContentLoad,
        /// on a thread-pool thread rather than the caller's. A malformed url throws here from the
        /// Uri constructor, before any request is made.
        /// </summary>
        public void LoadContentOfURLAsync(String url)
        {
            WebRequest myHttpWebRequest = WebRequest.Create(new Uri(url));

            var rs = new RequestState();
            rs.startURL = url;
            rs.Request = myHttpWebRequest;
            // The RequestState travels as the async state, so each call keeps its own buffer,
            // decoder and accumulated text.
            myHttpWebRequest.BeginGetResponse(new AsyncCallback(RespCallback), rs);
        }

        /// <summary>
        /// This call back function is called by the Net Framework 
        /// as soon as the response is ready
        /// </summary>
        /// <param name="ar"></param>
        private void RespCallback(IAsyncResult ar)
        {
            var rs = (RequestState)ar.AsyncState;
            WebRequest req = rs.Request;

            WebResponse resp;
            try
            {
                resp = req.EndGetResponse(ar);
            }
            catch (WebException ex)
            {
                // An error status or a failed connection ends the request here, on the callback
                // thread: listeners hear nothing, as for a response without content.
                if (ex.Response != null)
                    ex.Response.Close();
                return;
            }
            
            Stream responseStream = resp.GetResponseStream();
           
            rs.ResponseStream = responseStream;

            // Reads at most BUFFER_SIZE bytes per step; ReadCallBack keeps chaining reads until a
            // read returns zero.
            responseStream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE,
                                      new AsyncCallback(ReadCallBack), rs);
        }

        /// <summary>
        /// This call back function is called by the Net Framework 
        /// when the complete response is read
        /// </summary>
        /// <param name="asyncResult"></param>
        private void ReadCallBack(IAsyncResult asyncResult)
        {
            var rs = (RequestState)asyncResult.AsyncState;
            Stream responseStream = rs.ResponseStream;
            int read;
            try
            {
                read = responseStream.EndRead(asyncResult);
            }
            catch (Exception)
            {
                // A connection dropped while reading ends the request as above, with the stream
                // closed.
                responseStream.Close();
                return;
            }
            // A read of zero bytes marks the end of the response body.
            if (read > 0)
            {
                var charBuffer = new Char[BUFFER_SIZE];
                // The decoder keeps state between calls, so a multi-byte UTF-8 character split
                // across two reads is completed on the next read rather than garbled.
                int len = rs.StreamDecode.GetChars(rs.BufferRead, 0, read, charBuffer, 0);
                rs.RequestData.Append(new String(charBuffer, 0, len));

                responseStream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), rs);
            }
            else
            {
                // An empty body raises no event, so listeners hear nothing for a response without
                // content.
                if (rs.RequestData.Length > 0)
                {
                    //raise event
                    string strReq = rs.RequestData.ToString();

                    // Handlers run on the callback thread.
                    if (OnContentLoad != null)
                        OnContentLoad(rs.startURL, strReq);

                }
                responseStream.Close();
            }
        }

        /// <summary>
        /// To visit a remote URL
        /// </summary>
        /// <param name="url"></param>
        public void VisitURLAsync(String url) // async version
        {
            LoadContentOfURLAsync(url);     
        }

        /// <summary>
        /// Ampersands must be replaced first, or the "&amp;" of the entities added below would be
        /// escaped again, e.g. "&lt;" would end as "&amp;amp;lt;".
        /// </summary>
        public static string EncodeXml(string input)
        {
            string res = input.Replace("&", "&amp;");
            res = res.Replace("<", "&lt;");
            res = res.Replace(">", "&gt;");
            res = res.Replace("\"", "&quot;");
            res = res.Replace("'", "&apos;");

            return res;
        }

        /// <summary>
        /// Only the five predefined entities are recognised; numeric references such as "&amp;#38;"
        /// are left as they are.
        /// </summary>
        public static string DecodeXml(string input)
        {
            string res = input.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'");
            return res;
        }

        /// <summary>
        ///  Represents the class that holds the
        ///  state of the request.
        /// </summary>
        public class RequestState
        {
            /// <summary>
            /// Overriden constructor. Creates the buffer space
            /// to hold partial response
            /// </summary>
            public RequestState()
            {
                BufferRead = new byte[BufferSize];
                RequestData = new StringBuilder(String.Empty);
                Request = null;
                ResponseStream = null;
            }

            public StringBuilder RequestData; // To store raw request.
            const int BufferSize = 1024; //  Allocating space for buffer.
            public byte[] BufferRead; // Buffer to store read response
            public WebRequest Request; // To store Web Request object
            public System.Text.Decoder StreamDecode = System.Text.Encoding.UTF8.GetDecoder();
            public String startURL; // To store start URL        
            public Stream ResponseStream; // To store response stream
        }
    }
}
