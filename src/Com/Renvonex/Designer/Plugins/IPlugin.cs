using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Com.Renvonex.Designer.Plugins
{
    /// <summary>
    /// A plug-in the designer loads: its data source, its exports and its data editor.
    /// </summary>
    public interface IPlugin
    {
        string PluginName { get; }

        SortedSet<string> ExportTypes { get; }

        SortedSet<string> LanguageTypes { get; }

        Task<DataSet> ExecuteQuery(ILabel label, IDictionary<string, string> parameters);

        SortedSet<string> GetLabelParameters(ILabel label);

        bool ProcessExport(string exportType, ILabel label, IExportHelper export);

        DialogResult ShowConnectionDialog();

        SortedDictionary<string, SortedDictionary<string, string>> GetCommonFields();

        ADataEditor GetDataEditor(ILabel label);
    }

    /// <summary>
    /// Conversions the designer hands to a plug-in's export.
    /// </summary>
    public interface IExportHelper
    {
        string LabelToZpl(ILabel label, List<string> fields);
    }
}
