/*
 * Defines the application's persisted settings: default language, product version, and a year
 * range that runs from a fixed starting year to the year the object is constructed. `Setting`
 * enumerates the settings, and the indexer turns each member into the integer id used by the base
 * collection.
 */
namespace RaltaLia.GarmeTec.BrimeVex
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    public class BrimeVexAppSettings : LVCommonSettings
    {
        public BrimeVexAppSettings()
        {
            // The settings are added in the order `Language`, `Version`, `FromYear`, `ToYear`, and
            // each one's id is its `Setting` value cast to int.
            this.mSettings.Add(new LVSetting("en", (int) Setting.Language, typeof(string), (IValidater[]) null));
            // Reads the product version from the file of the executing assembly at construction
            // time.
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.mSettings.Add(new LVSetting(versionInfo.ProductVersion, (int) Setting.Version, typeof(string)));
            this.mSettings.Add(new LVSetting(2009, (int) Setting.FromYear, typeof(int)));
            // The upper year is taken from the clock when this object is created, so it can change
            // between runs.
            this.mSettings.Add(new LVSetting(DateTime.Now.Year, (int) Setting.ToYear, typeof(int)));
        }

        /// <summary>
        /// Overridden with an empty body, so a settings change causes no action in this class.
        /// </summary>
        protected override void OnSettingsChanged(object sender, EventArgs args)
        {
        }

        public LVSetting this[Setting s]
        {
            get
            {
                // Passes the enum's numeric value to the base integer indexer, so enum members and
                // registered ids must stay in step.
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
