using System.IO;
using System.Collections.Generic;
using System.Configuration;
using PlusOneReporter.Types;
using PlusOneReporter.Managers.GooglePlus.Interface;

namespace PlusOneReporter.Managers.GooglePlus
{
    public static class GooglePlusManager
    {
        /// <summary>
        /// The count address comes from the appSettings key PlusOneCountApi when it is set.
        /// </summary>
        private static string googleCountAPI = ConfigurationManager.AppSettings["PlusOneCountApi"] ?? "https://plusone-counter.appspot.com/count.php?url=";

        /// <summary>
        /// Returns PlusOneCount of the specified Webpage
        /// </summary>
        /// <param name="url">Webpage</param>
        /// <returns>PlusOneCount</returns>
        public static string GetPlusOneCount(string url)
        {
            //Request JSON string from Google's API
            string countUrl = googleCountAPI + System.Uri.EscapeDataString(url);
            // A failed request gives an empty string, which is parsed below into an empty count.
            string responseStr = CommonManager.GetURLContent(countUrl);

            return GetContentFromResult(responseStr);
        }

        /// <summary>
        /// It Fetches count from JSON string
        /// </summary>       
        /// <param name="responseStr">JSON string response of Google API</param>
        /// <returns>Plus one count</returns>
        private static string GetContentFromResult(string responseStr)
        {            
            string result = string.Empty;
            // The search for "g:" ignores case because it runs on a lowercased copy. The substring
            // is then cut from the original at the same positions. For example, "x G:'12' y" gives
            // "12".
            string lowerResponse = responseStr.ToLower();
            int startIndex = lowerResponse.IndexOf("g:");

            // The result is an empty string if "g:" or either quote after it is missing.
            if (startIndex != -1)
            {
                startIndex = lowerResponse.IndexOf("'", startIndex);
                if (startIndex != -1)
                {
                    startIndex++;
                    int endIndex = lowerResponse.IndexOf("'", startIndex);
                    if (endIndex != -1)
                    {
                        result = responseStr.Substring(startIndex, endIndex - startIndex);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Creates output file of the specified webpage processed count
        /// </summary>
        /// <param name="fileName">Save data to the specified file name</param>
        /// <param name="entityList">Webpages PlusOne count</param>
        public static void SaveReport(string fileName, List<WebPageData> entityList)
        {           
            // The report format is decided by the file name alone, and the whole report is written
            // in one step, replacing any existing file.
            IGooglePlusReport googlePlusReport = GetReportType(fileName);
            string countData = googlePlusReport.GetReport(entityList);

            File.WriteAllText(fileName, countData);
        }

        /// <summary>
        /// Returns Report Implementation of user selected fileName
        /// </summary>
        private static IGooglePlusReport GetReportType(string fileName)
        {
            // The extension may appear anywhere in the name, and ".xml" is checked first, so
            // "a.xml.txt" gives the XML report. Any name without ".xml" or ".txt" gets
            // HTML.
            if (fileName.ToLower().IndexOf(".xml") != -1)
            {
                return new XmlReport();
            }
            else if (fileName.ToLower().IndexOf(".txt") != -1)
            {
                return new TextReport();
            }
            else
            {
                return new HtmlReport();
            }
        }
    }
}
