/*
 * Turns XML replies from a server into a status code, a message and nested DataTable results;
 * models saved server connections that round-trip through XML elements and list-view rows; loads
 * an assembly kept compressed in the executable's resources; wraps XML request bodies for HTTP;
 * and reads or writes the connection file on disk. CommandResponse.Parse hands the response node
 * to ReadResultSet, which calls itself for columns whose cells hold result sets.
 * ServerConnection.FromXmlNode and ToXmlNode mirror each other, with passwords passing through
 * StringCipher in both directions. ConnectionStore supplies the XmlDocument those connection
 * elements live in. EmbeddedAssemblyLoader does all its work in its static constructor, which a
 * call to Initialize triggers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace App {
    /// <summary>
    /// Holds one parsed server reply; the setters are private, so the values are filled only by
    /// Parse inside this class.
    /// </summary>
    class CommandResponse {
        int statusCode;

        public int StatusCode 
        { 
            get { return statusCode; } 
            private set { statusCode = value; } 
        }

        string statusMessage;

        public string StatusMessage 
        { 
            get { return statusMessage; } 
            private set { statusMessage = value; } 
        }

        System.Data.DataTable responseData;

        public System.Data.DataTable ResponseData 
        { 
            get { return responseData; }
            private set { responseData = value; } 
        }

        /// <summary>
        /// Any nonzero status counts as an error, whether it is positive or negative.
        /// </summary>
        public bool HasError
        { 
            get { return StatusCode != 0; } 
        }
        
        /// <summary>
        /// The status element is required and must hold an integer, or parsing throws. The message
        /// and response elements are optional and become null when absent.
        /// </summary>
        public static CommandResponse Parse(string xml) {
            XmlDocument document = new XmlDocument();
            // With no resolver, external entities and DTDs that the reply refers to are not
            // fetched while it loads.
            document.XmlResolver = null;
            document.LoadXml(xml);
            CommandResponse response = new CommandResponse {
                StatusCode = Int32.Parse(document.SelectSingleNode("//status").InnerText),
                StatusMessage = document.SelectSingleNode("//message")?.InnerText,
                ResponseData = ReadResultSet(document.SelectSingleNode("//response"))
            };
            return response;
        }

        /// <summary>
        /// Builds columns from the header node's children in order, then reads each child of the
        /// data node as a row whose cells map to those columns by position. A null node yields
        /// null, which is how an absent response or nested result set is represented.
        /// </summary>
        private static System.Data.DataTable ReadResultSet(XmlNode resultSetNode) {
            if(resultSetNode != null) {
                System.Data.DataTable table = new System.Data.DataTable();
                foreach(XmlNode columnNode in resultSetNode.SelectSingleNode("header").ChildNodes) {
                    string columnName = columnNode.Attributes["name"].Value;
                    // Repeated names get a numeric suffix found by probing upward from 0. For
                    // header names id, id, id, the columns become id, id0 and id1.
                    if(table.Columns.Contains(columnName)) {
                        int suffix = 0;
                        while(table.Columns.Contains(String.Format("{0}{1}", columnName, suffix))) {
                            suffix += 1;
                        }
                        columnName = String.Format("{0}{1}", columnName, suffix);
                    }
                    var column = new System.Data.DataColumn(columnName);
                    var nullableAttribute = columnNode.Attributes["nullable"];
                    if(nullableAttribute != null) {
                        if(Boolean.Parse(nullableAttribute.Value)) {
                            column.AllowDBNull = true;
                        }
                    }
                    // Every header column must carry a type attribute, or reading it throws.
                    string typeCode = columnNode.Attributes["type"].Value;

                    if (typeCode != null) {
                        int length = typeCode.Length;
                        // Only single-letter codes are mapped. A longer code, or a letter not
                        // listed, keeps the DataColumn default type of string.
                        if (length == 1) {
                            switch (typeCode[0]) {
                                case 'E':
                                case 'G':
                                case 'H':
                                case 'Q':
                                case 'T':
                                case 'U':
                                case 'W':
                                case 'Y':
                                    column.DataType = typeof(object);
                                    break;
                                case 'O':
                                    column.DataType = typeof(bool);
                                    break;
                                case 'I':
                                case 'P':
                                    column.DataType = typeof(int);
                                    break;
                                case 'F':
                                case 'X':
                                    column.DataType = typeof(double);
                                    break;
                                case 'D':
                                    column.DataType = typeof(DateTime);
                                    break;
                                case 'S':
                                case 'Z':
                                    column.DataType = typeof(string);
                                    break;
                                case 'V':
                                    column.DataType = typeof(Byte[]);
                                    break;
                                case 'R':
                                    column.DataType = typeof(System.Data.DataTable);
                                    break;
                            }
                        }
                    }

                    table.Columns.Add(column);
                }
                foreach(XmlNode rowNode in resultSetNode.SelectSingleNode("data").ChildNodes) {
                    System.Data.DataRow row = table.NewRow();
                    int index = 0;
                    // Cells are matched to columns by their order alone. A row with more cells
                    // than columns fails at the Columns lookup, and a row with fewer cells leaves
                    // the remaining fields at their defaults.
                    foreach(XmlNode cellNode in rowNode.ChildNodes) {
                        var isNullAttribute = cellNode.Attributes["isnull"];
                        if(isNullAttribute != null && Boolean.Parse(isNullAttribute.Value)) {
                            // SetField stores a null reference as DBNull.Value, so the cast only
                            // selects the overload and works for a column of any type.
                            row.SetField(index, (string) null);
                        }
                        else {
                            Type columnType = table.Columns[index].DataType;
                            if (columnType == typeof(bool)) {
                                // Only the exact lowercase text "true" gives true; "True", "1" or
                                // any other text gives false.
                                row.SetField(index, "true".Equals(cellNode.InnerText) ? true : false);
                            }
                            else if (columnType == typeof(double)) {
                                // Numbers are read with the invariant culture, as the server
                                // writes them, whatever the machine's regional settings.
                                row.SetField(index, double.Parse(cellNode.InnerText, System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else if (columnType == typeof(int)) {
                                // Whole numbers use the invariant culture too, for the same reason
                                // as doubles.
                                row.SetField(index, int.Parse(cellNode.InnerText, System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else if (columnType == typeof(System.Data.DataTable)) {
                                // A nested result set is read recursively from the cell's
                                // resultset child. If that child is missing, the recursion returns
                                // null, which is stored as DBNull.
                                row.SetField(index, ReadResultSet(cellNode.SelectSingleNode("resultset")));
                            }
                            else if (columnType == typeof(DateTime)) {
                                // "s" is the sortable pattern yyyy-MM-ddTHH:mm:ss with no offset,
                                // so the DateTime has an unspecified kind. Any other layout throws
                                // FormatException.
                                row.SetField(index, DateTime.ParseExact(cellNode.InnerText, "s", System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else {
                                // Every other column type receives the cell's raw text unchanged.
                                row.SetField(index, cellNode.InnerText);
                            }
                        }
                        ++index;
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
            return null;
        }
    }

    /// <summary>
    /// A saved server entry whose identity is its Name: equality, hash code and sort order all use
    /// the name and nothing else.
    /// </summary>
    class ServerConnection : IComparable {
        string name;

        public string Name 
        { 
            get { return name; } 
            set { name = value; } 
        }

        string url;

        public string URL 
        { 
            get { return url; } 
            set { url = value; } 
        }

        string userId;
        public string UserId { 
            get { return userId; } 
            set { userId = value; } 
        }

        string password;

        public string Password { 
            get { return password; } 
            set { password = value; } 
        }

        bool suppressCertificateValidation;

        public bool SuppressCertificateValidation {
            get { return suppressCertificateValidation; }
            set { suppressCertificateValidation = value; }
        }

        IDictionary<String, String> environmentVariables;

        public IDictionary<String, String> EnvironmentVariables {
            get { return environmentVariables; }
            set { environmentVariables = value; }
        }

        /// <summary>
        /// Default used only when a connection is built directly. FromXmlNode replaces it with the
        /// element's type attribute.
        /// </summary>
        string type = "kubü";

        public string Type {
            get { return type; }
            private set { type = value; }
        }

        /// <summary>
        /// Decides whether ToXmlNode writes the certificate-validation flag. The test is a
        /// case-insensitive prefix check on the URL, and it throws if URL is null.
        /// </summary>
        public bool IsSecureUrl {
            get {
                return this.URL.ToLower().StartsWith("http");
            }
        }

        /// <summary>
        /// Recovers the connection that ToListViewItem stored in the item's Tag. Any other Tag
        /// value raises ArgumentException.
        /// </summary>
        public static ServerConnection FromListViewItem(ListViewItem item) {
            if (item.Tag is ServerConnection connection) {
                return connection;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// The first column shows the name and the second shows the URL. Tag keeps the object so
        /// that FromListViewItem can get it back.
        /// </summary>
        public ListViewItem ToListViewItem() {
            ListViewItem item = new ListViewItem(this.Name);
            item.SubItems.Add(this.URL);
            item.Tag = this;
            return item;
        }

        /// <summary>
        /// The type and name attributes and the url and userid children are required; a missing one
        /// throws. Password, the certificate flag and the variables are optional.
        /// </summary>
        public static ServerConnection FromXmlNode(XmlNode node) {
            var connection = new ServerConnection{
                Type = node.Attributes["type"].Value,
                Name = node.Attributes["name"].Value,
                URL = node.SelectSingleNode("url").InnerText,
                UserId = node.SelectSingleNode("userid").InnerText
            };
            var passwordNode = node.SelectSingleNode("password");
            if(passwordNode != null) {
                // An empty password element leaves Password null, which matches ToXmlNode omitting
                // empty passwords.
                if (!String.IsNullOrEmpty(passwordNode.InnerText)) {
                    connection.Password = StringCipher.Decrypt(passwordNode.InnerText);
                }
            }

            var suppressNode = node.SelectSingleNode("suppressCertificateValidation");
            if (suppressNode != null) {
                // Boolean.Parse ignores case, so it accepts the "True" or "False" that ToXmlNode
                // writes with bool.ToString.
                connection.SuppressCertificateValidation = Boolean.Parse(suppressNode.InnerText);
            }

            var variablesNode = node.SelectSingleNode("environmentVariables");
            if (variablesNode != null) {
                var variableNodes = variablesNode.SelectNodes("variable");
                if (variableNodes != null) {
                    // The dictionary is created only when the element is present; otherwise
                    // EnvironmentVariables stays null. It keeps names in sorted order, and Add
                    // throws if a variable name repeats.
                    connection.EnvironmentVariables = new SortedDictionary<String, String>();
                    foreach (XmlNode variableNode in variableNodes) {
                        var variableName = variableNode.Attributes["name"].Value;
                        var variableValue = variableNode.InnerText;
                        connection.EnvironmentVariables.Add(variableName, variableValue);
                    }
                }
            }

            return connection;
        }

        /// <summary>
        /// Builds a location element with the document as its owner but does not attach it; the
        /// caller must append it. FromXmlNode reads back exactly the parts written here.
        /// </summary>
        public XmlNode ToXmlNode(XmlDocument document) {
            var location = document.CreateElement(string.Empty, "location", string.Empty);

            location.SetAttribute("type", this.Type);
            location.SetAttribute("name", this.Name);

            var urlElement = document.CreateElement(string.Empty, "url", string.Empty);
            var urlText = document.CreateTextNode(this.URL);
            urlElement.AppendChild(urlText);
            location.AppendChild(urlElement);

            var userIdElement = document.CreateElement(string.Empty, "userid", string.Empty);
            var userIdText = document.CreateTextNode(this.UserId);
            userIdElement.AppendChild(userIdText);
            location.AppendChild(userIdElement);

            // The password is stored only in encrypted form, and a null or empty password leaves
            // no element, so it reads back as null.
            if (this.Password != null && !String.Empty.Equals(this.Password)) {
                var passwordElement = document.CreateElement(string.Empty, "password", string.Empty);
                var encryptedPassword = StringCipher.Encrypt(this.Password);
                var passwordText = document.CreateTextNode(encryptedPassword);
                passwordElement.AppendChild(passwordText);
                location.AppendChild(passwordElement);
            }

            // The flag is written only for URLs that pass IsSecureUrl, so for any other URL it
            // reads back as false.
            if (this.IsSecureUrl) {
                var suppressElement = document.CreateElement(string.Empty, "suppressCertificateValidation", string.Empty);
                var suppressText = document.CreateTextNode(this.SuppressCertificateValidation.ToString());
                suppressElement.AppendChild(suppressText);
                location.AppendChild(suppressElement);
            }

            // A null or empty dictionary writes no element, and either case reads back as null.
            // Variables are written in the dictionary's own enumeration order.
            if (this.EnvironmentVariables != null) {
                if (this.EnvironmentVariables.Count > 0) {
                    var variablesElement = document.CreateElement(string.Empty, "environmentVariables", string.Empty);
                    using (IEnumerator<KeyValuePair<String, String>> enumerator = this.EnvironmentVariables.GetEnumerator()) {
                        while (enumerator.MoveNext()) {
                            var variableElement = document.CreateElement(string.Empty, "variable", string.Empty);
                            variableElement.SetAttribute("name", enumerator.Current.Key);
                            var variableText = document.CreateTextNode(enumerator.Current.Value);
                            variableElement.AppendChild(variableText);
                            variablesElement.AppendChild(variableElement);
                        }
                    }
                    location.AppendChild(variablesElement);
                }
            }

            return location;
        }

        public int CompareTo(Object obj) {
            if(obj is ServerConnection other) {
                return Name.CompareTo(other.Name);
            }
            // Null, and any other object, sorts before this connection.
            return 1;
        }

        /// <summary>
        /// Two connections are equal when their names match, whatever their URLs or credentials.
        /// Any other object falls back to reference equality, which is false for a different
        /// object.
        /// </summary>
        public override bool Equals(Object obj) {
            if(obj == null) {
                return false;
            }
            if(obj is ServerConnection other) {
                return Name.Equals(other.Name);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Two nulls are equal. Otherwise, whichever argument is a ServerConnection does the
        /// comparison, so name equality applies in either argument order.
        /// </summary>
        public static bool AreEqual(object first, object second) {
            if (first == null && second == null) {
                return true;
            }
            if (first is ServerConnection firstConnection) {
                return firstConnection.Equals(second);
            }
            if(second is ServerConnection secondConnection) {
                return secondConnection.Equals(first);
            }
            return first.Equals(second);
        }

        /// <summary>
        /// Hashes the name so that it stays consistent with Equals. Changing Name while the object
        /// is a key in a hashed collection makes it impossible to find there.
        /// </summary>
        public override int GetHashCode() {
            return Name.GetHashCode();
        }
    }

    /// <summary>
    /// Resource names are the executing assembly's simple name plus '&amp;'. For a full name "App,
    /// Version=..., Culture=neutral", the name becomes "App&amp;".
    /// </summary>
    class EmbeddedAssemblyLoader {
        static readonly System.Reflection.Assembly embeddedAssembly;

        static EmbeddedAssemblyLoader() {
            // Both handlers are attached before the Load below, so that the load request can be
            // answered by OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executingAssembly);
            // Loading by the resource name triggers AssemblyResolve, and OnAssemblyResolve answers
            // it with the decompressed bytes. The result is kept for OnResourceResolve.
            embeddedAssembly = System.Reflection.Assembly.Load(resourceName);
        }

        /// <summary>
        /// The empty body is enough, because the first call to any static member runs the static
        /// constructor, and it runs only once.
        /// </summary>
        internal static void Initialize() {
        }

        static System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executingAssembly);
            // The check uses StartsWith so that requests carrying a version or culture after the
            // resource name still match. All other requests get null and go on to other resolvers.
            if(args.Name.StartsWith(resourceName)) {
                using System.IO.Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
                Byte[] data = StreamDecompressor.Decompress(97, stream);
                return System.Reflection.Assembly.Load(data);
            }
            return null;
        }

        static String GetResourceName(System.Reflection.Assembly assembly) {
            var name = assembly.FullName;
            int separator = name.IndexOf(',');
            if(separator >= 0) {
                name = name.Substring(0, separator);
            }
            return name + '&';
        }

        /// <summary>
        /// Answers requests for manifest resources that could not be found elsewhere by returning
        /// the embedded assembly, when it contains a resource with exactly the requested name.
        /// </summary>
        static System.Reflection.Assembly OnResourceResolve(Object sender, ResolveEventArgs args) {
            if(embeddedAssembly == null) {
                return embeddedAssembly;
            }
            foreach(var resource in embeddedAssembly.GetManifestResourceNames()) {
                if(resource == args.Name) {
                    return embeddedAssembly;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// StringContent adds a charset parameter, so requests carry the header "application/moca-xml;
    /// charset=utf-8".
    /// </summary>
    class XmlContent : StringContent {
        const string MediaType = "application/moca-xml";

        public XmlContent(String content) : base(content, System.Text.Encoding.UTF8, MediaType) {
        }

        public XmlContent(XmlDocument document) : this(document.OuterXml) {
        }
    }

    static class ConnectionStore {
        /// <summary>
        /// A fixed file under the current user's roaming application-data folder, shared by both
        /// LoadDocument and SaveDocument.
        /// </summary>
        static readonly String configPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Redprairie", "ZaltaVikStudio.plugin.MocaConnectionService.config.xml");

        /// <summary>
        /// Returns null rather than throwing for any failure, such as a missing file, a denied read
        /// or malformed XML, so callers must check for null.
        /// </summary>
        public static XmlDocument LoadDocument() {

            try {
                var document = new XmlDocument();
                document.Load(configPath);
                return document;
            } catch(Exception) {
                return null;
            }
        }

        /// <summary>
        /// Reports any failure, such as a denied write, as false instead of throwing.
        /// </summary>
        public static bool SaveDocument(XmlDocument document) {

            try {
                // Save does not create directories, so the folder is made first when missing.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(configPath));
                document.Save(configPath);
                return true;
            } catch(Exception) {
                return false;
            }
        }
    }
}
