using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;

namespace LabelDesigner
{
    /// <inheritdoc />
    /// <summary>
    /// This class implements some operations that are supported by most widgets.
    /// </summary>
    internal abstract class ClipboardCanvas : SelectionCanvas
    {
        /// <summary>
        /// Cut the selected controls.
        /// </summary>
        public void CutSelected()
        {
            // Copying has to come first, because deleting clears the selection.
            CopySelected();
            DeleteSelected();
        }

        /// <summary>
        /// Copy the selected Controls.
        /// </summary>
        public void CopySelected()
        {
            var controls = new List<AComponent>();

            foreach (var control in SelectedControls)
            {
                var c = (AComponent)control;

                // Clones are stored, so later edits to the originals do not alter what is on the
                // clipboard.
                controls.Add(c.Clone() as AComponent);
            }
            Clipboard.SetData(LabelConstants.PluginReferences.CLIPBOARD_NAME, controls);
        }

        /// <summary>
        /// Paste the selected controls.
        /// </summary>
        public void PasteSelected()
        {
            if (Clipboard.ContainsData(LabelConstants.PluginReferences.CLIPBOARD_NAME))
            {
                if (Clipboard.GetData(LabelConstants.PluginReferences.CLIPBOARD_NAME) is IList<AComponent> controls)
                {
                    // The selection is cleared before Changing is raised, so SelectionChanged
                    // fires first.
                    ClearSelection();
                    OnChanging(EventArgs.Empty);

                    /* If the selected controls are already present in this label,
                     * make a barely visible offset. . */
                    if (ControlsAreInCurrentLabel(controls))
                    {
                        ShiftOffset(controls);
                    }

                    foreach (var c in controls)
                    {
                        // Pasted items go straight into the container list instead of through
                        // AddControl.
                        LabelComponent.MainContainer.GetControls().Add(c);
                        SelectedControls.Add(c);
                    }
                    
                    OnChanged(EventArgs.Empty);

                    // Refresh runs after Changed, so Changed handlers see the label before it is
                    // redrawn.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Checks if Controls are currently in the label.
        /// </summary>
        private bool ControlsAreInCurrentLabel(IList<AComponent> controls)
        {
            foreach (var control in controls)
            {
                // The result depends on how the container's Contains compares the clipboard
                // objects with the existing items.
                if (!LabelComponent.MainContainer.GetControls().Contains(control))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shift Controls in a list by a slight offset.
        /// </summary>
        private void ShiftOffset(IList<AComponent> controls)
        {
            /* Shift the Controls by a small amount until they can be safely pasted. */
            while (controls.Count > 0 && LabelComponent.MainContainer.GetControls().Contains(controls[0]))
            {
                foreach (var control in controls)
                {
                    control.Left = control.Left + 10;
                    control.Top = control.Top + 10;
                }
            }
        }
    }
}
