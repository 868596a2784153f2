using System.Drawing;

namespace LabelDesigner
{
    /// <summary>
    /// Picks the label file a new label starts from; OK is possible once a file is chosen.
    /// </summary>
    internal class LabelPickerDialog : DialogBase
    {
        private readonly FilePathPicker picker;

        public LabelPickerDialog() : this(new FilePathPicker { Name = "labelFilePicker" })
        {
        }

        private LabelPickerDialog(FilePathPicker picker) : base("Label file", picker, new Size(420, 90))
        {
            this.picker = picker;
            picker.FileFilter = "Label files (*.xml)|*.xml|All files (*.*)|*.*";
            okButton.Enabled = false;
            picker.PathChanged += (sender, e) => okButton.Enabled = !string.IsNullOrWhiteSpace(picker.FilePath);
        }

        public string SelectedFile
        {
            get { return picker.FilePath; }
            set { picker.FilePath = value; }
        }
    }
}
