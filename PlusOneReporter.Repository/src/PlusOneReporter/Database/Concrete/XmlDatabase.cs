namespace PlusOneReporter.Database.Concrete
{

    #region dependencies

    using PlusOneReporter.Database.Interface;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    #endregion dependencies

    /// <summary>
    /// Stores a list as one XML file.
    /// </summary>
    public class XmlDatabase<T> : IDatabase<T>
    {

        #region private members

        private readonly String _file;
        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(List<T>));

        #endregion private members


        #region constructor and structors

        /// <summary>
        /// XmlDatabase constructor; nothing is read or written until asked.
        /// </summary>
        public XmlDatabase(String file)
        {
            this._file = file;
        }

        #endregion constructor and structors


        #region public methods

        /// <summary>
        /// A file that does not exist yet reads as an empty list; a file that can't be read
        /// throws.
        /// </summary>
        public List<T> ReadEntities()
        {
            if (!File.Exists(this._file))
            {
                return new List<T>();
            }

            using (FileStream stream = File.OpenRead(this._file))
            {
                return (List<T>)this._serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes the whole list, making the file's folder first when it is missing.
        /// </summary>
        public void WriteEntities(List<T> entities)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this._file));

            using (FileStream stream = File.Create(this._file))
            {
                this._serializer.Serialize(stream, entities);
            }
        }

        #endregion public methods

    }
}
