/*
 * Builds an HTML report by loading an HTML template embedded in the running program and filling
 * its placeholders. The placeholders receive fixed heading text, the current date and time, and
 * one table row per page.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PlusOneReporter.Types;
using PlusOneReporter.Managers.GooglePlus.Interface;

internal sealed class HtmlReport : IGooglePlusReport
{
    public string GetReport(List<WebPageData> entityList)
    {
        string result = string.Empty;
        string records = string.Empty;
        Assembly assembly = Assembly.GetEntryAssembly();

        // The template is read from the entry assembly's manifest resources, not from this class's
        // assembly, so the program that starts the process must embed a resource under exactly
        // this name.
        using (var stream = new StreamReader(assembly.GetManifestResourceStream("PlusOneReporter.Templates.ReportTemplate.html")))
        {
            result = stream.ReadToEnd();
        }

        foreach (WebPageData webPageEntity in entityList)
        {
            // Each page becomes a row holding a nested one-row table: the URL cell, then the count
            // cell. An empty list leaves {records} empty.
            records += "<tr> <td align='center' valign='center' class='primaryContentContainer'><table border='0'><tr>";
            records += "<td>" + webPageEntity.Url + "</td>";
            records += "<td>" + webPageEntity.PlusOneCount + "</td>";
            records += "</tr></table></td></tr>";                
        }

        // Replace swaps every occurrence of a placeholder, and a placeholder absent from the
        // template just has no effect.
        result = result.Replace("{companytext}", "PlusOneReporter");
        result = result.Replace("{companylogo}", "<b><a target='_blank' href='https://github.com/calbevik/PlusOneReporter/releases'><u>GitHub</u></a></b>");
        result = result.Replace("{title}", "PlusOne Counts");
        result = result.Replace("{date}", System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());
        result = result.Replace("{records}", records);

        return result;
    }
}
