using System.Collections.Generic;

namespace Com.Renvonex.Designer.Plugins
{
    /// <summary>
    /// A label as the plug-ins see it: its name and the command that fetches its data.
    /// </summary>
    public interface ILabel
    {
        string LabelName { get; }

        string DataCommand { get; }
    }

    /// <summary>
    /// Anything that holds label components.
    /// </summary>
    public interface ILabelContainer
    {
        IList<ILabelComponent> GetControls();
    }
}
