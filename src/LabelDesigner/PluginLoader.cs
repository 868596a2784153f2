/*
 * Finds plugins and answers queries against them. LoadPlugins loads every file in a folder under
 * the application base directory whose name has a given suffix. It then scans every assembly in
 * the AppDomain for classes implementing IPlugin and creates one instance of each.
 * AllLanguageTypes and FindLabelParameters read that list, so LoadPlugins must run first, or they
 * dereference a null list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
	internal static class PluginLoader
	{
		private const string PluginsFolderName = "Plugins";

		private static List<IPlugin> plugins;

		private static List<string> allLanguageTypes;

		public static List<IPlugin> Plugins
		{
			get
			{
				return plugins;
			}
			set
			{
				plugins = value;
			}
		}

		public static void LoadPlugins()
		{
			Plugins = new List<IPlugin>();
			// The folder name and file suffix come from StringTable rather than literals.
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.DecodeString(1));
			if (Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path);
				foreach (string file in files)
				{
					if (file.EndsWith(StringTable.DecodeString(16)))
					{
						// The returned Assembly is not kept. Loading it is enough for the
						// GetAssemblies scan below to include it.
						Assembly.LoadFile(Path.GetFullPath(file));
					}
				}
			}
			Type pluginInterface = typeof(IPlugin);
			Type[] pluginTypes = (from type in AppDomain.CurrentDomain.GetAssemblies().SelectMany((Assembly loadedAssembly) => loadedAssembly.GetTypes())
				where pluginInterface.IsAssignableFrom(type) && type.IsClass
				select type).ToArray();
			foreach (Type pluginType in pluginTypes)
			{
				// Each plugin type is created through its parameterless constructor.
				Plugins.Add((IPlugin)Activator.CreateInstance(pluginType));
			}
		}

		public static List<string> AllLanguageTypes
		{
			get
			{
				// Built once and cached. Plugins loaded later are not reflected, and duplicate
				// language types across plugins are kept.
				if (allLanguageTypes == null)
				{
					allLanguageTypes = new List<string>();
					foreach (IPlugin plugin in Plugins)
					{
						foreach (string languageType in plugin.LanguageTypes)
						{
							allLanguageTypes.Add(languageType);
						}
					}
				}
				return allLanguageTypes;
			}
		}

		/// <summary>
		/// Returns parameters from the first plugin, in list order, that declares the label's
		/// DataCommandLanguage, using case-sensitive comparison. If no plugin matches, or the
		/// language is null, it returns an empty sorted set.
		/// </summary>
		public static ISet<string> FindLabelParameters(CLabel label)
		{
			foreach (IPlugin plugin in Plugins)
			{
				foreach (string languageType in plugin.LanguageTypes)
				{
					if (languageType.Equals(label.DataCommandLanguage))
					{
						return plugin.GetLabelParameters((ILabel)label);
					}
				}
			}
			return new SortedSet<string>();
		}
	}
}
