/*
 * Keeps options in memory, loading them from an XML database file under the local application data
 * folder once, at construction. Add and GetAll work only on that in-memory list. Nothing reaches
 * the file until SaveChanges passes the list back to the database.
 */
namespace PlusOneReporter.Repository.Concrete
{

    #region dependencies

    using PlusOneReporter.Repository.Interface;
    using PlusOneReporter.Database.Concrete;
    using PlusOneReporter.Database.Interface;
    using PlusOneReporter.Types;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion dependencies

    /// <summary>
    /// An XML based repository for Option instances.
    /// </summary>
    public class OptionRepository : IRepository<Option>
    {

        #region private members

        private List<Option> _options = new List<Option>();
        private IDatabase<Option> _database;
        /// <summary>
        /// The backing file's path is the local application data folder joined with the name
        /// ResourceLoader.Decode returns for the key.
        /// </summary>
        private readonly String _database_file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + ResourceLoader.Decode(375410521);

        #endregion private members


        #region constructor and structors

        /// <summary>
        /// OptionRepository constructor.
        /// </summary>
        public OptionRepository()
        {
            _database = new XmlDatabase<Option>(this._database_file);
            // Reading here replaces the empty list the field starts with, so GetAll reflects the
            // file straight after construction.
            this.initialise_repository();
        }

        #endregion constructor and structors


        #region public methods

        public IEnumerable<Option> GetAll()
        {
            // Returns the held list itself rather than a copy.
            return _options;
        }

        public void Delete(Option entity)
        {
            throw new NotSupportedException();
        }

        public void Add(Option entity)
        {
            // Clearing first means at most one option is held after any Add, even if the file
            // loaded several.
            _options.Clear();
            _options.Add(entity);
        }

        #endregion public methods


        #region private methods

        /// <summary>
        /// Initialises the repository from it's database file.
        /// </summary>
        private void initialise_repository()
        {
            _options = _database.ReadEntities();
        }

        #endregion private methods


        public void SaveChanges()
        {
            // Hands the whole held list to the database in one call.
            this._database.WriteEntities(_options);
        }
    }
}
