namespace PlusOneReporter.Repository.Interface
{
    #region dependencies

    using System.Collections.Generic;
    using System.Linq;

    #endregion dependencies

    /// <summary>
    /// An interface for data repositories.
    /// </summary>
    public interface IRepository<T> where T: class
    {

        #region public methods

        /// <summary>
        /// Returns an enumerable version of the data in the repository.
        /// </summary>
        IEnumerable<T> GetAll();

        /// <summary>
        /// Deletes the passed data from the repository.
        /// </summary>
        void Delete(T entity);

        /// <summary>
        /// Inserts the changes to the passed data into the repository.
        /// </summary>
        void Add(T entity);

        /// <summary>
        /// Saves the changes made to the repository.
        /// </summary>
        void SaveChanges();

        #endregion public methods

    }
}
