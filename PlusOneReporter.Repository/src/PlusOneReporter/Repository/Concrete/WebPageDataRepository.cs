/*
 * Keeps web page records in memory, loaded from an XML database file under the local application
 * data folder at construction, with Url acting as the key. Add and Delete both find an entry
 * through get_matching_index, a linear scan comparing Url. Add replaces a match in place or
 * appends when none matches. Nothing is written to the file until SaveChanges passes it the whole
 * list.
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
    /// An XML based repository for WebPageData instances.
    /// </summary>
    public class WebPageDataRepository : IRepository<WebPageData>
    {

        #region private members

        private List<WebPageData> _data = new List<WebPageData>();
        private IDatabase<WebPageData> _database;
        /// <summary>
        /// The backing file's path is the local application data folder joined with the name
        /// ResourceLoader.Decode returns for the key.
        /// </summary>
        private readonly String _database_file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + ResourceLoader.Decode(375410540);

        #endregion private members


        #region constructor and structors

        /// <summary>
        /// WebPageDataRepository constructor.
        /// </summary>
        public WebPageDataRepository()
        {
            _database = new XmlDatabase<WebPageData>(this._database_file);
            // Replaces the initial empty list with whatever the database reads.
            this.initialise_repository();
        }

        #endregion constructor and structors


        #region public methods

        public IEnumerable<WebPageData> GetAll()
        {
            return _data;
        }

        public void Delete(WebPageData entity)
        {
            Int32 index = this.get_matching_index(entity);
            // A result of -1 means no entry shares the Url or the entity is null, so deleting such
            // an entity leaves the list unchanged.
            if (index != -1)
            {
                _data.RemoveAt(index);
            }
        }

        public void Add(WebPageData entity)
        {
            Int32 index = this.get_matching_index(entity);
            // Appending only when no Url matches means records added this way never duplicate a
            // Url.
            if (index == -1)
            {
                _data.Add(entity);
            }
            else
            {
                // Removing then inserting at the same index swaps the record and keeps list order.
                // For example, with Urls a, b, c and a new record for b, the list becomes a, new
                // b, c.
                _data.RemoveAt(index);
                _data.Insert(index, entity);
            }
        }

        #endregion public methods


        #region private methods

        /// <summary>
        /// Initialises the repository from it's database file.
        /// </summary>
        private void initialise_repository()
        {
            this._data = this._database.ReadEntities();
        }

        public void SaveChanges()
        {
            this._database.WriteEntities(this._data);
        }

        /// <summary>
        /// Returns the position of the first entry whose Url equals the given one under ==, or -1
        /// when there is none. A null entity skips the scan and also gives -1.
        /// </summary>
        private Int32 get_matching_index(WebPageData entity)
        {
            Int32 index = 0;
            if (entity != null)
            {
                foreach (WebPageData item in this._data)
                {
                    if (item.Url == entity.Url)
                    {
                        return index;
                    }
                    // Counts positions in step with the foreach, so the value returned is the list
                    // index of the match.
                    index++;
                }
            }
            return -1;
        }

        #endregion private methods

    }
}
