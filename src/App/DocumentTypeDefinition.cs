namespace App
{
    using System;
    using System.Collections.Generic;


    class DocumentTypeDefinition : IComparable
    {
        private string documentTypeId;
        /// <summary>
        /// Starts null; the constructor creates no set, so callers must assign one before use.
        /// </summary>
        private ISet<ArgumentDefinition> parameters;
        public DocumentTypeDefinition()
        {
        }
        /// <summary>
        /// Value for Document Format Mapping
        /// </summary>
        public string DocumentTypeId
        {
            get { return documentTypeId; }
            set { documentTypeId = value; }
        }
        /// <summary>
        /// List of Label Arguments
        /// </summary>
        public ISet<ArgumentDefinition> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        /// <summary>
        /// Key of the document format mapping
        /// </summary>
        public string Key
        {
            // Key is DocumentTypeId itself; a null id makes CompareTo, Equals and GetHashCode
            // throw NullReferenceException.
            get { return DocumentTypeId; }
        }
        /// <summary>
        /// Sort on Document Format ID 
        /// </summary>
        /// <param name="obj">Document Format Mapping objects</param>
        public int CompareTo(Object obj)
        {
            var types = obj as DocumentTypeDefinition;
            if (types != null)
                return this.Key.CompareTo(types.Key);
            return 1;
        }
        /// <summary>
        /// Comparison between document format mapping objects
        /// </summary>
        /// <param name="obj">Document Format Mapping objects</param>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var types = obj as DocumentTypeDefinition;
            if (types != null)
                return this.Key.Equals(types.Key);
            return base.Equals(obj);
        }
        /// <summary>
        /// return hashcode of the key
        /// </summary>
        public override int GetHashCode()
        {
            // Changing DocumentTypeId while the object is in a hashed collection leaves it under
            // its old hash bucket.
            return this.Key.GetHashCode();
        }
    }
}
