namespace CommonUtils
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using Cytebex.Activation.Collector;

    public static class WebUtil
    {
        /// <summary>
        /// Retrieves the source of the specified page
        /// </summary>
        public static string GetPageSource(string url)
        {
            // The timeout is in milliseconds, so this is 100000 ms, or 100 seconds per attempt.
            return GetPageSource(url, 100000);
        }

        /// <summary>
        /// Retrieves the source of the specified page
        /// </summary>
        public static string GetPageSource(string url, int timeout)
        {
            //-- The value of the retrieved page.
            var value = string.Empty;

            //-- The number of times the service has been accessed.
            var counter = 0;

            //-- Request the URL multiple times if necessary.
            while (counter <= 5)
            {
                //-- Update the number of times we have accessed this service.
                counter++;

                try
                {
                    //-- Create the new web request object.
                    var webRequest = WebRequest.Create(url);

                    webRequest.Timeout = timeout;

                    //-- Retrieve the response from the service.
                    var webResponse = webRequest.GetResponse();

                    //-- Read the response stream and retrieve the value of the page.
                    using (var s = webResponse.GetResponseStream())
                    {
                        var reader = new StreamReader(s);

                        value = reader.ReadToEnd();

                        webResponse.Close();
                    }

                    return value;
                }
                catch (Exception)
                {
                    // The counter is raised before each try, so at most five attempts are made.
                    // The fifth failure rethrows the original exception and keeps its stack.
                    if (counter >= 5)
                    {
                        throw;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Checks if the internet connection exists
        /// </summary>
        public static bool CheckInternetConnection()
        {
            return CheckInternetConnection("http://connectivity-check.example", 1000);
        }

        /// <summary>
        /// Checks if the internet connection exists
        /// </summary>
        public static bool CheckInternetConnection(string url, int timeout)
        {
            // Any failure returns false rather than throwing, including timeouts, DNS errors and
            // the error statuses that GetResponse raises as exceptions.
            try
            {
                //-- Create a request for the URL.
                var request = (HttpWebRequest)WebRequest.Create(url);

                request.Accept = "*/*";
                request.UserAgent = "DriverHound Internet Connection Checker";
                // The timeout is multiplied by ten, so the default 1000 gives 10000 ms, or 10
                // seconds.
                request.Timeout = timeout * 10;

                //-- Get the response
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Only an exact 200 OK counts as connected. Other success or redirect codes do
                    // not.
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Appends "&amp;computer_id=" directly, so the url must already contain a query string.
        /// The result is the server's reported length, and it is -1 when no Content-Length header
        /// comes back.
        /// </summary>
        public static long GetContentSize(string url)
        {
            //-- Create a request for the URL.
            var request = (HttpWebRequest)WebRequest.Create(url + "&computer_id=" + FingerPrint.Value());

            request.Accept = "*/*";
            request.UserAgent = "DriverHound Content Size Receiver";
            // Bypasses every cache so the size comes from the server, not from a stored earlier
            // reply.
            request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

            //-- Get the response
            using (var response = request.GetResponse())
            {
                return response.ContentLength;
            }
        }
    }
}
