/*
 * Holds an old and a new path, which Json.NET serializes as "oldPath" and "newPath"; the
 * parameterless constructor allows deserialization.
 */
using Newtonsoft.Json;

namespace LabelDesigner
{
    internal class MoveOperation
    {
        private string oldPath;
        private string newPath;

        public MoveOperation()
        {
        }

        [JsonProperty("oldPath")]
        public string OldPath { get => this.oldPath; set => this.oldPath = value; }

        [JsonProperty("newPath")]
        public string NewPath { get => this.newPath; set => this.newPath = value; }
    }
}
