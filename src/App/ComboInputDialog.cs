/*
 * Collects a variable name, typed or picked from the combo, and a value. The two-argument
 * constructor prefills both and disables the name box, which the Shown handler reads as edit mode.
 * Closing with OK is blocked while either field is blank.
 */
using System;
using System.Windows.Forms;

namespace App {

	partial class ComboInputDialog : Form {

		public ComboInputDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// Disabling the combo is the only edit-mode marker that the Shown handler checks.
		/// </summary>
		public ComboInputDialog(string variableName, string variableValue) : this() {
			variableNameComboBox.Text = variableName;
			variableNameComboBox.Enabled = false;
			variableValueTextBox.Text = variableValue;
		}

		public string SelectedOption => variableNameComboBox.Text;
		public string EnteredValue => variableValueTextBox.Text;

		/// <summary>
		/// Names are forced to uppercase once focus leaves the combo, so "moca_x" becomes "MOCA_X".
		/// </summary>
		void VariableNameComboBox_Leave(object sender, EventArgs e) {
			variableNameComboBox.Text = variableNameComboBox.Text.ToUpper();
		}

		void MocaVariablesPromptForm_Shown(object sender, EventArgs e) {
			if(!variableNameComboBox.Enabled) {
				Text = "Edit Moca Variable";
				okButton.Text = "Save";
				variableValueTextBox.Focus();
				variableValueTextBox.SelectAll();
			}
		}

		/// <summary>
		/// Both checks run, so two blank fields show two warnings before the close is cancelled.
		/// </summary>
		void MocaVariablesPromptForm_FormClosing(object sender, FormClosingEventArgs e) {
			if(DialogResult == DialogResult.OK) {
				if(String.IsNullOrWhiteSpace(variableNameComboBox.Text)) {
					MessageBox.Show("Please enter a variable name first.", null,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}
				if(String.IsNullOrWhiteSpace(variableValueTextBox.Text)) {
					MessageBox.Show("You must have a value for the variable.", null,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}
			}
		}
	}
}
