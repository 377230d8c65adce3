namespace RaltaLia.GarmeTec.BrimeVex
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    public class BrimeVexAppSettings : LVCommonSettings
    {
        public BrimeVexAppSettings()
        {
            this.mSettings.Add(new LVSetting("en", 0, typeof(string), (IValidater[]) null));
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.mSettings.Add(new LVSetting(versionInfo.ProductVersion, 1, typeof(string)));
            this.mSettings.Add(new LVSetting(0x7d9, 2, typeof(int)));
            this.mSettings.Add(new LVSetting(DateTime.Now.Year, 3, typeof(int)));
        }

        protected override void OnSettingsChanged(object sender, EventArgs args)
        {
        }

        public LVSetting this[Setting s]
        {
            get
            {
                return base[(int) s];
            }
        }

        public enum Setting
        {
            Language,
            Version,
            FromYear,
            ToYear
        }
    }
}
