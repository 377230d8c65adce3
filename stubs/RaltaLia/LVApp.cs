// Stand-in for the maker's application library (RaltaLia): the application object and its process-wide registry.
using System;
using System.Collections;
using System.Windows.Forms;

namespace RaltaLia
{
	/// <summary>
	/// Base of an application. Each one is registered by its runtime type while it is built, and
	/// stays reachable through GetApp until it is disposed. The host holds it for as long as it runs.
	/// </summary>
	public class LVApp : MarshalByRefObject
	{
		private static Hashtable mApps = new Hashtable();

		protected Form mMainForm;
		protected LVCommonSettings mSettings;
		protected object mAcqFactory;
		protected IntPtr mWndParent;

		protected LVApp()
		{
			lock (mApps)
			{
				mApps[GetType()] = this;
			}
		}

		/// <summary>The registered application of that type, or null.</summary>
		public static LVApp GetApp(Type appType)
		{
			return appType == null ? null : (LVApp)mApps[appType];
		}

		public Form MainForm
		{
			get { return mMainForm; }
		}

		public LVCommonSettings Settings
		{
			get { return mSettings; }
		}

		public IntPtr GetWndParent()
		{
			return mWndParent;
		}

		public virtual void Dispose()
		{
			lock (mApps)
			{
				mApps.Remove(GetType());
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
