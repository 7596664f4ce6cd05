using System.Collections.Generic;
using System.Linq;
using PlusOneReporter.Repository.Interface;
using PlusOneReporter.Types;

namespace PlusOneReporter.Managers
{
    public class WebPageDataManager {
        /// <summary>
        /// The repository is static, so every instance shares the same page list and unsaved
        /// changes.
        /// </summary>
        private static readonly IRepository<WebPageData> repository = new Repository.Concrete.WebPageDataRepository();

        /// <summary>
        /// Adds webpage to repository
        /// </summary>
        public void Add(WebPageData entity) {
            // Adds and removals are held in the repository and are only persisted by SaveChanges.
            repository.Add(entity);
        }

        /// <summary>
        /// Deletes Webpage from repository
        /// </summary>
        public void Remove(WebPageData entity) {
            repository.Delete(entity);
        }

        /// <summary>
        /// Gets all webpage entities 
        /// </summary>
        public List<WebPageData> GetAll() {
            // A new list is built on each call, so changing the returned list does not change the
            // repository.
            return repository.GetAll().ToList();
        }

        /// <summary>
        /// Saves changes after performing webpage operations
        /// </summary>
        public void SaveChanges() {
            repository.SaveChanges();
        }
    }
}
