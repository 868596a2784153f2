using System;
namespace Com.Renvonex.Designer.Plugins.Moca.ORM
{

    /// <summary>
    /// Mapping of Document/Label Format to allow for data driving a specific label design/ data request
    /// </summary>
    public class DocumentLabelFormat : IComparable
    {
        private string labelFormat;
        private string documentType;
        private string description;
        private ZaltaVikMode mode;
        private string dataCommand;
        private string cloudLabelId;
        public DocumentLabelFormat()
        {
        }
        /// <summary>
        /// File Path to LFD
        /// </summary>
        public string LabelFormat
        {
            get
            {
                return labelFormat;
            }

            set
            {
                labelFormat = value;
            }
        }

        /// <summary>
        /// WMS Document Type (corresponds to MOCA command mapped to label)
        /// </summary>
        public string DocumentType
        {
            get
            {
                return documentType;
            }

            set
            {
                documentType = value;
            }
        }

        /// <summary>
        /// Additional information about the document type/label pair
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Method to print the label
        /// </summary>
        public ZaltaVikMode Mode
        {
            get
            {
                return mode;
            }

            set
            {
                mode = value;
            }
        }

        /// <summary>
        /// MOCA Command/Data Request
        /// </summary>
        public string DataCommand
        {
            get
            {
                return dataCommand;
            }

            set
            {
                dataCommand = value;
            }
        }
        /// <summary>
        /// Designer cloud only Key of Label
        /// </summary>
        public string CloudLabelId
        {
            get
            {
                return cloudLabelId;
            }

            set
            {
                cloudLabelId = value;
            }
        }

        /// <summary>
        /// Mapping table unique key (CombinedKey)
        /// </summary>
        public string Key
        {
            get
            {
                // Example: LabelFormat "a.lfd" and DocumentType "PICK" give "a.lfd;PICK". Null
                // parts join as empty, so "x;" arises from a null DocumentType. A ';' inside
                // either part can make two different pairs share one key.
                return String.Join(";", LabelFormat, DocumentType);
            }
            set
            {
                // Key is derived only from LabelFormat and DocumentType; set those instead. Any
                // serializer or binder that writes every public property will throw here.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Default Comparison Method
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>integer value for sorting</returns>
        public int CompareTo(Object obj)
        {
            var dlf = obj as DocumentLabelFormat;
            if (dlf != null)
                return this.Key.CompareTo(dlf.Key);
            // Null, and any other type, sorts before this item.
            return 1;
        }

        /// <summary>
        /// Method to determine if two objects are equal.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>TRUE if equal otherwise FALSE</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var dlf = obj as DocumentLabelFormat;
            if (dlf != null)
                return this.Key.Equals(dlf.Key);
            return base.Equals(obj);
        }
        /// <summary>
        /// Obtain hashcode of key string
        /// </summary>
        /// <returns>int hash</returns>
        public override int GetHashCode()
        {
            // Hash follows Key, so changing LabelFormat or DocumentType while the item sits in a
            // hashed collection makes it unreachable there.
            return this.Key.GetHashCode();
        }
        /// <summary>
        /// Print mapping for Fx editor
        /// </summary>
        /// <returns>string representation of class</returns>
        public override string ToString()
        {
            // A null Description shows as empty brackets, since string concatenation treats null
            // as empty.
            return LabelFormat + @" [" + Description + @"]";
        }
        /// <summary>
        /// Printing method enumeration
        /// </summary>
        public enum ZaltaVikMode
        {
            Off,
            Standard,
            Enterprise,
            EnterpriseCloud
        }
    }
}
