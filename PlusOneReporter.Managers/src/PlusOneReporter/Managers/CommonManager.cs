/*
 * Fetches web content over HTTP. GetURLStream makes the request under a shared lock, with a
 * five-second timeout and a fixed browser user agent, and returns the response stream.
 * GetURLContent reads that stream into a string and returns an empty string when the request
 * failed or the body was empty.
 */
using System.IO;
using System.Net;
namespace PlusOneReporter.Managers
{
    public static class CommonManager
    {
        private static readonly object _lockObject = new object();

        private static string USER_AGENT = "Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US) AppleWebKit/532.9 (KHTML, like Gecko) Chrome/5.0.310.0 Safari/532.9";

        public static Stream GetURLStream(string url)
        {
            // The static lock lets only one request run at a time, across all callers. Reading the
            // returned stream happens after the lock is released.
            lock (_lockObject)
            {
                WebRequest request;
                WebResponse response = null;
                Stream content = null;

                try
                {
                    request = WebRequest.Create(url);
                    // The timeout is in milliseconds, so 5000 means five seconds.
                    request.Timeout = 5000;
                    ((HttpWebRequest)request).UserAgent = USER_AGENT;
                    response = request.GetResponse();
                    content = response.GetResponseStream();
                }
                catch
                {
                    // Any failure is swallowed and content stays null, so callers receive null
                    // rather than an exception.
                    if (response != null)
                        response.Close();
                }
                    

                return content;
            }
        }

        public static string GetURLContent(string url)
        {
            string result = string.Empty;
            using (Stream stream = GetURLStream(url))
            {
                // A null stream means the request failed, which leaves the result empty.
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        if (!reader.EndOfStream)
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }

            return result;
        }
    }
}
