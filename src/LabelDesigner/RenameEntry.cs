/*
 * Pairs a path with a new name, which Json.NET serializes as "path" and "newName"; both stay null
 * until they are set.
 */
using Newtonsoft.Json;

namespace LabelDesigner
{
    internal class RenameEntry
    {
        private string path;
        private string newName;

        public RenameEntry()
        {
        }

        [JsonProperty("path")]
        public string Path { get => this.path; set => this.path = value; }

        [JsonProperty("newName")]
        public string NewName { get => this.newName; set => this.newName = value; }
    }
}
