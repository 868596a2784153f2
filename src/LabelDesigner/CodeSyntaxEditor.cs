/*
 * Sets up a Scintilla editor for SQL-lexed text. The base constructor has already fixed the font
 * and copied the default style into every style, so this constructor switches to the SQL lexer,
 * colors each SQL token style and loads four keyword lists from the string table.
 */
using System.Drawing;
using ScintillaNET;

namespace LabelDesigner
{
    internal class CodeSyntaxEditor : EditorBase
    {
        public CodeSyntaxEditor()
        {
            Lexer = Lexer.Sql;

            Styles[Style.LineNumber].ForeColor = Color.FromArgb(255, 128, 128, 128);

            Styles[Style.Sql.Comment].ForeColor = Color.Green;
            Styles[Style.Sql.CommentLine].ForeColor = Color.Green;
            Styles[Style.Sql.CommentLineDoc].ForeColor = Color.Green;

            Styles[Style.Sql.Number].ForeColor = Color.Maroon;
            Styles[Style.Sql.Word].ForeColor = Color.Blue;

            Styles[Style.Sql.Word2].ForeColor = Color.Fuchsia;

            Styles[Style.Sql.User1].ForeColor = Color.Gray;

            Styles[Style.Sql.User2].ForeColor = Color.FromArgb(255, 0, 128, 192);

            Styles[Style.Sql.String].ForeColor = Color.Red;
            Styles[Style.Sql.Character].ForeColor = Color.Red;

            Styles[Style.Sql.Operator].ForeColor = Color.Black;

            // Keyword sets 0, 1, 4 and 5 feed the SQL lexer's Word, Word2, User1 and User2 styles
            // colored above.
            SetKeywords(0, StringTable.DecodeString(39995));
            SetKeywords(1, StringTable.DecodeString(42751));
            SetKeywords(4, StringTable.DecodeString(43173));
            SetKeywords(5, StringTable.DecodeString(43393));
        }
    }
}
