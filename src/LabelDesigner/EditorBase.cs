/*
 * Base Scintilla editor: its constructor sets one font and size for all styles, and its SourceText
 * setter loads text even while locked, then sizes the line-number margin to the line count's
 * digits.
 */
using System;
using System.Drawing;
using ScintillaNET;

namespace LabelDesigner
{
    internal class EditorBase : Scintilla
    {
        protected const string DefaultFontName = "Courier New";

        protected const int DefaultFontSize = 10;

        private bool isLocked;

        public EditorBase()
        {
            StyleResetDefault();

            Styles[Style.Default].Font = StringTable.DecodeString(9611);
            Styles[Style.Default].Size = DefaultFontSize;

            // StyleClearAll copies the default style into every style, so it must follow the font
            // setup and precede the line-number color, which it would otherwise reset.
            StyleClearAll();

            Styles[Style.LineNumber].ForeColor = Color.FromArgb(255, 128, 128, 128);
        }

        public bool IsLocked
        {
            get => isLocked;
            set
            {
                isLocked = value;
                ReadOnly = value;
            }
        }

        public string SourceText
        {
            get => Text;
            set
            {
                // Scintilla rejects text changes while read-only, so the flag is lifted for the
                // load and restored from isLocked.
                ReadOnly = false;
                Text = value;

                var lines = System.Text.RegularExpressions.Regex.Split(SourceText, StringTable.DecodeString(39984));
                // One DefaultFontSize per digit of the piece count: 1234 pieces give 4 digits and
                // a width of 40.
                Margins[0].Width = DefaultFontSize * lines.Length.ToString().Length;

                ReadOnly = isLocked;
            }
        }
    }
}
