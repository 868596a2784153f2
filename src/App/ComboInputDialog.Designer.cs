using System;
using System.Windows.Forms;

namespace App {

	partial class ComboInputDialog : Form {

		private System.ComponentModel.IContainer components = null;
		TableLayoutPanel layoutRoot;
		FlowLayoutPanel buttonsPanel;
		Button okButton;
		Button cancelButton;
		TableLayoutPanel variablePanel;
		Label variableNameLabel;
		ComboBox variableNameComboBox;
		Label variableValueLabel;
		TextBox variableValueTextBox;

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			layoutRoot = new TableLayoutPanel();
			buttonsPanel = new FlowLayoutPanel();
			okButton = new Button();
			cancelButton = new Button();
			variablePanel = new TableLayoutPanel();
			variableNameLabel = new Label();
			variableNameComboBox = new ComboBox();
			variableValueLabel = new Label();
			variableValueTextBox = new TextBox();
			layoutRoot.SuspendLayout();
			buttonsPanel.SuspendLayout();
			variablePanel.SuspendLayout();
			SuspendLayout();
			// 
			// layoutRoot
			// 
			layoutRoot.ColumnCount = 1;
			layoutRoot.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layoutRoot.Controls.Add(buttonsPanel, 0, 1);
			layoutRoot.Controls.Add(variablePanel, 0, 0);
			layoutRoot.Dock = DockStyle.Fill;
			layoutRoot.Location = new System.Drawing.Point(0, 0);
			layoutRoot.Name = "layoutRoot";
			layoutRoot.RowCount = 2;
			layoutRoot.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			layoutRoot.RowStyles.Add(new RowStyle());
			layoutRoot.Size = new System.Drawing.Size(276, 122);
			layoutRoot.TabIndex = 0;
			// 
			// buttonsPanel
			// 
			buttonsPanel.AutoSize = true;
			buttonsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonsPanel.Controls.Add(cancelButton);
			buttonsPanel.Controls.Add(okButton);
			buttonsPanel.Dock = DockStyle.Fill;
			buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonsPanel.Location = new System.Drawing.Point(3, 90);
			buttonsPanel.Name = "buttonsPanel";
			buttonsPanel.Size = new System.Drawing.Size(270, 29);
			buttonsPanel.TabIndex = 0;
			// 
			// okButton
			// 
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new System.Drawing.Point(111, 3);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 2;
			okButton.Text = "Add!";
			okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(192, 3);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.TabIndex = 3;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// variablePanel
			// 
			variablePanel.ColumnCount = 2;
			variablePanel.ColumnStyles.Add(new ColumnStyle());
			variablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			variablePanel.Controls.Add(variableNameLabel, 0, 0);
			variablePanel.Controls.Add(variableNameComboBox, 1, 0);
			variablePanel.Controls.Add(variableValueLabel, 0, 1);
			variablePanel.Controls.Add(variableValueTextBox, 1, 1);
			variablePanel.Dock = DockStyle.Fill;
			variablePanel.Location = new System.Drawing.Point(3, 3);
			variablePanel.Name = "variablePanel";
			variablePanel.RowCount = 2;
			variablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			variablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			variablePanel.Size = new System.Drawing.Size(270, 81);
			variablePanel.TabIndex = 1;
			// 
			// nameLabel
			// 
			variableNameLabel.Anchor = AnchorStyles.Right;
			variableNameLabel.AutoSize = true;
			variableNameLabel.Location = new System.Drawing.Point(3, 13);
			variableNameLabel.Name = "nameLabel";
			variableNameLabel.Size = new System.Drawing.Size(38, 13);
			variableNameLabel.TabIndex = 0;
			variableNameLabel.Text = "Name:";
			// 
			// nameComboBox
			// 
			variableNameComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
			variableNameComboBox.FormattingEnabled = true;
			variableNameComboBox.Items.AddRange(new Object[] {
			"BARCODE_XML",
			"BARCODE_TYPE",
			"MOCA_DEVICE_NBR"});
			variableNameComboBox.Location = new System.Drawing.Point(47, 9);
			variableNameComboBox.Name = "nameComboBox";
			variableNameComboBox.Size = new System.Drawing.Size(220, 21);
			variableNameComboBox.TabIndex = 0;
			variableNameComboBox.Text = "MOCA_DEVICE_NBR";
			variableNameComboBox.Leave += VariableNameComboBox_Leave;
			// 
			// valueLabel
			// 
			variableValueLabel.Anchor = AnchorStyles.Right;
			variableValueLabel.AutoSize = true;
			variableValueLabel.Location = new System.Drawing.Point(4, 54);
			variableValueLabel.Name = "valueLabel";
			variableValueLabel.Size = new System.Drawing.Size(37, 13);
			variableValueLabel.TabIndex = 2;
			variableValueLabel.Text = "Value:";
			// 
			// valueTxtBox
			// 
			variableValueTextBox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
			variableValueTextBox.Location = new System.Drawing.Point(47, 50);
			variableValueTextBox.Name = "valueTxtBox";
			variableValueTextBox.Size = new System.Drawing.Size(220, 20);
			variableValueTextBox.TabIndex = 1;
			// 
			// MocaVariablesPromptForm
			// 
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(276, 122);
			Controls.Add(layoutRoot);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Name = "MocaVariablesPromptForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Add MOCA(Variable)";
			FormClosing += MocaVariablesPromptForm_FormClosing;
			Shown += MocaVariablesPromptForm_Shown;
			layoutRoot.ResumeLayout(false);
			layoutRoot.PerformLayout();
			buttonsPanel.ResumeLayout(false);
			variablePanel.ResumeLayout(false);
			variablePanel.PerformLayout();
			ResumeLayout(false);
		}
	}
}
