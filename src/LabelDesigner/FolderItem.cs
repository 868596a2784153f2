/*
 * A TreeNodeCommand holding one tree node, which is assigned in the constructor and read-only
 * afterwards.
 */
using System.Windows.Forms;

namespace LabelDesigner {
    class FolderItem : TreeNodeCommand {
        private TreeNode folder;

        public FolderItem(System.Windows.Forms.TreeNode folder) {
            Folder = folder;
        }

        public System.Windows.Forms.TreeNode Folder { get => folder; private set => folder = value; }
    }
}
