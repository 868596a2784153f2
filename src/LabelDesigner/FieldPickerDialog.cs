using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    /// <summary>
    /// Lists a plug-in's common fields by group; OK is possible once a field is chosen.
    /// </summary>
    internal class FieldPickerDialog : DialogBase
    {
        private readonly TreeView fieldTree;
        private string selectedField;

        public FieldPickerDialog(IPlugin plugin) : this(plugin, new TreeView { Name = "fieldTree", HideSelection = false })
        {
        }

        private FieldPickerDialog(IPlugin plugin, TreeView fieldTree) : base("Select a data field", fieldTree, new Size(360, 420))
        {
            this.fieldTree = fieldTree;
            foreach (KeyValuePair<string, SortedDictionary<string, string>> group in plugin.GetCommonFields())
            {
                TreeNode groupNode = fieldTree.Nodes.Add(group.Key);
                foreach (KeyValuePair<string, string> field in group.Value)
                {
                    groupNode.Nodes.Add(new TreeNode(field.Key) { Tag = field.Key, ToolTipText = field.Value });
                }
            }
            fieldTree.ExpandAll();
            okButton.Enabled = false;
            fieldTree.AfterSelect += (sender, e) =>
            {
                selectedField = e.Node.Tag as string;
                okButton.Enabled = selectedField != null;
            };
            fieldTree.NodeMouseDoubleClick += (sender, e) =>
            {
                if (SelectedField != null)
                {
                    DialogResult = DialogResult.OK;
                }
            };
        }

        /// <summary>
        /// The name of the chosen field, or null while a group or nothing is selected; kept from
        /// the selection, as the tree may drop it when the dialog closes.
        /// </summary>
        public string SelectedField
        {
            get { return selectedField; }
        }
    }
}
