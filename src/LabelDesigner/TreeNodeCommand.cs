namespace LabelDesigner {
    /// <summary>
    /// Base of the commands carried by the nodes of a file tree.
    /// </summary>
    abstract class TreeNodeCommand {
    }
}
