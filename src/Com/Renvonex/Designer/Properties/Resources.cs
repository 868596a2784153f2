namespace Com.Renvonex.Designer.Properties
{
	/// <summary>
	/// The designer's own resources.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Default picture of a new image component, a blank 64 by 64 placeholder, as a base64 PNG.
		/// </summary>
		internal const string RenvoNex = "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAAAAACPAi4CAAABAElEQVR42rXXWQ7DIAxF0Sydpb6lNHMYDDZcNZ8V70hpANtbgs+WksBzAALCHt6BdeHIHsCqcEZPYE24khewItzBG5gXntwDzApv7AXmhC/1ATNCFsqAuJBnciAqFJECiAllogQiQhWoAF+o19eAJzTLG2AstKtbYCQYiw2gL1hrLaAnmEtNQBM/2oDCL9YDFP04XUDBDdYHFDskA0Chgz4CFLmshoACF+4YkF80HEBu4fMAecX77wB9Bfon0s9INxLdyvQw0eNMLxR6pdFLlV7rtLDQ0kaLKy3vtMGgLQ5tsmibRxtN2urSZpu2+3TgoCMPHbro2EcHTzr64uEbPj/XtHPEQzSLxgAAAABJRU5ErkJggg==";
	}
}
