namespace UI.Theme
{
    /// <summary>
    /// Texts the common forms show.
    /// </summary>
    public static class Constant
    {
        #region Strings
        /// <summary>
        /// The result text before the key check has said anything.
        /// </summary>
        public const string NothingString = "";

        /// <summary>
        /// Shown when Register is asked to check an empty key box.
        /// </summary>
        public const string CouldNotValidateKeyChecksumString = "Could not validate the product key: please enter the key you received.";
        #endregion
    }
}
