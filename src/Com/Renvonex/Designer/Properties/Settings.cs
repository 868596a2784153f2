using System.Configuration;
using Newtonsoft.Json;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Com.Renvonex.Designer.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		public Settings()
		{
		}

		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get
			{
				return Settings.defaultInstance;
			}
		}

		/// <summary>
		/// The designer's settings by name, as a JSON object of strings.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("{}")]
		public string Values
		{
			get
			{
				return (string)this["Values"];
			}
			set
			{
				this["Values"] = value;
			}
		}
	}
}
