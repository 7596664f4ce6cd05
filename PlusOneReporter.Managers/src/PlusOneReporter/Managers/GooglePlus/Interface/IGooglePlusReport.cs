using System.Collections.Generic;
using PlusOneReporter.Types;

namespace PlusOneReporter.Managers.GooglePlus.Interface
{
    /// <summary>
    /// Defines the required report method 
    /// </summary>
    public interface IGooglePlusReport
    {
        /// <summary>
        /// The whole report is returned as one string, and the implementation is chosen from the
        /// output file name's extension.
        /// </summary>
        string GetReport(List<WebPageData> entityList);        
    }
}
