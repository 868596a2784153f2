/*
 * Base form that reports screen views and form closes through LabelApi, skipping both when it runs
 * inside the designer. A static field shared by every instance holds the last reported form name,
 * so reactivating the same form, or another form with the same Name, sends no second screen view.
 */
namespace LabelDesigner {
    #nullable enable
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    class UsageTrackingForm : Form {
        public UsageTrackingForm() {
            IsDebugMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            Activated += new EventHandler(UsageTrackingForm_Activated);
            FormClosed += new FormClosedEventHandler(UsageTrackingForm_FormClosed);
        }

        private static string lastActivatedFormName = string.Empty;

        public bool IsDebugMode {
            get;
            private set;
        }

        private void UsageTrackingForm_Activated(object sender, EventArgs e) {
            if (IsDebugMode) return;
            if (!Name.Equals(lastActivatedFormName)) {
                LabelApi.TrackScreenView(Name);
                lastActivatedFormName = Name;
            }
        }

        /// <summary>
        /// Unlike activation, closing is reported each time, with the CloseReason name as the third
        /// value.
        /// </summary>
        private void UsageTrackingForm_FormClosed(object sender, FormClosedEventArgs e) {
            if (IsDebugMode) return;
            LabelApi.TrackEvent("フォームを閉じました。", Name, e.CloseReason.ToString());
        }
    }
}
