using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Com.Renvonex.Designer.Plugins
{
    /// <summary>
    /// A plug-in's editor for the data a label is printed with.
    /// </summary>
    public abstract class ADataEditor : UserControl
    {
        protected ADataEditor() : this(null)
        {
        }

        protected ADataEditor(ILabel label)
        {
            Label = label;
        }

        /// <summary>
        /// Raised when the editor asks its host to load the data again.
        /// </summary>
        public event EventHandler DataRefresh;

        public virtual ILabel Label { get; set; }

        protected virtual void OnDataRefresh(EventArgs e)
        {
            DataRefresh?.Invoke(this, e);
        }

        /// <summary>
        /// Loads the data; false when the user cancelled.
        /// </summary>
        public abstract Task<bool> RefreshDataAsync(CancellationToken cancellationToken);

        public abstract void ReloadParameters();

        /// <summary>
        /// The loaded data as JSON, or null before any data is loaded.
        /// </summary>
        public abstract string GetDataAsJson();

        /// <summary>
        /// A table as a JSON array with one object a row.
        /// </summary>
        protected static string DataTableToJson(DataTable table)
        {
            return JsonConvert.SerializeObject(table, Formatting.None);
        }
    }
}
