/*
 * Forwards a hint string to the native text box window: setting CueBanner stores it and sends it
 * at once if a handle exists, and OnHandleCreated sends it again, so a value set before the handle
 * exists still arrives.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App
{
    class CueBannerTextBox : TextBox
    {

        #region PInvoke

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, string lp);

        #endregion

        #region Fields

        private string _hint;

        #endregion

        #region Public Properties
        [Localizable(true)]
        public string CueBanner
        {
            get { return _hint; }
            set { _hint = value; UpdateHint(); }
        }

        #endregion

        #region Private Methods

        private void UpdateHint()
        {
            if (this.IsHandleCreated)
            {
                // A null hint sends nothing, so any hint already sent stays in place.
                if (_hint != null)
                    SendMessage(this.Handle, 0x1501, (IntPtr)1, _hint);
            }
        }

        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Handles can be recreated, so the stored hint is resent each time.
            UpdateHint();
        }

    }
}
