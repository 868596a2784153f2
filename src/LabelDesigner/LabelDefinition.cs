/*
 * Plain data holder for one label, read and written by Newtonsoft.Json under the camel-case names
 * in its attributes. Name, description, categories, tags, path and content are each a single
 * string, beside one boolean.
 */
using Newtonsoft.Json;

namespace LabelDesigner
{
    internal class LabelDefinition
    {
        private string labelName;
        private string description;
        private string categories;
        private string tags;
        /// <summary>
        /// Defaults to false when the JSON has no "isForOrg", while absent string fields stay null.
        /// </summary>
        private bool isForOrg;
        private string labelPath;
        private string labelContent;

        [JsonProperty("labelName")]
        public string LabelName
        {
            get => labelName;
            set => labelName = value;
        }

        [JsonProperty("description")]
        public string Description
        {
            get => description;
            set => description = value;
        }

        [JsonProperty("categories")]
        public string Categories
        {
            get => categories;
            set => categories = value;
        }

        [JsonProperty("tags")]
        public string Tags
        {
            get => tags;
            set => tags = value;
        }

        [JsonProperty("isForOrg")]
        public bool IsForOrg
        {
            get => isForOrg;
            set => isForOrg = value;
        }

        [JsonProperty("labelPath")]
        public string LabelPath
        {
            get => labelPath;
            set => labelPath = value;
        }

        [JsonProperty("labelContent")]
        public string LabelContent
        {
            get => labelContent;
            set => labelContent = value;
        }
    }
}
