/*
 * Plugs a label designer into a warehouse system: it lists the plugin's export format and query
 * language, pulls label parameters out of a label's data command, runs that command with
 * caller-supplied values, and writes a label to a .pof file. ExecuteQuery passes the caller's
 * dictionary through FormatParameters, which turns prefixed keys into a clause string, and sends
 * the result ahead of the label's data command. ProcessExport shows a save dialog first, so a
 * cancelled dialog produces no file. CommonFields is a static table built once and handed out by
 * GetCommonFields. The only other shared state is the lazily created Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Implements the designer's IPlugin contract, so the host reaches every member through that
    /// interface or through Instance.
    /// </summary>
    class WmsExportPlugin : IPlugin
    {
        /// <summary>
        /// ProcessExport compares the requested type against this exact text, and ExportTypes
        /// offers it to the host, so the two always agree.
        /// </summary>
        private const string ExportTypeName = "WMS (.POF)";

        /// <summary>
        /// Group 1 captures every non-space character after an @, so a trailing comma or
        /// parenthesis becomes part of the parameter name.
        /// </summary>
        private static readonly Regex _paramRegex = new Regex(@"@(\S+)");
        /// <summary>
        /// Matches a $$ marker, a letter-only prefix and a name in braces; GetLabelParameters keeps
        /// only the name in group 2.
        /// </summary>
        private static readonly Regex _prefixRegEx = new Regex(@"\$\$([a-zA-Z]+)\{([[a-zA-Z0-9_]+)\}");

        /// <summary>
        /// Six groups, each mapping a field key to a value, with groups and keys kept in sorted
        /// order; several keys in a group share the same value.
        /// </summary>
        private static readonly SortedDictionary<string, SortedDictionary<string, string>> CommonFields = new SortedDictionary<string, SortedDictionary<string, string>>
        {
            {
                StringTable.DecodeString(514), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(531), StringTable.DecodeString(556) },
                    { StringTable.DecodeString(569), StringTable.DecodeString(596) },
                    { StringTable.DecodeString(609), StringTable.DecodeString(630) },
                    { StringTable.DecodeString(643), StringTable.DecodeString(664) },
                    { StringTable.DecodeString(679), StringTable.DecodeString(664) },
                    { StringTable.DecodeString(710), StringTable.DecodeString(743) },
                    { StringTable.DecodeString(756), StringTable.DecodeString(771) },
                    { StringTable.DecodeString(794), StringTable.DecodeString(771) }
                }
            },
            {
                StringTable.DecodeString(825), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(836), StringTable.DecodeString(867) },
                    { StringTable.DecodeString(886), StringTable.DecodeString(937) },
                    { StringTable.DecodeString(956), StringTable.DecodeString(987) },
                    { StringTable.DecodeString(1006), StringTable.DecodeString(1039) },
                    { StringTable.DecodeString(1058), StringTable.DecodeString(1039) },
                    { StringTable.DecodeString(1109), StringTable.DecodeString(1148) },
                    { StringTable.DecodeString(1161), StringTable.DecodeString(1200) },
                    { StringTable.DecodeString(1213), StringTable.DecodeString(1254) },
                    { StringTable.DecodeString(1267), StringTable.DecodeString(1296) },
                    { StringTable.DecodeString(1309), StringTable.DecodeString(1340) },
                    { StringTable.DecodeString(1353), StringTable.DecodeString(1340) },
                    { StringTable.DecodeString(1378), StringTable.DecodeString(1399) },
                    { StringTable.DecodeString(1412), StringTable.DecodeString(1445) },
                    { StringTable.DecodeString(1458), StringTable.DecodeString(1493) },
                    { StringTable.DecodeString(1512), StringTable.DecodeString(1571) }
                }
            },
            {
                StringTable.DecodeString(1590), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(1609), StringTable.DecodeString(1632) },
                    { StringTable.DecodeString(1645), StringTable.DecodeString(1632) },
                    { StringTable.DecodeString(1668), StringTable.DecodeString(1632) },
                    { StringTable.DecodeString(1681), StringTable.DecodeString(1632) },
                    { StringTable.DecodeString(1730), StringTable.DecodeString(1757) },
                    { StringTable.DecodeString(1770), StringTable.DecodeString(1797) },
                    { StringTable.DecodeString(1810), StringTable.DecodeString(1841) },
                    { StringTable.DecodeString(1854), StringTable.DecodeString(1897) },
                    { StringTable.DecodeString(1910), StringTable.DecodeString(1949) },
                    { StringTable.DecodeString(1962), StringTable.DecodeString(2005) },
                    { StringTable.DecodeString(2018), StringTable.DecodeString(2057) },
                    { StringTable.DecodeString(2070), StringTable.DecodeString(2113) },
                    { StringTable.DecodeString(2134), StringTable.DecodeString(2113) },
                    { StringTable.DecodeString(2177), StringTable.DecodeString(2194) },
                    { StringTable.DecodeString(2207), StringTable.DecodeString(2228) },
                    { StringTable.DecodeString(2241), StringTable.DecodeString(2228) },
                    { StringTable.DecodeString(2258), StringTable.DecodeString(2289) },
                    { StringTable.DecodeString(2310), StringTable.DecodeString(2343) }
                }
            },
            {
                StringTable.DecodeString(2356), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(2417), StringTable.DecodeString(2446) },
                    { StringTable.DecodeString(2459), StringTable.DecodeString(2446) },
                    { StringTable.DecodeString(2496), StringTable.DecodeString(2525) },
                    { StringTable.DecodeString(2538), StringTable.DecodeString(2571) },
                    { StringTable.DecodeString(2584), StringTable.DecodeString(2609) },
                    { StringTable.DecodeString(2622), StringTable.DecodeString(2643) },
                    { StringTable.DecodeString(2656), StringTable.DecodeString(2687) },
                    { StringTable.DecodeString(2700), StringTable.DecodeString(2723) },
                    { StringTable.DecodeString(2736), StringTable.DecodeString(2757) },
                    { StringTable.DecodeString(2770), StringTable.DecodeString(2793) },
                    { StringTable.DecodeString(2806), StringTable.DecodeString(2841) },
                    { StringTable.DecodeString(2860), StringTable.DecodeString(2891) },
                    { StringTable.DecodeString(2910), StringTable.DecodeString(2937) },
                    { StringTable.DecodeString(2950), StringTable.DecodeString(2975) },
                    { StringTable.DecodeString(2988), StringTable.DecodeString(3015) },
                    { StringTable.DecodeString(3028), StringTable.DecodeString(3067) },
                    { StringTable.DecodeString(3086), StringTable.DecodeString(3121) },
                    { StringTable.DecodeString(3140), StringTable.DecodeString(3163) },
                    { StringTable.DecodeString(3176), StringTable.DecodeString(3197) },
                    { StringTable.DecodeString(3210), StringTable.DecodeString(3233) },
                    { StringTable.DecodeString(3246), StringTable.DecodeString(3281) },
                    { StringTable.DecodeString(3300), StringTable.DecodeString(3331) }
                }
            },
            {
                StringTable.DecodeString(3350), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(3365), StringTable.DecodeString(3384) },
                    { StringTable.DecodeString(3397), StringTable.DecodeString(3422) }
                }
            },
            {
                StringTable.DecodeString(3435), new SortedDictionary<string, string>
                {
                    { StringTable.DecodeString(3450), StringTable.DecodeString(3485) }
                }
            }
        };

        private static WmsExportPlugin _instance;
        /// <summary>
        /// Created on first access and reused after that; nothing stops other code from also
        /// calling the constructor.
        /// </summary>
        public static WmsExportPlugin Instance { get { if (_instance == null) { _instance = new WmsExportPlugin(); } return _instance; } }

        public string PluginName
        {
            get
            {
                return StringTable.DecodeString(1);
            }
        }

        public SortedSet<string> ExportTypes
        {
            get
            {
                // A new set is built on each call, so a caller that changes the returned set does
                // not affect later calls.
                SortedSet<String> types = new SortedSet<String>();
                types.Add(ExportTypeName);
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

        /// <summary>
        /// The query text is the formatted parameter clauses, a fixed string, the label's
        /// DataCommand and a second fixed string, in that order. Only the response's ResponseData
        /// table goes into the returned DataSet.
        /// </summary>
        public async Task<DataSet> ExecuteQuery(ILabel label, IDictionary<string, string> parameters)
        {
            DataSet dataSet = new DataSet();

            ApiClient client = new ApiClient("", false);
            var response = await client.Execute(FormatParameters(parameters) + StringTable.DecodeString(11441) + label.DataCommand + StringTable.DecodeString(11448), null);
            dataSet.Tables.Add(response.ResponseData);
            
            return dataSet;
        }

        [Obsolete("Use Execute() method with context argument")]
        public string FormatParameters(IDictionary<string, string> dict)
        {
            IDictionary<string, string> flags = new SortedDictionary<string, string>();

            IDictionary<string, string> verbs = new SortedDictionary<string, string>();

            foreach (var kvp in dict)
            {
                if (kvp.Key.StartsWith("FLAG-"))
                {
                    // Flag names are upper-cased, so FLAG-a and FLAG-A both become A and the
                    // second Add throws ArgumentException. Replace removes every occurrence of
                    // "FLAG-", not only the prefix.
                    string key = kvp.Key.Replace("FLAG-", "").ToUpper();
                    flags.Add(key, kvp.Value);
                }
                else if (kvp.Key.StartsWith("VERB-"))
                {
                    // Verb names keep their case, so VERB-a and VERB-A stay separate entries.
                    var key = kvp.Key.Replace("VERB-", "");
                    verbs.Add(key, kvp.Value);
                }
            }

            var sb = new StringBuilder();
            foreach (var pair in flags)
            {
                // Each flag becomes a " -w KEY="value" " clause in sorted key order. Backslashes
                // are doubled and double quotes escaped, so a value cannot end the quoted clause.
                sb.Append($" -w {pair.Key}=\"{pair.Value.Replace("\\", "\\\\").Replace("\"", "\\\"") }\" ");
            }

            if (verbs.Count > 0)
            {
                // Verbs are joined with commas inside square brackets, and each value is quoted
                // as a flag's is. For example VERB-a=x\y gives " [ a="x\\y" ] ".
                var verbstring = String.Join(",", verbs.Select(pair => pair.Key + "=\"" + pair.Value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"").ToArray());
                sb.Append($" [ {verbstring} ] ");
            }

            return sb.ToString();
        }

        public SortedSet<string> GetLabelParameters(ILabel label)
        {
            var myParameters = new SortedSet<String>();
            if (label.DataCommand != null)
            {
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

        /// <summary>
        /// Returns false only when the user cancels the save dialog; a wrong export type or empty
        /// ZPL output throws instead.
        /// </summary>
        public bool ProcessExport(string exportType, ILabel label, IExportHelper export)
        {
            if (!ExportTypeName.Equals(exportType))
            {
                throw new ArgumentException("Export type is incorrect! Expecting \"WMS (.POF)\"");
            }

            string filename = string.Empty;

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "SGML files (*.pof)|*.pof";
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                filename = saveFileDialog.FileName;
            }

            // The field list passed to LabelToZpl holds a single empty string.
            var fields = new List<String> { "" };
            string content = export.LabelToZpl(label, fields);
            if (String.IsNullOrEmpty(content))
            {
                throw new Exception("There was a problem generating the ZPL File");
            }
            // WriteAllText replaces any existing file at the chosen path.
            File.WriteAllText(filename, content);
            return true;
        }

        public DialogResult ShowConnectionDialog()
        {
            // The form is disposed when the using block ends, and its dialog result is passed back
            // to the caller unchanged.
            using (CredentialsForm connDialog = new CredentialsForm())
            {
                return connDialog.ShowDialog();
            }
        }

        public SortedDictionary<string, SortedDictionary<string, string>> GetCommonFields()
        {
            // Returns the shared static table itself, so a caller that changes it changes it for
            // every later caller.
            return CommonFields;
        }
        
        public ADataEditor GetDataEditor(ILabel label)
        {
            // Each call builds a new editor bound to the given label.
            return new AddressDataEditor(label);
        }
    }
}
