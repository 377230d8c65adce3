// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): its own translation strings.
using System.Resources;

namespace RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation
{
	/// <summary>Strings of Strings.resx, in the current UI culture.</summary>
	public class Strings
	{
		private static ResourceManager mResourceManager = new ResourceManager(
			"RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", typeof(Strings).Assembly);

		public static ResourceManager ResourceManager
		{
			get { return mResourceManager; }
		}

		public static string LKEY_1
		{
			get { return mResourceManager.GetString("LKEY_1"); }
		}

		public static string LKEY_2
		{
			get { return mResourceManager.GetString("LKEY_2"); }
		}

		public static string LKEY_3
		{
			get { return mResourceManager.GetString("LKEY_3"); }
		}
	}
}
