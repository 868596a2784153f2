namespace LabelDesigner {
    partial class AboutPanel {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel linksLayoutPanel;
        private UrlLinkLabel bottomLinkLabel;
        private UrlLinkLabel thirdLinkLabel;
        private UrlLinkLabel secondLinkLabel;
        private UrlLinkLabel topLinkLabel;
        private System.Windows.Forms.PictureBox logoPictureBox;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutPanel));
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.linksLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomLinkLabel = new UrlLinkLabel();
            this.thirdLinkLabel = new UrlLinkLabel();
            this.secondLinkLabel = new UrlLinkLabel();
            this.topLinkLabel = new UrlLinkLabel();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.mainLayoutPanel.SuspendLayout();
            this.linksLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayoutPanel
            // 
            this.mainLayoutPanel.ColumnCount = 1;
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainLayoutPanel.Controls.Add(this.linksLayoutPanel, 0, 1);
            this.mainLayoutPanel.Controls.Add(this.logoPictureBox, 0, 0);
            this.mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainLayoutPanel.Name = StringTable.DecodeString(5934);
            this.mainLayoutPanel.RowCount = 2;
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mainLayoutPanel.Size = new System.Drawing.Size(608, 450);
            this.mainLayoutPanel.TabIndex = 0;
            // 
            // linksLayoutPanel
            // 
            this.linksLayoutPanel.ColumnCount = 1;
            this.linksLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.linksLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.linksLayoutPanel.Controls.Add(this.bottomLinkLabel, 0, 3);
            this.linksLayoutPanel.Controls.Add(this.thirdLinkLabel, 0, 2);
            this.linksLayoutPanel.Controls.Add(this.secondLinkLabel, 0, 1);
            this.linksLayoutPanel.Controls.Add(this.topLinkLabel, 0, 0);
            this.linksLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linksLayoutPanel.Location = new System.Drawing.Point(3, 228);
            this.linksLayoutPanel.Name = StringTable.DecodeString(6106);
            this.linksLayoutPanel.RowCount = 4;
            this.linksLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.linksLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.linksLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.linksLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.linksLayoutPanel.Size = new System.Drawing.Size(602, 219);
            this.linksLayoutPanel.TabIndex = 1;
            // 
            // bottomLinkLabel
            // 
            this.bottomLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.bottomLinkLabel.AutoSize = true;
            this.bottomLinkLabel.Font = new System.Drawing.Font(StringTable.DecodeString(6133), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bottomLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 6);
            this.bottomLinkLabel.Location = new System.Drawing.Point(196, 177);
            this.bottomLinkLabel.Name = StringTable.DecodeString(6174);
            this.bottomLinkLabel.Size = new System.Drawing.Size(209, 27);
            this.bottomLinkLabel.TabIndex = 3;
            this.bottomLinkLabel.TabStop = true;
            this.bottomLinkLabel.Text = StringTable.DecodeString(6193);
            this.bottomLinkLabel.UseCompatibleTextRendering = true;
            this.bottomLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.BottomLinkLabel_LinkClicked);
            // 
            // thirdLinkLabel
            // 
            this.thirdLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.thirdLinkLabel.AutoSize = true;
            this.thirdLinkLabel.Font = new System.Drawing.Font(StringTable.DecodeString(6133), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.thirdLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 4);
            this.thirdLinkLabel.Location = new System.Drawing.Point(192, 121);
            this.thirdLinkLabel.Name = StringTable.DecodeString(6238);
            this.thirdLinkLabel.Size = new System.Drawing.Size(217, 27);
            this.thirdLinkLabel.TabIndex = 2;
            this.thirdLinkLabel.TabStop = true;
            this.thirdLinkLabel.Text = StringTable.DecodeString(6253);
            this.thirdLinkLabel.UseCompatibleTextRendering = true;
            this.thirdLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ThirdLinkLabel_LinkClicked);
            // 
            // secondLinkLabel
            // 
            this.secondLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.secondLinkLabel.AutoSize = true;
            this.secondLinkLabel.Font = new System.Drawing.Font(StringTable.DecodeString(6133), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(27, 8);
            this.secondLinkLabel.Location = new System.Drawing.Point(134, 67);
            this.secondLinkLabel.Name = StringTable.DecodeString(6304);
            this.secondLinkLabel.Size = new System.Drawing.Size(334, 27);
            this.secondLinkLabel.TabIndex = 1;
            this.secondLinkLabel.TabStop = true;
            this.secondLinkLabel.Text = StringTable.DecodeString(6357);
            this.secondLinkLabel.UseCompatibleTextRendering = true;
            this.secondLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SecondLinkLabel_LinkClicked);
            // 
            // topLinkLabel
            // 
            this.topLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.topLinkLabel.AutoSize = true;
            this.topLinkLabel.Font = new System.Drawing.Font(StringTable.DecodeString(6133), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.topLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(13, 5);
            this.topLinkLabel.Location = new System.Drawing.Point(182, 13);
            this.topLinkLabel.Name = StringTable.DecodeString(6434);
            this.topLinkLabel.Size = new System.Drawing.Size(238, 27);
            this.topLinkLabel.TabIndex = 0;
            this.topLinkLabel.TabStop = true;
            this.topLinkLabel.Text = StringTable.DecodeString(6473);
            this.topLinkLabel.UseCompatibleTextRendering = true;
            this.topLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TopLinkLabel_LinkClicked);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.DecodeString(6528))));
            this.logoPictureBox.Location = new System.Drawing.Point(3, 3);
            this.logoPictureBox.Name = StringTable.DecodeString(6561);
            this.logoPictureBox.Size = new System.Drawing.Size(602, 219);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.logoPictureBox.TabIndex = 2;
            this.logoPictureBox.TabStop = false;
            // 
            // AboutPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayoutPanel);
            this.Name = StringTable.DecodeString(6582);
            this.Size = new System.Drawing.Size(608, 450);
            this.mainLayoutPanel.ResumeLayout(false);
            this.linksLayoutPanel.ResumeLayout(false);
            this.linksLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
