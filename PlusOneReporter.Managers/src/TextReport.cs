/*
 * Formats pages as semicolon-separated lines: a header line, then one "url;count" line per page,
 * each ending in a newline.
 */
using System.Collections.Generic;
using PlusOneReporter.Types;
using PlusOneReporter.Managers.GooglePlus.Interface;

internal sealed class TextReport : IGooglePlusReport
{
    public string GetReport(List<WebPageData> entityList)
    {
        string result = "Urls; Plusone Counts\n";
        // An empty list yields only the header line.
        foreach (WebPageData webPageEntity in entityList)
        {
            result += webPageEntity.Url + ";";
            result += webPageEntity.PlusOneCount;
            result += "\n";
        }

        return result;
    }
}
