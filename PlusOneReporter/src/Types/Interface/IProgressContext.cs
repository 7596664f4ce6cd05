namespace PlusOneReporter.Types.Interface
{
    /// <summary>
    /// What a long task running off the UI thread sees of its progress window.
    /// </summary>
    public interface IProgressContext
    {
        #region Members

        /// <summary>
        /// True once the user has asked to stop.
        /// </summary>
        bool Cancelled { get; }

        /// <summary>
        /// Shows how far the task is, from 0 to 1.
        /// </summary>
        void UpdateProgress(double progress);

        void UpdateStatus(string status);

        void UpdateSubStatus(string subStatus);

        /// <summary>
        /// Closes the progress window.
        /// </summary>
        void Finish();

        #endregion Members
    }
}
