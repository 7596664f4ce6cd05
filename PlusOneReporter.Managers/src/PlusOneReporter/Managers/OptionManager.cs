/*
 * Reads and writes the options record through one repository that all instances share. SetOption
 * adds a record, and SaveChanges commits it.
 */
using System.Linq;
using PlusOneReporter.Repository.Interface;
using PlusOneReporter.Types;

namespace PlusOneReporter.Managers {
    
    /// <summary>
    /// PlusOneReporter options
    /// </summary>
    public class OptionManager
    {
        /// <summary>
        /// The field is static, so every OptionManager works on the same repository and the same
        /// pending changes.
        /// </summary>
        private static readonly IRepository<Option> repository = new Repository.Concrete.OptionRepository();

        /// <summary>
        /// Sets PlusOneReporter options 
        /// </summary>
        public void SetOption(Option option)
        {
            repository.Add(option);
        }

        /// <summary>
        /// Returns PlusOneReporter options
        /// </summary>
        public Option GetOption()
        {
            // With no stored records, a new default Option is returned. Otherwise only the first
            // record is used.
            Option option = new Option();
            var options = repository.GetAll().ToList();

            if (options.Count > 0)
                option = options[0];

            return option;
        }

        /// <summary>
        /// Saves changes 
        /// </summary>
        public void SaveChanges()
        {
            repository.SaveChanges();
        }
    }
}
