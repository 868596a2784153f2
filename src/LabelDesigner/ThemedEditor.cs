/*
 * Plain-text Scintilla editor with no lexer. UseSystemColors enables or disables the control and
 * switches the default style between window colors and grayed control colors.
 */
using System.Drawing;
using ScintillaNET;

namespace LabelDesigner
{
    internal class ThemedEditor : EditorBase
    {
        public ThemedEditor()
        {
            Lexer = Lexer.Null;
        }

        public bool UseSystemColors
        {
            // Reads back Enabled, so enabling or disabling the control elsewhere changes this
            // value without changing the colors.
            get => Enabled;
            set
            {
                Enabled = value;

                if (value)
                {
                    // The default style's colors are the base background and text.
                    Styles[Style.Default].BackColor = SystemColors.Window;
                    Styles[Style.Default].ForeColor = SystemColors.ControlText;
                }
                else
                {
                    Styles[Style.Default].BackColor = SystemColors.Control;
                    Styles[Style.Default].ForeColor = SystemColors.GrayText;
                }
            }
        }
    }
}
