/*
 * A user control pairs a read-only text box with a Browse button, and clicking either one opens an
 * OpenFileDialog that starts at the current text. On OK the chosen path goes into the text box and
 * PathChanged is raised. The FilePath setter also writes the text box directly, but raises
 * PathChanged only for non-blank values. FileFilter reads and writes the dialog's own Filter,
 * which InitializeComponent fills from resources, so the constructor's call to it must come before
 * either property is used.
 */
using System;
using System.Windows.Forms;

namespace LabelDesigner
{
    internal class FilePathPicker : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox m_FileTextbox;
        private System.Windows.Forms.Button m_btnSelectFile;
        private OpenFileDialog m_dlgSelectSourceDocument;

        public FilePathPicker()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Provides an event to get changes in the FilePath property.
        /// </summary>
        public event EventHandler PathChanged;

        /// <summary>
        /// The DefaultValue attribute only tells the designer which value counts as default; it
        /// assigns nothing, and the actual filter comes from resources in InitializeComponent.
        /// </summary>
        [System.ComponentModel.DefaultValue("All supported types (*.pof;*.out;*.zpl;*.prn;*.pdf;*.png;*.gif;*.jpg;*.jpeg;*.bmp)|*.pof;*.out;*.zpl;*.prn;*.pdf;*.png;*.gif;*.jpg;*.jpeg;*.bmp|ZPL files (*.pof;*.out;*.zpl;*.prn)|*.pof;*.out;*.zpl;*.prn|Documents (*.pdf)|*.pdf|Images (*.png;*.gif;*.jpg;*.jpeg;*.bmp)|*.png;*.gif;*.jpg;*.jpeg;*.bmp|All files (*.*)|*.*")]
        public string FileFilter
        {
            get { return m_dlgSelectSourceDocument.Filter; }
            set { m_dlgSelectSourceDocument.Filter = value; }
        }

        private void btnSelectSourceDocument_Click(object sender, EventArgs e)
        {
            // Seeding FileName with the current text makes the dialog open on the previous choice;
            // on Cancel neither the text nor any listener is touched.
            m_dlgSelectSourceDocument.FileName = m_FileTextbox.Text;
            if (m_dlgSelectSourceDocument.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_FileTextbox.Text = m_dlgSelectSourceDocument.FileName;
                OnPathChanged();
            }
        }

        public string FilePath
        {
            get
            {
                return m_FileTextbox.Text;
            }

            set
            {
                m_FileTextbox.Text = value;
                // Null or whitespace clears the box without notifying listeners, while setting the
                // same non-blank path again still raises the event.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this.OnPathChanged();
                }
            }

        }

        protected virtual void OnPathChanged()
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a call through null.
            var changedEvent = PathChanged;
            if (changedEvent != null)
            {
                changedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePathPicker));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_FileTextbox = new System.Windows.Forms.TextBox();
            this.m_btnSelectFile = new System.Windows.Forms.Button();
            this.m_dlgSelectSourceDocument = new System.Windows.Forms.OpenFileDialog();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.m_FileTextbox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_btnSelectFile, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(391, 54);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_FileTextbox
            // 
            this.m_FileTextbox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.m_FileTextbox.Location = new System.Drawing.Point(3, 17);
            this.m_FileTextbox.Name = "m_FileTextbox";
            this.m_FileTextbox.ReadOnly = true;
            this.m_FileTextbox.Size = new System.Drawing.Size(304, 20);
            this.m_FileTextbox.TabIndex = 0;
            this.m_FileTextbox.Click += new System.EventHandler(this.btnSelectSourceDocument_Click);
            // 
            // m_btnSelectFile
            // 
            this.m_btnSelectFile.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left);
            this.m_btnSelectFile.Location = new System.Drawing.Point(313, 15);
            this.m_btnSelectFile.Name = "m_btnSelectFile";
            this.m_btnSelectFile.Size = new System.Drawing.Size(75, 23);
            this.m_btnSelectFile.TabIndex = 1;
            this.m_btnSelectFile.Text = "Browse";
            this.m_btnSelectFile.UseVisualStyleBackColor = true;
            this.m_btnSelectFile.Click += new System.EventHandler(this.btnSelectSourceDocument_Click);
            // 
            // m_dlgSelectSourceDocument
            // 
            this.m_dlgSelectSourceDocument.Filter = resources.GetString("m_dlgSelectSourceDocument.Filter");
            // 
            // FilePathPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PTemplateFileSelection";
            this.Size = new System.Drawing.Size(391, 54);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
