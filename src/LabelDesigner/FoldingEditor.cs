/*
 * Sets up a Scintilla editor for XML-lexed text with code folding. Lexer properties from the
 * string table turn folding on, margin 2 shows clickable fold markers, and each XML token style
 * gets its own colors. Every fold marker first gets a common color pair, and then symbols and a
 * few back colors are set per marker.
 */
using System.Drawing;
using ScintillaNET;

namespace LabelDesigner
{
    internal class FoldingEditor : EditorBase
    {
        public FoldingEditor()
        {
            Lexer = Lexer.Xml;

            // Enable code folding
            SetProperty(StringTable.DecodeString(43440), StringTable.DecodeString(3002));
            SetProperty(StringTable.DecodeString(43449), StringTable.DecodeString(3002));
            SetProperty(StringTable.DecodeString(43474), StringTable.DecodeString(3002));

            // Through MaskFolders, margin 2 shows only the fold markers; being Sensitive, it
            // reports clicks on them, which AutomaticFold.Click turns into folding.
            Margins[2].Type = MarginType.Symbol;
            Margins[2].Mask = Marker.MaskFolders;
            Margins[2].Sensitive = true;
            Margins[2].Width = 20;

            // Configure folding markers with respective symbols
            for (var marker = Marker.FolderEnd; marker <= Marker.FolderOpen; marker++)
            {
                Markers[marker].SetForeColor(SystemColors.ControlLightLight);
                Markers[marker].SetBackColor(SystemColors.ControlDark);
            }

            Markers[Marker.Folder].Symbol = MarkerSymbol.BoxPlus;
            Markers[Marker.Folder].SetBackColor(SystemColors.ControlText);
            Markers[Marker.FolderOpen].Symbol = MarkerSymbol.BoxMinus;

            Markers[Marker.FolderEnd].Symbol = MarkerSymbol.BoxPlusConnected;
            Markers[Marker.FolderEnd].SetBackColor(SystemColors.ControlText);

            Markers[Marker.FolderMidTail].Symbol = MarkerSymbol.TCorner;
            Markers[Marker.FolderOpenMid].Symbol = MarkerSymbol.BoxMinusConnected;

            Markers[Marker.FolderSub].Symbol = MarkerSymbol.VLine;
            Markers[Marker.FolderTail].Symbol = MarkerSymbol.LCorner;

            // Lets Scintilla itself show hidden lines, toggle folds on margin clicks and update
            // folds when the text changes.
            AutomaticFold = AutomaticFold.Show | AutomaticFold.Click | AutomaticFold.Change;

            Styles[Style.Xml.Attribute].ForeColor = Color.Red;
            Styles[Style.Xml.Entity].ForeColor = Color.Red;
            Styles[Style.Xml.CData].ForeColor = Color.FromArgb(255, 128, 0);
            Styles[Style.Xml.Comment].ForeColor = Color.Green;
            Styles[Style.Xml.Tag].ForeColor = Color.Blue;
            Styles[Style.Xml.TagEnd].ForeColor = Color.Blue;
            Styles[Style.Xml.DoubleString].ForeColor = Color.FromArgb(128, 0, 255);
            Styles[Style.Xml.DoubleString].Bold = true;
            Styles[Style.Xml.SingleString].ForeColor = Color.FromArgb(128, 0, 255);
            Styles[Style.Xml.SingleString].Bold = true;

            Styles[Style.Xml.XmlStart].ForeColor = Color.Red;
            Styles[Style.Xml.XmlStart].BackColor = Color.Yellow;
            Styles[Style.Xml.XmlEnd].ForeColor = Color.Red;
            Styles[Style.Xml.XmlEnd].BackColor = Color.Yellow;
        }
    }
}
