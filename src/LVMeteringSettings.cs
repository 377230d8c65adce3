/*
 * Holds the metering module's settings and the call that starts metering acquisition. The
 * constructor registers default visible rows and columns, a stopped refresh mode and a row-by-row
 * meter layout. Any change to a registered setting is passed to the subclass's Write for that
 * setting alone. Refresh goes through the running app's module factory to the DAI controller
 * instance picked by the stored 9063 index, so that index should be set before Refresh is called.
 */
using System;

using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.Acq ; 
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
    ///--------------------------------------------------------------------------
    /// <summary>Provides access to Metering EMS settings.</summary>
    ///--------------------------------------------------------------------------
    public abstract class LVMeteringSettings : LVCommonSettings
    {
        #region Classes et Structures
        /// <summary>
        /// Each value, cast to int, is the id a setting is stored under and looked up by. The
        /// constructor adds ids 0 to 3 in the order they appear here.
        /// </summary>
        public enum Setting
        {
            NbVisibleRow,
            NbVisibleColumn,
            RefreshMode,
            MeterPosition,
            // Ids 4 and 5 are added by BrimeVexSettings.
            SamplingWindow,
            FundamentalFreq
        }

        public enum RefreshMode
        {
            Stopped,
            Refresh,
            ContinuousRefresh
        }

        #endregion

        #region Constantes
        
        /// <summary>
        /// These limits are both the default visible counts and the size of the default layout: 3
        /// rows by 6 columns, so 18 cells.
        /// </summary>
        public const int NbRowMax = 3;
        public const int NbColumnMax = 6;
        
        #endregion

        /// <summary>
        /// The constructor does not set this, so it stays 0 until SetModule9063Index is called.
        /// Refresh uses it to choose which DAI controller instance to drive.
        /// </summary>
        protected int module9063Index ; 

        #region Accesseurs
        ///--------------------------------------------------------------------------
        /// <summary>Gets a Seting object. Settings are return by indexer.</summary>
        /// <param name="s">Setting.</param>
        /// <returns>Setting.</returns>
        ///--------------------------------------------------------------------------
        public LVSetting this[Setting s]
        {
            get
            {
                // The enum is cast to its id for the base lookup. For example,
                // Setting.MeterPosition becomes 3.
                return base[(int)s];
            }
        }
        #endregion

        #region Constructeurs
        ///--------------------------------------------------------------------------
        /// <summary>Create the Metering Settings object.</summary>
        ///--------------------------------------------------------------------------
        public LVMeteringSettings()
        {
            mSettings.Add(new LVSetting(NbRowMax, (int)Setting.NbVisibleRow, typeof(int)));
            mSettings.Add(new LVSetting(NbColumnMax, (int)Setting.NbVisibleColumn, typeof(int)));
            mSettings.Add(new LVSetting(RefreshMode.Stopped, (int)Setting.RefreshMode, typeof(RefreshMode)));

            // Default modules layout
            int[][] layout = new int[NbRowMax][];

            // Every row gets its own array of NbColumnMax cells, so the grid is a full 3 by 6.
            for (int row = 0; row < layout.Length; row++)
            {
                layout[row] = new int[NbColumnMax];

                for (int column = 0; column < layout[row].Length; column++)
                {
                    // Cells are numbered row by row. Row 1, column 2 gives 1 * 6 + 2 = 8, and the
                    // last cell, row 2, column 5, gives 17.
                    layout[row][column] = row * NbColumnMax + column;
                }
            }

            mSettings.Add(new LVSetting(layout, (int)Setting.MeterPosition, typeof(int)));
        }
        #endregion

        #region Methodes Abstraites
        ///--------------------------------------------------------------------------
        /// <summary>Write the settings specified.</summary>
        ///--------------------------------------------------------------------------
        public abstract override void Write();

        ///--------------------------------------------------------------------------
        /// <summary>Write the setting specified.</summary>
        /// <param name="setting">Setting.</param>
        ///--------------------------------------------------------------------------
        public abstract override void Write(LVSetting setting);
        
        ///--------------------------------------------------------------------------
        /// <summary>Translate all modules.</summary>
        ///--------------------------------------------------------------------------
        public abstract void Translate();
        #endregion

        #region Methodes
        ///--------------------------------------------------------------------------
        /// <summary>Save current settings.</summary>
        ///--------------------------------------------------------------------------
        public virtual void SaveSettings()
        {
        }

        ///--------------------------------------------------------------------------
        /// <summary>Reload settings.</summary>
        ///--------------------------------------------------------------------------
        public virtual void ReloadSettings()
        {
        }
        #endregion

        #region Evenements
        ///--------------------------------------------------------------------------
        /// <summary>
        /// Method called when an LVSetting object has been changed.
        /// </summary>
        /// <param name="sender">Object that throws the event.</param>
        /// <param name="e">Event arguments.</param>
        ///--------------------------------------------------------------------------
        protected override void OnSettingsChanged(object sender, EventArgs e)
        {
            // The sender is cast to LVSetting, so only LVSetting objects may raise this event.
            Write((LVSetting)sender);
        }
        #endregion

        #region utilities

        public void SetModule9063Index( int index ) 
        {
            module9063Index = index ; 
        }

        public int GetModule9063Index()
        {
            return module9063Index ; 
        }

        public LVEmsGlobal.ErrorType Refresh()
        {
            LVModule module = BrimeVex.GetApp().Module ; 
            IFactory factory =  module.AcqFactory ; 
            // The controller is fetched by index from the module's acquisition factory, not
            // created here.
            IEmsDaiController daiController = (IEmsDaiController) factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index ) ; 
            
            // The error value from starting metering acquisition is returned to the caller
            // unchanged.
            LVEmsGlobal.ErrorType eError =  daiController.SetStartMeteringAcq(true) ; 
            
            return eError; 
        }


#endregion
    }
}
