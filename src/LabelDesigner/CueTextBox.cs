/*
 * Keeps a placeholder string for a text box and pushes it to the native control through
 * SendMessage whenever the string is set or the window handle is created. Setting CueText before
 * the handle exists only stores it, and OnHandleCreated applies it later, so the order of setting
 * and showing does not matter.
 */
namespace LabelDesigner {
    #nullable enable
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// プレースホルダのサポートを追加した <see cref="TextBox"/>。
    /// <para>
    /// cf. https://stackoverflow.com/a/12663004
    /// </para>
    /// </summary>
    internal class CueTextBox : TextBox {
        private string? cueText;

        // cf. https://stackoverflow.com/a/69913186
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        /// <summary>
        /// プレースホルダに設定する文字列。
        /// </summary>
        [Localizable(true)]
        public string? CueText {
            get => cueText;
            set {
                cueText = value;
                UpdateCueBanner();
            }
        }

        /// <summary>
        /// Sends nothing without a handle or with a null CueText, so setting null leaves the native
        /// control as it was.
        /// </summary>
        private void UpdateCueBanner() {
            if (IsHandleCreated && CueText is not null) {
                _ = SendMessage(Handle, 0x1501, (IntPtr)1, CueText);
            }
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            UpdateCueBanner();
        }
    }
}
