/*
 * A TreeNodeCommand pairing a tree node with an array of file names; both are set only in the
 * constructor, and the array is stored as passed, not copied.
 */
using System.Windows.Forms;

namespace LabelDesigner {
    class FileImport : TreeNodeCommand {
        private TreeNode sourceFolder;
        private string[] fileNames;

        public FileImport(System.Windows.Forms.TreeNode sourceFolder, string[] fileNames) {
            SourceFolder = sourceFolder;
            FileNames = fileNames;
        }

        public System.Windows.Forms.TreeNode SourceFolder { get => sourceFolder; private set => sourceFolder = value; }
        public string[] FileNames { get => fileNames; private set => fileNames = value; }
    }
}
