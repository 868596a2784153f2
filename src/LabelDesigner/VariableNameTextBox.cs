/*
 * Restricts a cue text box to variable-name input by filtering both typing and pasting, and beeps
 * when input is rejected. Keystrokes pass only for letters, digits, underscore and backspace, or
 * while Ctrl or Alt is held, and pasted text is checked as a whole against
 * Program.VariableNamePattern.
 */
namespace LabelDesigner {
    #nullable enable
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Com.Renvonex.Designer.Plugins;

    /// <summary>
    /// 変数名入力に最適化した<see cref="TextBox"/>。
    /// <para>使用前に <see cref="CueTextBox.CueText"/> を設定してください。</para>
    /// </summary>
    internal class VariableNameTextBox : CueTextBox {
        /// <summary>
        /// 貼り付け操作のメッセージ。
        /// </summary>
        /// <remarks>WM_PASTE<br/>https://learn.microsoft.com/ja-jp/windows/win32/controls/user-interface-overview </remarks>
        private const int WmPaste = 0x0302;

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "MessageBeep")]
        public static extern bool MessageBeep(int uType);

        /// <summary>
        /// 英数字以外に入力を許可する文字
        /// </summary>
        private static readonly char[] AllowedSymbols = new[] { '_', '\b' };

        /// <summary>
        /// Every message but paste goes to the base; for a paste the base is skipped, and the
        /// clipboard text replaces the selection only if the pattern matches it, otherwise nothing
        /// is inserted.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg != WmPaste) {
                base.WndProc(ref m);
                return;
            }

            var text = Clipboard.GetText();
            if (Program.VariableNamePattern.IsMatch(text)) {
                SelectedText = text;
            } else {
                _ = MessageBeep(0);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            var keyChar = e.KeyChar;
            // Ctrl and Alt combinations pass so shortcut characters are not blocked here;
            // char.IsLetterOrDigit also accepts letters beyond ASCII, so 'あ' passes.
            if (((ModifierKeys & (Keys.Control | Keys.Alt)) != Keys.None)
                || char.IsLetterOrDigit(e.KeyChar)
                || AllowedSymbols.Contains(keyChar)) {
                base.OnKeyPress(e);
            } else {
                e.Handled = true;
                _ = MessageBeep(0);
            }
        }
    }
}
