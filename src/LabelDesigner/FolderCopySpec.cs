/*
 * Plain Newtonsoft.Json data holder with two folder strings and a collection of file strings, read
 * and written under the camel-case names in its attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LabelDesigner
{
    internal class FolderCopySpec
    {
        private string sourceFolder;
        private string targetFolder;
        /// <summary>
        /// Starts as an empty list, so an instance built in code, or read from JSON with no
        /// "files", has a collection rather than null.
        /// </summary>
        private ICollection<string> files = new List<string>();

        [JsonProperty("sourceFolder")]
        public string SourceFolder
        {
            get => sourceFolder;
            set => sourceFolder = value;
        }

        [JsonProperty("targetFolder")]
        public string TargetFolder
        {
            get => targetFolder;
            set => targetFolder = value;
        }

        [JsonProperty("files")]
        public ICollection<string> Files
        {
            get => files;
            set => files = value;
        }
    }
}
