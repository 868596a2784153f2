namespace LabelDesigner
{
    internal static class LabelConstants
    {
        internal static class PluginReferences
        {
            /// <summary>
            /// Clipboard format of copied label components.
            /// </summary>
            public const string CLIPBOARD_NAME = "LabelDesigner.LabelComponents";
        }
    }
}
