using System.Collections.Generic;
using PlusOneReporter.Types;
using PlusOneReporter.Managers.GooglePlus.Interface;

internal sealed class XmlReport : IGooglePlusReport
{
    public string GetReport(List<WebPageData> entityList)
    {
        // The count date is written once at the top, in local short date and time format, before
        // the per-page entries.
        string result = "<?xml version=\"1.0\"?> ";
        result += "<!-- Count date: ";
        result += System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " -->\n";
        result += "<urls> ";
        foreach (WebPageData webPageEntity in entityList)
        {
            result += "<url> <webaddress>" + System.Security.SecurityElement.Escape(webPageEntity.Url) + "</webaddress>\n";
            result += "<plusonecount>" + webPageEntity.PlusOneCount + "</plusonecount>\n";
            result += "</url>\n";
        }
        result += "</urls>";

        return result;
    }
}
