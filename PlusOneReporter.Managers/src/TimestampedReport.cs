using System.Collections.Generic;
using PlusOneReporter.Types;
using PlusOneReporter.Managers.GooglePlus.Interface;

internal sealed class TimestampedReport : IGooglePlusReport
{
    public string GetReport(List<WebPageData> entityList)
    {
        // The count date is written once at the top, in local short date and time format, before
        // the per-page entries.
        string countDate = "<?xml version=\"1.0\"?> ";
        countDate += "<!-- Count date: ";
        countDate = countDate + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " -->\n";
        countDate += "<urls> ";
        foreach (WebPageData webPageEntity in entityList)
        {
            countDate += "<url> <webaddress>" + System.Security.SecurityElement.Escape(webPageEntity.Url) + "</webaddress>\n";
            countDate += "<plusonecount>" + webPageEntity.PlusOneCount + "</plusonecount>\n";
            countDate += "</url>\n";
        }
        countDate += "</urls>";

        return countDate;
    }
}
