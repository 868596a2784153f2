/*
 * Provides two property grid editors that open a modal dialog, which shows an ellipsis button in
 * the grid. Each editor returns the dialog's value on OK and the unchanged original value
 * otherwise. One edits the text of an expression; the other picks a data field from a plug-in's
 * common fields.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace LabelDesigner
{
    /// <summary>
    /// Property grid editor of an expression, through ExpressionDialog.
    /// </summary>
    internal class ExpressionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (ExpressionDialog dialog = new ExpressionDialog())
            {
                // A value that is not a string becomes null here, and the setter turns that into
                // an empty text.
                dialog.Expression = value as string;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.Expression : value;
            }
        }
    }

    /// <summary>
    /// Property grid editor of a data field, through the first loaded plug-in's FieldPickerDialog.
    /// </summary>
    internal class DataFieldEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The picker always lists the fields of the plug-in at index 0, and the current value
            // is not preselected in the tree.
            using (FieldPickerDialog dialog = new FieldPickerDialog(PluginLoader.Plugins[0]))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedField : value;
            }
        }
    }
}
