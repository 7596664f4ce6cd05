namespace PlusOneReporter.Types
{

    #region dependencies

    using System;

    #endregion dependencies

    /// <summary>
    /// PlusOneReporter options, stored as a single record.
    /// </summary>
    public class Option
    {

        #region public properties

        /// <summary>
        /// Upper bound of the random pause between two lookups, in seconds; 0 means no pause.
        /// </summary>
        public Int32 MaxDelayInSeconds { get; set; }

        #endregion public properties

    }
}
