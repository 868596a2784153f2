/*
 * Sets up loading of an assembly embedded as a compressed resource inside the executing assembly.
 * The static constructor registers both resolve handlers and then loads that assembly by name, and
 * that load succeeds through OnAssemblyResolve. Calling the empty Initialize forces the static
 * constructor to run. After that, OnResourceResolve sends resource lookups to the loaded assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace LabelDesigner
{
	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly resourceAssembly;

		static EmbeddedAssemblyLoader()
		{
			// Handlers must be registered before Assembly.Load below, because that load can only
			// be satisfied by OnAssemblyResolve.
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string name = GetResourceAssemblyName(executingAssembly);
			resourceAssembly = Assembly.Load(name);
		}

		internal static void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetResourceAssemblyName(executingAssembly);
			// StartsWith is a prefix match, so a request naming the full display name that begins
			// with the simple name plus '&' is matched. The manifest resource has that same name.
			if (args.Name.StartsWith(text))
			{
				using Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
				byte[] rawAssembly = StreamDecompressor.Decompress(97L, manifestResourceStream);
				return Assembly.Load(rawAssembly);
			}
			return null;
		}

		/// <summary>
		/// Takes the simple name before the first comma and appends '&amp;', for example "Tools,
		/// Culture=neutral" becomes "Tools&amp;". If there is no comma, the whole full name is
		/// used.
		/// </summary>
		private static string GetResourceAssemblyName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			text += '&';
			return text;
		}

		/// <summary>
		/// Returns the resource assembly only if it lists a resource with exactly the requested
		/// name. Otherwise it returns null, and it also returns null while no resource assembly is
		/// loaded.
		/// </summary>
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (resourceAssembly != null)
			{
				string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames)
				{
					if (text == args.Name)
					{
						return resourceAssembly;
					}
				}
				return null;
			}
			return resourceAssembly;
		}
	}
}
