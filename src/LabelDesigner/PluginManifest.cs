/*
 * Holds descriptive values for a plugin as plain settable properties: an id, names, tags and
 * categories, a rating, a certified flag, text fields and a map of sources. The constructor fills
 * nothing in, so the collections and the map stay null until they are assigned.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LabelDesigner {
    class PluginManifest {
        private Guid id;
        private string name;
        private string category;
        private ICollection<string> tags;
        private ICollection<string> categories;
        private string submitter;
        private string logo;
        private int rating;
        private bool certified;
        private string preview;
        private string description;
        private IDictionary<string, string> source;

        public PluginManifest() { }
        public Guid Id { get => id; set => id = value; }
        public string Name { get => name; set => name = value; }
        public string Category { get => category; set => category = value; }
        public ICollection<string> Tags { get => tags; set => tags = value; }
        public ICollection<string> Categories { get => categories; set => categories = value; }
        public string Submitter { get => submitter; set => submitter = value; }
        public string Logo { get => logo; set => logo = value; }
        public int Rating { get => rating; set => rating = value; }
        public bool Certified { get => certified; set => certified = value; }
        public string Preview { get => preview; set => preview = value; }
        public string Description { get => description; set => description = value; }
        public IDictionary<string, string> Source { get => source; set => source = value; }

        /// <summary>
        /// Reads one entry of Source under a key taken from StringTable.DecodeString. A null Source
        /// throws NullReferenceException, and a missing key is handled by whatever dictionary was
        /// assigned.
        /// </summary>
        public string PrimarySource {
            get {
                return this.Source[StringTable.DecodeString(50710)];
            }
        }
    }
}
