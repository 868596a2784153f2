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

        /// <summary>
        /// Setting this also enables or disables the editor, and the getter reads Enabled back.
        /// </summary>
        public bool UseSystemColors
        {
            get => Enabled;
            set
            {
                Enabled = value;

                if (value)
                {
                    // Style 32 is Scintilla's default style, so these colors set the base
                    // background and text.
                    Styles[32].BackColor = SystemColors.Window;
                    Styles[32].ForeColor = SystemColors.ControlText;
                }
                else
                {
                    Styles[32].BackColor = SystemColors.Control;
                    Styles[32].ForeColor = SystemColors.GrayText;
                }
            }
        }
    }
}
