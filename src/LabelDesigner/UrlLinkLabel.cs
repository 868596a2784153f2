/*
 * A link label that, when clicked, records an event naming its container and itself, then launches
 * its stored URL if one is set.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
namespace LabelDesigner {
	class UrlLinkLabel : LinkLabel {
		public UrlLinkLabel() {
			// Matches the DefaultValue attribute below, so the designer treats this color as
			// unchanged.
			NormalLinkColor = Color.FromArgb(249, 53, 73);
			PressedLinkColor = SystemColors.ControlDarkDark;
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "249, 53, 73")]
		public Color NormalLinkColor {
			get {
				return LinkColor;
			}
			set {
				this.LinkColor = value;
			}
		}

		[System.ComponentModel.DefaultValue(typeof(Color), "ControlDarkDark")]
		public Color PressedLinkColor {
			get {
				return ActiveLinkColor;
			}
			set {
				this.ActiveLinkColor = value;
			}
		}
		string url;
		[System.ComponentModel.Description("The URL to launch when the link is clicked.")]
		[System.ComponentModel.Category("Behavior")]
		public string URL {
			get {
				return url;
			}
			set {
				url = value;
			}
		}
		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e) {
			base.OnLinkClicked(e);
			Control container = GlobalGraphicsHost.FindContainer(this);
			// With no container, concatenating null yields an empty prefix, so only the decoded
			// text and control name remain.
			LabelApi.TrackEvent(StringTable.DecodeString(36088), ((container == null ? null : (container.Name)) + StringTable.DecodeString(36097)) + this.Name, null, default(int?));
			// Without a URL, the click is only recorded.
			if (!string.IsNullOrEmpty(URL)) {
				OpenUrl(URL);
			}
		}
		internal static void OpenUrl(string url) {
			Process.Start(url);
		}
	}
}
