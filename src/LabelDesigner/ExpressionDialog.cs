/*
 * Shows the text of a dynamic field's expression in an editor inside a 480 by 260 dialog and
 * exposes that text through Expression.
 */
using System.Drawing;

namespace LabelDesigner
{
    /// <summary>
    /// Edits the expression of a dynamic field.
    /// </summary>
    internal class ExpressionDialog : DialogBase
    {
        private readonly ThemedEditor editor;

        public ExpressionDialog() : this(new ThemedEditor())
        {
        }

        /// <summary>
        /// The private constructor receives the editor so the same instance can go to the base as
        /// content and also be kept in a field.
        /// </summary>
        private ExpressionDialog(ThemedEditor editor) : base("Expression", editor, new Size(480, 260))
        {
            this.editor = editor;
            editor.Name = "expressionEditor";
            // Clearing the base's default button means Enter no longer closes the dialog, so OK
            // has to be clicked.
            AcceptButton = null;
        }

        public string Expression
        {
            get { return editor.SourceText; }
            // Null is stored as an empty string.
            set { editor.SourceText = value ?? string.Empty; }
        }
    }
}
