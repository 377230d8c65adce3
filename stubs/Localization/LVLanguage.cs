// Stand-in for the maker's localization library (RaltaLia.Localization): the language service and the
// translatable container contract.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace RaltaLia.Localization
{
	/// <summary>A form translated by LVLanguage through its registered language provider.</summary>
	public interface ITranslatableContainer
	{
		ResourceManager GetRessMgr();
		void OnTranslate(object sender, EventArgs e);
	}
}

namespace RaltaLia
{
	using RaltaLia.Localization;

	/// <summary>The current language and the translation resources of each program assembly.</summary>
	public static class LVLanguage
	{
		private static string mLanguage = "en";
		private static Hashtable mResManagers = new Hashtable();
		private static Hashtable mProviders = new Hashtable();

		/// <summary>Raised by SetLanguage after the registered containers are translated.</summary>
		internal static event EventHandler LanguageChanged;

		/// <summary>Language provider of each registered container (key: the container).</summary>
		public static Hashtable LanguagePropertyProviderHashtable
		{
			get { return mProviders; }
		}

		/// <summary>Starts with no translation resources loaded; they are loaded on first use.</summary>
		public static void InitializeResourceManager()
		{
			lock (mResManagers)
			{
				mResManagers.Clear();
			}
		}

		/// <summary>
		/// Makes language the UI culture, raises OnTranslate on every registered container, then tells every
		/// other form.
		/// </summary>
		public static void SetLanguage(string language)
		{
			mLanguage = language;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(language);
			foreach (ITranslatableContainer container in new ArrayList(mProviders.Keys))
			{
				container.OnTranslate(container, EventArgs.Empty);
			}
			if (LanguageChanged != null)
			{
				LanguageChanged(null, EventArgs.Empty);
			}
		}

		public static string GetLanguage()
		{
			return mLanguage;
		}

		public static string GetText(string key, Assembly assembly)
		{
			return GetTranslateResManager(assembly).GetString(key);
		}

		/// <summary>The assembly's translation strings, "(root namespace).Resources.Translation.Strings".</summary>
		public static ResourceManager GetTranslateResManager(Assembly assembly)
		{
			lock (mResManagers)
			{
				ResourceManager resources = (ResourceManager)mResManagers[assembly];
				if (resources == null)
				{
					const string suffix = ".Resources.Translation.Strings.resources";
					foreach (string name in assembly.GetManifestResourceNames())
					{
						if (name.EndsWith(suffix))
						{
							resources = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
						}
					}
					mResManagers[assembly] = resources;
				}
				return resources;
			}
		}
	}
}
