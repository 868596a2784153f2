using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Xml;
using Newtonsoft.Json;

namespace LabelDesigner
{
    /// <summary>
    /// What the whole designer shares: a Graphics to measure text, the stored settings, the main
    /// window and label files.
    /// </summary>
    internal static class GlobalGraphicsHost
    {
        private static readonly Bitmap measureBitmap = new Bitmap(1, 1);

        private static Dictionary<string, string> settings;

        /// <summary>
        /// Raised after a setting is stored.
        /// </summary>
        public static event EventHandler SettingsChanged;

        public static Graphics GlobalGraphics { get; } = Graphics.FromImage(measureBitmap);

        public static bool SnapToObjects { get; set; }

        /// <summary>
        /// The main window, owner of the designer's messages.
        /// </summary>
        internal static DesignerForm MainWindow { get; set; }

        public static IWin32Window MessageOwner
        {
            get { return MainWindow; }
        }

        private static Dictionary<string, string> Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(Com.Renvonex.Designer.Properties.Settings.Default.Values ?? "{}") ?? new Dictionary<string, string>();
                }
                return settings;
            }
        }

        /// <summary>
        /// The stored value, or an empty string when there is none.
        /// </summary>
        public static string GetSetting(string name)
        {
            return Settings.TryGetValue(name, out string value) ? value : string.Empty;
        }

        /// <summary>
        /// The stored value as T, or the default when there is none or it does not convert.
        /// </summary>
        public static T GetSetting<T>(string name, T defaultValue)
        {
            string value = GetSetting(name);
            if (value.Length == 0)
            {
                return defaultValue;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        public static void SetSetting(string name, object value)
        {
            Settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Com.Renvonex.Designer.Properties.Settings.Default.Values = JsonConvert.SerializeObject(Settings);
            Com.Renvonex.Designer.Properties.Settings.Default.Save();
            SettingsChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Editing needs a label open in the main window.
        /// </summary>
        public static bool IsEditingAllowed()
        {
            return MainWindow != null && MainWindow.GetActiveDocument() != null;
        }

        /// <summary>
        /// Reads a label file.
        /// </summary>
        public static CLabel LoadAddressPanel(string file)
        {
            return new LabelDeserializer().Deserialize(File.ReadAllText(file));
        }

        /// <summary>
        /// The nearest user control or form around the control, or null.
        /// </summary>
        public static Control FindContainer(Control control)
        {
            Control parent = control.Parent;
            while (parent != null && !(parent is UserControl) && !(parent is Form))
            {
                parent = parent.Parent;
            }
            return parent;
        }
    }
}
