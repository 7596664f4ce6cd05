namespace PlusOneReporter.Types
{

    #region dependencies

    using System;

    #endregion dependencies

    /// <summary>
    /// A web page whose +1 count is collected. The properties are public so that the list view
    /// can bind them and the XML store can write them.
    /// </summary>
    public class WebPageData
    {

        #region constructor and structors

        /// <summary>
        /// Parameterless constructor, used by the XML store when it reads the list back.
        /// </summary>
        public WebPageData()
        {
        }

        /// <summary>
        /// WebPageData constructor for a new address, not counted yet.
        /// </summary>
        public WebPageData(String url)
        {
            this.Url = url;
        }

        #endregion constructor and structors


        #region public properties

        /// <summary>
        /// The page's address; pages are matched by it.
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// The last count as the count service gave it; empty when the lookup failed.
        /// </summary>
        public String PlusOneCount { get; set; }

        /// <summary>
        /// When the count was last looked up.
        /// </summary>
        public DateTime DateLastGenerated { get; set; }

        #endregion public properties

    }
}
