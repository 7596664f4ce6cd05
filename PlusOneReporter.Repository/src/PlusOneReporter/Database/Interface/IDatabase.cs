namespace PlusOneReporter.Database.Interface
{
    #region dependencies

    using System.Collections.Generic;

    #endregion dependencies

    /// <summary>
    /// An interface for the stores that hold a repository's whole list.
    /// </summary>
    public interface IDatabase<T>
    {

        #region public methods

        /// <summary>
        /// Reads the whole list from the store.
        /// </summary>
        List<T> ReadEntities();

        /// <summary>
        /// Replaces the stored list with the passed one.
        /// </summary>
        void WriteEntities(List<T> entities);

        #endregion public methods

    }
}
