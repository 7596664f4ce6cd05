using System.Collections.Generic;

namespace PlusOneReporter.Types
{
    /// <summary>
    /// The argument GenerateStatus hands to GeneratingPlusOneCount through the progress window.
    /// </summary>
    public class GeneratingProgressType
    {
        #region Constructors

        public GeneratingProgressType(List<WebPageData> entityList, bool silent)
        {
            EntityList = entityList;
            Silent = silent;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The pages to count, in order.
        /// </summary>
        public List<WebPageData> EntityList { get; private set; }

        /// <summary>
        /// True for the all-items run, which shows no per-address errors.
        /// </summary>
        public bool Silent { get; private set; }

        #endregion Properties
    }
}
