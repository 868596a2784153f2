using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace App
{
    class WmsExportPlugin : IPlugin
    {
        private const string ExportTypeName = "WMS (.POF)";

        private static readonly Regex _paramRegex = new Regex(@"@(\S+)");
        /// <summary>
        /// Matches $$prefix{name} tokens. Group 1 is the letters-only prefix and group 2 is the
        /// name. The character class also accepts a literal '['.
        /// </summary>
        private static readonly Regex _prefixRegEx = new Regex(@"\$\$([a-zA-Z]+)\{([[a-zA-Z0-9_]+)\}");

        /// <summary>
        /// Groups of preset fields keyed by a display name, each mapping a field name to its
        /// command. Several fields share the same command text. The entries are built once, when
        /// the type is first used. SortedDictionary throws if two keys in one group resolve to the
        /// same string.
        /// </summary>
        private static readonly SortedDictionary<string, SortedDictionary<string, string>> CommonFields = new SortedDictionary<string, SortedDictionary<string, string>>
        {
            {
                StringTable.LoadString(514), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(531), StringTable.LoadString(556) },
                    { StringTable.LoadString(569), StringTable.LoadString(596) },
                    { StringTable.LoadString(609), StringTable.LoadString(630) },
                    { StringTable.LoadString(643), StringTable.LoadString(664) },
                    { StringTable.LoadString(679), StringTable.LoadString(664) },
                    { StringTable.LoadString(710), StringTable.LoadString(743) },
                    { StringTable.LoadString(756), StringTable.LoadString(771) },
                    { StringTable.LoadString(794), StringTable.LoadString(771) }
                }
            },
            {
                StringTable.LoadString(825), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(836), StringTable.LoadString(867) },
                    { StringTable.LoadString(886), StringTable.LoadString(937) },
                    { StringTable.LoadString(956), StringTable.LoadString(987) },
                    { StringTable.LoadString(1006), StringTable.LoadString(1039) },
                    { StringTable.LoadString(1058), StringTable.LoadString(1039) },
                    { StringTable.LoadString(1109), StringTable.LoadString(1148) },
                    { StringTable.LoadString(1161), StringTable.LoadString(1200) },
                    { StringTable.LoadString(1213), StringTable.LoadString(1254) },
                    { StringTable.LoadString(1267), StringTable.LoadString(1296) },
                    { StringTable.LoadString(1309), StringTable.LoadString(1340) },
                    { StringTable.LoadString(1353), StringTable.LoadString(1340) },
                    { StringTable.LoadString(1378), StringTable.LoadString(1399) },
                    { StringTable.LoadString(1412), StringTable.LoadString(1445) },
                    { StringTable.LoadString(1458), StringTable.LoadString(1493) },
                    { StringTable.LoadString(1512), StringTable.LoadString(1571) }
                }
            },
            {
                StringTable.LoadString(1590), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(1609), StringTable.LoadString(1632) },
                    { StringTable.LoadString(1645), StringTable.LoadString(1632) },
                    { StringTable.LoadString(1668), StringTable.LoadString(1632) },
                    { StringTable.LoadString(1681), StringTable.LoadString(1632) },
                    { StringTable.LoadString(1730), StringTable.LoadString(1757) },
                    { StringTable.LoadString(1770), StringTable.LoadString(1797) },
                    { StringTable.LoadString(1810), StringTable.LoadString(1841) },
                    { StringTable.LoadString(1854), StringTable.LoadString(1897) },
                    { StringTable.LoadString(1910), StringTable.LoadString(1949) },
                    { StringTable.LoadString(1962), StringTable.LoadString(2005) },
                    { StringTable.LoadString(2018), StringTable.LoadString(2057) },
                    { StringTable.LoadString(2070), StringTable.LoadString(2113) },
                    { StringTable.LoadString(2134), StringTable.LoadString(2113) },
                    { StringTable.LoadString(2177), StringTable.LoadString(2194) },
                    { StringTable.LoadString(2207), StringTable.LoadString(2228) },
                    { StringTable.LoadString(2241), StringTable.LoadString(2228) },
                    { StringTable.LoadString(2258), StringTable.LoadString(2289) },
                    { StringTable.LoadString(2310), StringTable.LoadString(2343) }
                }
            },
            {
                StringTable.LoadString(2356), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(2417), StringTable.LoadString(2446) },
                    { StringTable.LoadString(2459), StringTable.LoadString(2446) },
                    { StringTable.LoadString(2496), StringTable.LoadString(2525) },
                    { StringTable.LoadString(2538), StringTable.LoadString(2571) },
                    { StringTable.LoadString(2584), StringTable.LoadString(2609) },
                    { StringTable.LoadString(2622), StringTable.LoadString(2643) },
                    { StringTable.LoadString(2656), StringTable.LoadString(2687) },
                    { StringTable.LoadString(2700), StringTable.LoadString(2723) },
                    { StringTable.LoadString(2736), StringTable.LoadString(2757) },
                    { StringTable.LoadString(2770), StringTable.LoadString(2793) },
                    { StringTable.LoadString(2806), StringTable.LoadString(2841) },
                    { StringTable.LoadString(2860), StringTable.LoadString(2891) },
                    { StringTable.LoadString(2910), StringTable.LoadString(2937) },
                    { StringTable.LoadString(2950), StringTable.LoadString(2975) },
                    { StringTable.LoadString(2988), StringTable.LoadString(3015) },
                    { StringTable.LoadString(3028), StringTable.LoadString(3067) },
                    { StringTable.LoadString(3086), StringTable.LoadString(3121) },
                    { StringTable.LoadString(3140), StringTable.LoadString(3163) },
                    { StringTable.LoadString(3176), StringTable.LoadString(3197) },
                    { StringTable.LoadString(3210), StringTable.LoadString(3233) },
                    { StringTable.LoadString(3246), StringTable.LoadString(3281) },
                    { StringTable.LoadString(3300), StringTable.LoadString(3331) }
                }
            },
            {
                StringTable.LoadString(3350), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(3365), StringTable.LoadString(3384) },
                    { StringTable.LoadString(3397), StringTable.LoadString(3422) }
                }
            },
            {
                StringTable.LoadString(3435), new SortedDictionary<string, string>
                {
                    { StringTable.LoadString(3450), StringTable.LoadString(3485) }
                }
            }
        };

        private static WmsExportPlugin _instance;
        /// <summary>
        /// The instance is created lazily with no locking. Two threads reading this at the same
        /// time for the first time can each build a separate instance.
        /// </summary>
        public static WmsExportPlugin Instance { get { if (_instance == null) { _instance = new WmsExportPlugin(); } return _instance; } }

        public string PluginName
        {
            get
            {
                return StringTable.LoadString(1);
            }
        }

        /// <summary>
        /// A new set is built on every read, so changing the returned set does not affect the
        /// plugin.
        /// </summary>
        public SortedSet<string> ExportTypes
        {
            get
            {
                SortedSet<String> types = new SortedSet<String>();
                types.Add("WMS (.POF)");
                return types;
            }
        }

        public SortedSet<string> LanguageTypes
        {
            get
            {
                SortedSet<String> types = new SortedSet<String>();
                types.Add("Moca");
                return types;
            }
        }

        public async Task<DataSet> ExecuteQuery(ILabel label, IDictionary<string, string> parameters)
        {
            DataSet dataSet = new DataSet();

            ApiClient client = new ApiClient("", false);
            // The command is the formatted parameters, then a string-table fragment, then the
            // label's own command, then a closing fragment. If parameters is null,
            // FormatParameters throws before any request is sent.
            var MyTask = await client.Execute(FormatParameters(parameters) + StringTable.LoadString(11441) + label.DataCommand + StringTable.LoadString(11448), null);
            // Only the response table is added. If the call returns no result, reading
            // ResponseData throws NullReferenceException.
            dataSet.Tables.Add(MyTask.ResponseData);
            
            return dataSet;
        }

        [Obsolete("Use Execute() method with context argument")]
        public string FormatParameters(IDictionary<string, string> dict)
        {
            // Both dictionaries are sorted, so the same input always gives the same command text,
            // whatever order the caller's dictionary enumerates in.
            IDictionary<string, string> p = new SortedDictionary<string, string>();

            IDictionary<string, string> verbs = new SortedDictionary<string, string>();

            foreach (var kvp in dict)
            {
                // Only keys that start with "FLAG-" or "VERB-" are used; every other key is
                // dropped without notice. Flag names are upper-cased after the prefix is removed,
                // so "FLAG-a" and "FLAG-A" map to the same key and the second Add throws
                // ArgumentException.
                if (kvp.Key.StartsWith("FLAG-"))
                {
                    // Replace removes every "FLAG-" in the key, not just the prefix, so
                    // "FLAG-X-FLAG-Y" becomes "X-Y".
                    string key = kvp.Key.Replace("FLAG-", "").ToUpper();
                    p.Add(key, kvp.Value);
                }
                else if (kvp.Key.StartsWith("VERB-"))
                {
                    var key = kvp.Key.Replace("VERB-", "");
                    // Verb names keep their case, so "VERB-a" and "VERB-A" are two separate
                    // entries. A key that appears twice after the prefix is removed makes Add
                    // throw.
                    verbs.Add(key, kvp.Value);
                }
            }

            var sb = new StringBuilder();
            foreach (var pair in p)
            {
                // Each flag becomes a " -w KEY="value" " clause in sorted key order. Backslashes
                // are doubled so a value ending in a backslash cannot escape the closing quote;
                // embedded double quotes are left as they are.
                sb.Append($" -w {pair.Key}=\"{pair.Value.Replace("\\", "\\\\") }\" ");
            }

            if (verbs.Count > 0)
            {
                // Verbs are joined with commas inside square brackets, and each value gets a
                // trailing backslash after its backslashes are doubled. For example VERB-a=x\y
                // gives " [ a=x\\y\ ] ".
                var verbstring = String.Join(",", verbs.Select(pair => pair.Key + "=" + pair.Value.Replace("\\", "\\\\") + "\\").ToArray());
                sb.Append($" [ {verbstring} ] ");
            }

            return sb.ToString();
        }

        public SortedSet<string> GetLabelParameters(ILabel label)
        {
            var myParameters = new SortedSet<String>();
            if (label.DataCommand != null)
            {
                // Names from both patterns go into one sorted set, so a name used more than once,
                // or in both forms, is listed only once. A null DataCommand gives an empty set.
                foreach (Match match in _paramRegex.Matches(label.DataCommand))
                {
                    myParameters.Add(match.Groups[1].ToString());
                }
                foreach (Match match in _prefixRegEx.Matches(label.DataCommand))
                {
                    string parameter = match.Groups[2].ToString();
                    myParameters.Add(parameter);
                }
            }

            return myParameters;
        }

        public bool ProcessExport(string exportType, ILabel label, IExportHelper export)
        {
            // This is an ordinal, case-sensitive comparison with the only name that ExportTypes
            // reports.
            if (!"WMS (.POF)".Equals(exportType))
            {
                throw new ArgumentException("Export type is incorrect! Expecting \"WMS (.POF)\"");
            }

            string filename = string.Empty;

            using (SaveFileDialog openFileDialog = new SaveFileDialog())
            {
                openFileDialog.Filter = "SGML files (*.pof)|*.pof";
                // Cancelling the dialog returns false before any ZPL is generated, and nothing is
                // written.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                filename = openFileDialog.FileName;
            }

            // One empty field name is passed to LabelToZpl.
            var fields = new List<String> { "" };
            string content = export.LabelToZpl(label, fields);
            // A null or empty result throws before the file is written, so a cancelled or failed
            // conversion never creates or truncates the chosen file.
            if (String.IsNullOrEmpty(content))
            {
                throw new Exception("There was a problem generating the ZPL File");
            }
            // This overwrites an existing file without asking; the save dialog's own overwrite
            // prompt is the only check.
            File.WriteAllText(filename, content);
            return true;
        }

        public DialogResult ShowConnectionDialog()
        {
            // The form is disposed when the dialog closes, and its result is passed back to the
            // caller.
            using (CredentialsForm connDialog = new CredentialsForm())
            {
                return connDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Returns the shared static dictionary, not a copy. Changes made by a caller are seen by
        /// every later caller.
        /// </summary>
        public SortedDictionary<string, SortedDictionary<string, string>> GetCommonFields()
        {
            return CommonFields;
        }
        
        public ADataEditor GetDataEditor(ILabel label)
        {
            return new AddressDataEditor(label);
        }
    }
}
