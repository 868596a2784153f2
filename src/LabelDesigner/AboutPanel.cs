/*
 * Turns clicks on the four link labels built in InitializeComponent into four public events, so
 * the hosting code decides what each link does. Each label's LinkClicked handler calls the
 * matching protected virtual On method, which raises its event with EventArgs.Empty, so the
 * clicked link's details are not passed on.
 */
namespace LabelDesigner {
    #nullable enable
    using System;
    using System.Windows.Forms;

    partial class AboutPanel : UserControl {
        public AboutPanel() {
            InitializeComponent();
        }

        public event EventHandler TopLinkClicked;
        public event EventHandler SecondLinkClicked;
        public event EventHandler ThirdLinkClicked;
        public event EventHandler BottomLinkClicked;

        /// <summary>
        /// A derived class can override these to act before or instead of raising the event; with
        /// no subscriber the null-conditional call does nothing.
        /// </summary>
        protected virtual void OnTopLinkClicked(EventArgs e) => TopLinkClicked?.Invoke(this, e);
        protected virtual void OnSecondLinkClicked(EventArgs e) => SecondLinkClicked?.Invoke(this, e);
        protected virtual void OnThirdLinkClicked(EventArgs e) => ThirdLinkClicked?.Invoke(this, e);
        protected virtual void OnBottomLinkClicked(EventArgs e) => BottomLinkClicked?.Invoke(this, e);

        private void TopLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OnTopLinkClicked(EventArgs.Empty);
        }

        private void SecondLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OnSecondLinkClicked(EventArgs.Empty);
        }

        private void ThirdLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OnThirdLinkClicked(EventArgs.Empty);
        }

        private void BottomLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OnBottomLinkClicked(EventArgs.Empty);
        }
    }
}
