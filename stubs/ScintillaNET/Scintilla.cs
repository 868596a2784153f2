// Stand-in for the ScintillaNET editor control: the native Scintilla editor is not served for
// Linux. This control is a plain multi-line TextBox; styles, margins, markers, keywords, lexer and
// properties are kept as values, and only the default style's font reaches the text box.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    /// <summary>
    /// Only stored: no text is coloured here, unlike ScintillaNET, where the chosen lexer styles
    /// the text.
    /// </summary>
    public enum Lexer
    {
        Null,
        Sql,
        Xml
    }

    public enum MarginType
    {
        Symbol,
        Number
    }

    public enum MarkerSymbol
    {
        BoxPlus,
        BoxMinus,
        BoxPlusConnected,
        BoxMinusConnected,
        TCorner,
        LCorner,
        VLine
    }

    [System.Flags]
    public enum AutomaticFold
    {
        None = 0,
        Show = 1,
        Click = 2,
        Change = 4
    }

    public class Style
    {
        public const int Default = 32;
        public const int LineNumber = 33;

        public static class Sql
        {
            public const int Comment = 1;
            public const int CommentLine = 2;
            public const int CommentLineDoc = 3;
            public const int Number = 4;
            public const int Word = 5;
            public const int String = 6;
            public const int Character = 7;
            public const int Operator = 10;
            public const int Word2 = 16;
            public const int User1 = 19;
            public const int User2 = 20;
        }

        public static class Xml
        {
            public const int Tag = 1;
            public const int Attribute = 3;
            public const int DoubleString = 6;
            public const int SingleString = 7;
            public const int Comment = 9;
            public const int Entity = 10;
            public const int TagEnd = 11;
            public const int XmlStart = 12;
            public const int XmlEnd = 13;
            public const int CData = 17;
        }

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public string Font { get; set; }
        public int Size { get; set; }
        public bool Bold { get; set; }

        internal void CopyFrom(Style other)
        {
            ForeColor = other.ForeColor;
            BackColor = other.BackColor;
            Font = other.Font;
            Size = other.Size;
            Bold = other.Bold;
        }
    }

    public class Margin
    {
        public int Width { get; set; }
        public MarginType Type { get; set; }
        public uint Mask { get; set; }
        public bool Sensitive { get; set; }
    }

    public class Marker
    {
        public const int FolderEnd = 25;
        public const int FolderOpenMid = 26;
        public const int FolderMidTail = 27;
        public const int FolderTail = 28;
        public const int FolderSub = 29;
        public const int Folder = 30;
        public const int FolderOpen = 31;
        public const uint MaskFolders = 0xFE000000;

        public MarkerSymbol Symbol { get; set; }
        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }

        public void SetForeColor(Color color) => ForeColor = color;
        public void SetBackColor(Color color) => BackColor = color;
    }

    /// <summary>Items made on first use, by index.</summary>
    public class IndexedCollection<T> where T : new()
    {
        private readonly Dictionary<int, T> items = new Dictionary<int, T>();

        public T this[int index]
        {
            get
            {
                if (!items.TryGetValue(index, out T item))
                {
                    items[index] = item = new T();
                }
                return item;
            }
        }

        internal IEnumerable<KeyValuePair<int, T>> All => items;
    }

    /// <summary>
    /// Derives from TextBox, so text, font and scrolling come from the plain text box, while
    /// ScintillaNET's Scintilla derives from Control and hosts the native editor.
    /// </summary>
    public class Scintilla : TextBox
    {
        private readonly Dictionary<int, string> keywords = new Dictionary<int, string>();
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public Scintilla()
        {
            Multiline = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            AcceptsTab = true;
        }

        public IndexedCollection<Style> Styles { get; } = new IndexedCollection<Style>();
        public IndexedCollection<Margin> Margins { get; } = new IndexedCollection<Margin>();
        public IndexedCollection<Marker> Markers { get; } = new IndexedCollection<Marker>();
        public Lexer Lexer { get; set; }
        public AutomaticFold AutomaticFold { get; set; }

        public void StyleResetDefault()
        {
            Styles[Style.Default].CopyFrom(new Style { ForeColor = SystemColors.WindowText, BackColor = SystemColors.Window, Font = Font.Name, Size = (int)Font.Size });
        }

        /// <summary>Copies the default style to every other style and to the text box.</summary>
        public void StyleClearAll()
        {
            Style defaultStyle = Styles[Style.Default];
            // Only styles already fetched through the indexer get the copy, whereas ScintillaNET's
            // StyleClearAll resets every style.
            foreach (KeyValuePair<int, Style> style in Styles.All)
            {
                if (style.Key != Style.Default) style.Value.CopyFrom(defaultStyle);
            }
            if (!string.IsNullOrEmpty(defaultStyle.Font) && defaultStyle.Size > 0)
            {
                Font = new Font(defaultStyle.Font, defaultStyle.Size);
            }
        }

        /// <summary>
        /// Keywords and properties are only stored and never read, whereas ScintillaNET hands them
        /// to the lexer.
        /// </summary>
        public void SetKeywords(int set, string words) => keywords[set] = words;

        public void SetProperty(string name, string value) => properties[name] = value;
    }
}
