namespace RaltaLia.GarmeTec.BrimeVex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    using RaltaLia;
    using RaltaLia.AcqInterfaces;
    using RaltaLia.Localization;
    using RaltaLia.GarmeTec;
    using RaltaLia.GarmeTec.GarmeTecAcq;
    using RaltaLia.GarmeTec.LVEmsCommon;
    using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
    using RaltaLia.Windows.Forms;
    using RaltaLia.Windows.GuiComponents;
    using WeifenLuo.WinFormsUI.Docking;

    /// <summary>	
    /// Description résumée de LVMeteringModule.
    /// </summary>
    public class LVMeteringModuleForm : LVModuleForm, ITranslatableContainer
    {
        #region delegate

        /// <summary>
        /// Used with Control.Invoke so that UpdateStatusBar, when called from another thread,
        /// re-enters itself on the thread that owns the form.
        /// </summary>
        public delegate void UpdateStatusBarThreadSafe();
        /// <summary>
        /// Matches SetConnectionState's signature; the serial number and the state are passed to
        /// Invoke as an object array, in that order.
        /// </summary>
        public delegate void SetConnectionStateThreadSafe(string sn, LVEmsGlobal.ConnectionState state);
        /// <summary>
        /// Lets GetConnectionState re-run on the UI thread; Invoke hands the result back as object,
        /// which the caller casts back to the enum.
        /// </summary>
        public delegate LVEmsGlobal.ConnectionState GetConnectionStateThreadSafe();

        #endregion

        #region Constants

        private const uint PROCESS_ALL_ACCESS = 0x1F0FFF;

        #endregion

        #region DllImports

        /// <summary>
        /// Only this import sets SetLastError, so Marshal.GetLastWin32Error gives a meaningful code
        /// after this call but not after the other three.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        static extern int GetProcessAffinityMask(
            int hProcess,
            ref int lpProcessAffinityMask,
            ref int systemAffinityMask);
        
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL")]
        static extern int SetProcessAffinityMask(int hProcess, int systemAffinityMask);

        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL")]
        static extern int CloseHandle(int hProcess);

        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL")]
        public static extern int OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

        #endregion

        #region Field

        private LVToolStrip lvToolStrip;
        private ToolStripButton tsBtnPrint;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsBtnRefresh;
        private ToolStripButton tsBtnContinuousRefresh;
        private DockPanel dockPanel;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tbBtnOptions;
        private MenuItem layoutMenuItem;
        private MenuItem optionsMenuItem;
        private MenuItem acqSettingsMenuItem;
        private LVMeteringGraphicPanel meteringGraphicPanel;
        /// <summary>
        /// Null until Initialize runs from OnLoad; AIChanged, UnitsChanged and OnMenuPopUp use it
        /// directly, while ShowMeterSettingsForm rebuilds it when it is null or disposed.
        /// </summary>
        private BrimeVexMeterSettingsForm meterSettingsForm;
        /// <summary>
        /// Carries state between OnPrintPage calls in a landscape job: false means the next page is
        /// the header-only first page, true means the next page prints the meters and ends the job,
        /// after which it is reset to false.
        /// </summary>
        private bool printedPanel;
        /// <summary>
        /// Set from BrimeVex.GetApp() in Initialize; ShowMeterSettingsForm calls it after every
        /// settings dialog, so it is null until the form has loaded.
        /// </summary>
        private BrimeVex metering;
        /// <summary>
        /// Holds the most recent acquisition dialog; a new one is built and disposed on each
        /// Options.AcqSettings command, so outside that command it is null or refers to a disposed
        /// form.
        /// </summary>
        private BrimeVexAcqSettingsForm acqSettingsForm;
        /// <summary>
        /// Created in the constructor with a 100 ms interval and started only by the continuous
        /// refresh command; each tick runs AskData on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Shared by print, preview and page setup, so the page settings chosen in the setup dialog
        /// carry over to later prints and previews.
        /// </summary>
        private PrintDocument printDocument;
        private IContainer components; // Nécessaire au concepteur. 		
        private LVModuleMenu mainMenu;
        private MenuItem fileMenuItem;
        private MenuItem printMenuItem;
        private MenuItem printPreviewMenuItem;
        private MenuItem printSetupMenuItem;
        private MenuItem menuItem1;
        private MenuItem closeMenuItem;
        private MenuItem viewMenuItem;
        private MenuItem menuItem3;
        private MenuItem refreshMenuItem;
        private MenuItem continuousRefreshMenuItem;
        private MenuItem helpMenuItem;
        private MenuItem contentsAndIndexMenuItem;

        private LVLanguagePropertyProvider languageProvider;
        private System.Windows.Forms.ImageList tbBtnImageList;
        private MenuItem meteringSettingsMenuItem;
        /// <summary>
        /// Maps menu items to the string ids that ProcessCommand and OnMenuPopUp switch on.
        /// </summary>
        private LVIdPropertyProvider idProvider;
        /// <summary>
        /// Starts as eight zeros until AIChanged replaces it; AIChanged keeps the caller's array by
        /// reference and GetAITypes returns that same array, not a copy.
        /// </summary>
        private int[] aiTypes = new int[8];
        /// <summary>
        /// Last value passed to UnitsChanged; zero until the first call.
        /// </summary>
        private int unitsType;
        /// <summary>
        /// Created once in the constructor and reused by every View.Layout command, so each opening
        /// shows the same form instance again.
        /// </summary>
        private BrimeVexLayoutForm layoutForm;

        /// <summary>
        /// UpdateStatusBar clears and re-adds the four labels on every call, so the order the
        /// designer gives them is replaced at the first rebuild.
        /// </summary>
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tslSerialNumber;
        private ToolStripStatusLabel tslConnectionState;
        private ToolStripStatusLabel tslSamplingWindow;
        private ToolStripStatusLabel tslFundFreq;

        /// <summary>
        /// Filled by SetModule9063Index from the controller's serial number; SetConnectionState
        /// acts only on notifications whose serial number equals this value.
        /// </summary>
        private string serialNumber = "";
        /// <summary>
        /// Holds the enum's default value until SetConnectionState matches a notification;
        /// UpdateStatusBar shows Connected in black and every other value as unconnected in red.
        /// </summary>
        private LVEmsGlobal.ConnectionState connectionState;
        /// <summary>
        /// Index passed to GetMultiInstanceOf to pick the IEmsDaiController used for the status
        /// bar, acquisition settings and sample adjustments; it is 0 until SetModule9063Index
        /// changes it.
        /// </summary>
        private int module9063Index = 0;

        #endregion

        #region Constructeur

        /// <summary>
        /// The order matters: InitializeComponent must run first because the language provider,
        /// menu and dock panel it creates are used by the following statements.
        /// </summary>
        public LVMeteringModuleForm(IntPtr hParent)
        {
            // Requis pour la prise en charge du Concepteur Windows Forms
            InitializeComponent();
            // Registers this form with its language provider in the shared LVLanguage table.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
            this.mainMenu.EnableItemEvents();
            // Calls the base class Initialize directly, not the override below; the override needs
            // the module's settings and runs later, from OnLoad.
            base.Initialize();
            // Overrides the designer, which sets DockTabStatusToolWindow to false.
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = true;
            // Writes hParent into the window's GWW_HWNDPARENT slot; releaseParent writes zero into
            // the same slot.
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

            //-------------------------------
            // Codes géré d'impression
            //-------------------------------
            printDocument = new PrintDocument();
            // With zero margins MarginBounds equals the page bounds in OnPrintPage, and page setup
            // turns margin editing off, so they stay that way.
            printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            // OnPrintPage is called once per page; it sets HasMorePages, using printedPanel, to
            // decide whether another call follows.
            printDocument.PrintPage += new PrintPageEventHandler(this.OnPrintPage);

            // The graphic panel exists from here on but is only docked and shown when Initialize
            // runs from OnLoad.
            InitGraphicPanel();
            this.layoutForm = new BrimeVexLayoutForm();
            
            // The timer is created but not started; only the continuous refresh command starts it.
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Interval = 100;
            this.timer.Tick += new EventHandler(this.OnTick);
            // Activation and deactivation each change the window's z-order through SetWindowPos;
            // see the two handlers.
            this.Activated += new EventHandler(LVMeteringModuleForm_Activated);
            this.Deactivate += new EventHandler(LVMeteringModuleForm_Deactivate);
        }

        #endregion

        #region public method

        /// <summary>
        /// Fills data with one LVRecordData per meter, M1 to M18 in that order, each holding the
        /// meter's current function label and its value as rounded on screen.
        /// </summary>
        public void GetTableData(ref System.Collections.ArrayList  data)
        {
            // Resource lookups on this thread follow the UI culture set here; CurrentCulture,
            // which formats and parses the values below, is left unchanged.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());
            
            // Each meter owns a block of five consecutive settings, starting at index 6. Within a
            // block, offset +2 holds the LVMeterType and +3 holds a bool. For example,
            // meterBaseIds[3] = 6 + 3*5 = 21, so its meter type is settings[23].
            int[] meterBaseIds = new int[18];
            for (int i = 0; i < 18; i++)
            {
                meterBaseIds[i] = BrimeVexSettings.BASE_METER_M1_SETTING + i*5;
            }

            // Read through the app on each call, so the settings object current at export time is
            // used.
            LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
            string instrumentName = Strings.LKEY_108;

            // data is emptied first, so the list ends with exactly the eighteen records added
            // below.
            data.Clear();

            // Meter names do not follow block order: M1–M3 use blocks 0–2, M4 block 12, M5 block
            // 3, M6 block 15, M7–M9 blocks 4–6, M10 block 13, M11 block 7, M12 block 16, M13–M15
            // blocks 8–10, M16 block 14, M17 block 11 and M18 block 17. GetTableSetting uses the
            // same pairing, so the two lists stay aligned by position.
            LVMeterType meterType = (LVMeterType)settings[meterBaseIds[0] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            // GetMeterFromName finds the control by its Name in the panel's grid, so the panel
            // must already hold meters named M1 to M18.
            Meter meter = GetMeterFromName("M1");
            // The meter's Precision string is the .NET format applied to its value, so the
            // exported number is rounded the same way the meter rounds it.
            String formatString = meter.Precision;


            // AddRecord parses the formatted text back to float; for example a value of 12.345
            // with precision 0.00 becomes the text 12.35 and a record value of 12.35.
            AddRecord(ref data, "M1 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));

            meterType = (LVMeterType)settings[meterBaseIds[1] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M2");
            formatString = meter.Precision;
            AddRecord(ref data, "M2 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[2] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M3");
            formatString = meter.Precision;
            AddRecord(ref data, "M3 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[12] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M4");
            formatString = meter.Precision;
            AddRecord(ref data, "M4 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[3] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M5");
            formatString = meter.Precision;
            AddRecord(ref data, "M5 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[15] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M6");
            formatString = meter.Precision;
            AddRecord(ref data, "M6 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[4] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M7");
            formatString = meter.Precision;
            AddRecord(ref data, "M7 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[5] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M8");
            formatString = meter.Precision;
            AddRecord(ref data, "M8 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[6] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M9");
            formatString = meter.Precision;
            AddRecord(ref data, "M9 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[13] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M10");
            formatString = meter.Precision;
            AddRecord(ref data, "M10 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[7] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M11");
            formatString = meter.Precision;
            AddRecord(ref data, "M11 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[16] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M12");
            formatString = meter.Precision;
            AddRecord(ref data, "M12 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[8] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M13");
            formatString = meter.Precision;
            AddRecord(ref data, "M13 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[9] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M14");
            formatString = meter.Precision;
            AddRecord(ref data, "M14 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[10] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M15");
            formatString = meter.Precision;
            AddRecord(ref data, "M15 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[14] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M16");
            formatString = meter.Precision;
            AddRecord(ref data, "M16 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[11] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M17");
            formatString = meter.Precision;
            AddRecord(ref data, "M17 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
            
            meterType = (LVMeterType)settings[meterBaseIds[17] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            meter = GetMeterFromName("M18");
            formatString = meter.Precision;
            AddRecord(ref data, "M18 " + meterType.GetCurrentFunction().Label, meter.Value.ToString(formatString));
        }

        /// <summary>
        /// Returns the app's type name and the translated title through the ref parameters, then
        /// fills setting with one LVRecordSetting per meter, in the same M1–M18 order and block
        /// pairing as GetTableData.
        /// </summary>
        public void GetTableSetting(ref String instrument, ref String instrumentName, ref System.Collections.ArrayList setting)
        {
            LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;

            LVRecordSetting rsetting = new LVRecordSetting();

            String strChannel = Strings.LKEY_108;

            int[] meterBaseIds = new int[18];
            for (int i = 0; i < 18; i++)
            {
                meterBaseIds[i] = BrimeVexSettings.BASE_METER_M1_SETTING + i * 5;
            }

            // The runtime type name of the app object, the same value AddRecord stores in each
            // data record.
            instrument = BrimeVex.GetApp().GetType().Name;
            instrumentName = Strings.Metering;
            // Clear the setting
            setting.Clear();
            LVMeterType meterType;


            // Each record carries the label, current mode, current single unit, an empty string,
            // the function name and the meter's On flag read at the MeterSetting.On offset of its
            // block; the (bool) cast throws if that setting holds another type.
            meterType = (LVMeterType)settings[meterBaseIds[0] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M1 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[0] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[1] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M2 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[1] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[2] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M3 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[2] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            // M4 reads block 12 here too, matching GetTableData.
            meterType = (LVMeterType)settings[meterBaseIds[12] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M4 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[12] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[3] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M5 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[3] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[15] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M6 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[15] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[4] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M7 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[4] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[5] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M8 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[5] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[6] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M9 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[6] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);
            
            meterType = (LVMeterType)settings[meterBaseIds[13] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M10 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[13] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[7] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M11 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[7] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[16] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M12 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[16] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[8] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M13 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[8] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[9] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M14 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[9] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[10] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M15 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[10] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[14] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M16 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[14] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[11] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M17 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[11] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);

            meterType = (LVMeterType)settings[meterBaseIds[17] + (int)BrimeVexSettings.MeterSetting.Type].Value;
            rsetting = new LVRecordSetting(instrument, "M18 " + meterType.GetCurrentFunction().Label,
                meterType.GetCurrentFunction().Modes.CurrentMode, meterType.GetCurrentFunction().Modes.CurrentUnits.CurrentSingleUnit,
                "", meterType.GetCurrentFunction().Name, (bool)(settings[meterBaseIds[17] + (int)BrimeVexSettings.MeterSetting.On].Value));
            setting.Add(rsetting);
        }

        /// <summary>
        /// Replaces the panel with a new, undocked instance; Initialize docks whichever instance
        /// this field holds when it runs.
        /// </summary>
        public void InitGraphicPanel()
        {
            this.meteringGraphicPanel = new LVMeteringGraphicPanel();
        }

        /// <summary>
        /// Rebuilds the status strip from scratch: serial number, connection state, sampling window
        /// and, for the three known windows, a fourth label with the frequency or sample count.
        /// </summary>
        public void UpdateStatusBar()
        {
            // Called from another thread, the method re-runs itself synchronously on the UI thread
            // and returns, so the code below only touches the controls on their owning thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateStatusBarThreadSafe(this.UpdateStatusBar));
                return;
            }

            LVModule module = BrimeVex.GetApp().Module;
            LVMeteringSettings settings = module.Settings as LVMeteringSettings;
            LVEmsGlobal.SamplingWindow samplingWindow = (LVEmsGlobal.SamplingWindow)settings[LVMeteringSettings.Setting.SamplingWindow].Value;
            // Read through the int index on module.Settings; this is the same setting that
            // SetACNetwork and the acquisition dialog write.
            float fundamentalFreq = (float)module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].Value;

            RaltaLia.AcqInterfaces.IFactory factory = module.AcqFactory as RaltaLia.AcqInterfaces.IFactory;
            // The controller lookup sits outside the try block, so a failure here reaches the
            // caller instead of being traced.
            IEmsDaiController controller = factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index) as IEmsDaiController;

            try
            {
                // Items are cleared and re-added each time, so the final order is serial number,
                // connection state, sampling window, then frequency or sample count.
                this.statusStrip.Items.Clear();

                tslSamplingWindow.BorderSides = ToolStripStatusLabelBorderSides.Left;
                tslSamplingWindow.BorderStyle = Border3DStyle.Etched;

                tslFundFreq.BorderSides = ToolStripStatusLabelBorderSides.Left;
                tslFundFreq.BorderStyle = Border3DStyle.Etched;

                tslSerialNumber.Text = Resources.Translation.Strings.SerialNumberPrefix + serialNumber;
                statusStrip.Items.Add(tslSerialNumber);

                // Only the Connected value counts as connected; every other state shows the
                // unconnected text in red.
                if (this.connectionState == LVEmsGlobal.ConnectionState.Connected)
                {
                    tslConnectionState.Text = Resources.Translation.Strings.StateConnected;
                    tslConnectionState.ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    tslConnectionState.Text = Resources.Translation.Strings.StateUnconnected;
                    tslConnectionState.ForeColor = System.Drawing.Color.Red;
                }
                statusStrip.Items.Add(tslConnectionState);

                tslSamplingWindow.Text = Resources.Translation.Strings.LKEY_113 + " ";
                // Only Length_2, Length_8 and Length_1 add text; any other sampling window leaves
                // just the prefix, and the second switch then adds no fourth label.
                switch (samplingWindow)
                {
                    case LVEmsGlobal.SamplingWindow.Length_2:
                        tslSamplingWindow.Text += Resources.Translation.Strings.AcqSetting2Cycles;
                        break;

                    case LVEmsGlobal.SamplingWindow.Length_8:
                        tslSamplingWindow.Text += Resources.Translation.Strings.AcqSetting8Cycles;
                        break;

                    case LVEmsGlobal.SamplingWindow.Length_1:
                        tslSamplingWindow.Text += Resources.Translation.Strings.AcqSettingExtended;
                        break;
                }
                statusStrip.Items.Add(tslSamplingWindow);

                switch (samplingWindow)
                {
                    case LVEmsGlobal.SamplingWindow.Length_2:
                    case LVEmsGlobal.SamplingWindow.Length_8:
                        // Formatted with #.00 in the invariant culture, so 50 shows as 50.00 and
                        // 59.5 as 59.50, always with a dot and with no leading zero below 1 (0.5
                        // shows as .50).
                        tslFundFreq.Text = Resources.Translation.Strings.LKEY_114 + " " + fundamentalFreq.ToString("#.00", CultureInfo.InvariantCulture);
                        statusStrip.Items.Add(tslFundFreq);
                        break;

                    case LVEmsGlobal.SamplingWindow.Length_1:
                        // Exact float comparison: only a frequency of exactly 60 gets the 266.7 ms
                        // text, while 50 and every other value get 320.0 ms.
                        if (fundamentalFreq == 60)
                        {
                            tslSamplingWindow.Text += " (266.7 ms)";
                        }
                        else
                        {
                            tslSamplingWindow.Text += " (320.0 ms)";
                        }
                        tslFundFreq.Text = Resources.Translation.Strings.NumberOfSamples + " ";
                        // In the extended window the fourth label shows the controller's current
                        // samples per input instead of the fundamental frequency.
                        tslFundFreq.Text += controller.GetNbSamplePerInput();
                        statusStrip.Items.Add(tslFundFreq);
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are only traced, so a failing step can leave the strip holding only
                // the labels added before it.
                System.Diagnostics.Trace.Write(e.Message);
            }
        }

        #endregion
        
        #region Properties

        public LVMeteringGraphicPanel MeteringGraphicPanel
        {
            get
            {
                return this.meteringGraphicPanel;
            }
        }

        public BrimeVexLayoutForm MeteringLayoutForm
        {
            get
            {
                return this.layoutForm;
            }
        }

        /// <summary>
        /// Reads the tool strip button, which ProcessCommand and AskData keep in step with the
        /// continuous refresh menu item.
        /// </summary>
        public bool ModeContinuousRefresh
        {
            get
            {
                return (this.tsBtnContinuousRefresh.Checked);
            }
        }

        /// <summary>
        /// Counts grid cells, not visible meters: a grid of 4 columns by 3 rows gives 12, whatever
        /// the visible row and column settings are.
        /// </summary>
        public int NumberOfMeters
        {
            get
            {
                return this.meteringGraphicPanel.NbColumn * this.meteringGraphicPanel.NbRow;
            }
        }
        #endregion

        #region Méthodes

        public void Translate(string language)
        {
            // Sets the language globally through LVLanguage; nothing on this form is updated by
            // this call.
            LVLanguage.SetLanguage(language);
        }

        public void releaseParent()
        {
            // Writes zero into the GWW_HWNDPARENT slot that the constructor set to the parent
            // handle.
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, (IntPtr)0);
        }

        public ResourceManager GetRessMgr()
        {
            return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Forwards acquired data to the graphic panel; the form itself stores nothing.
        /// </summary>
        public void UpdateData(RaltaLia.Acq.LVAcqData inputData)
        {
            meteringGraphicPanel.UpdateData(inputData);
        }

        public override void OnTranslate(Object sender, EventArgs e)
        {            
            LVCommonSettings settings = null; 
            Type t = typeof(Strings);

            // Settings are looked up only when the app and its module exist, so translation can
            // run before a module is attached; only the form texts change in that case.
            if (BrimeVex.GetApp() != null && BrimeVex.GetApp().Module != null)
            {
                settings = BrimeVex.GetApp().Module.Settings as LVCommonSettings;
            }

            base.OnTranslate(sender, e);
            // Sets the form's Text from the Metering resource key through LVThreadSafe.
            LVThreadSafe.SetPropertyFromResKey(this, t, "Metering", "Text");
            
            // The tool strip buttons get no translation id in InitializeComponent, so each tooltip
            // is looked up by resource key here.
            this.tsBtnPrint.ToolTipText = LVLanguage.GetText("Print", System.Reflection.Assembly.GetExecutingAssembly()); 
            this.tsBtnRefresh.ToolTipText = LVLanguage.GetText("SingleRefresh", System.Reflection.Assembly.GetExecutingAssembly());
            this.tsBtnContinuousRefresh.ToolTipText = LVLanguage.GetText("ContinuousRefresh", System.Reflection.Assembly.GetExecutingAssembly());
            this.tbBtnOptions.ToolTipText = LVLanguage.GetText("MeterSettings", System.Reflection.Assembly.GetExecutingAssembly());
            
            if (settings != null)
            {
                (settings as LVMeteringSettings).Translate();
            }

            // Runs last so the status labels are rebuilt with the new language's strings.
            this.UpdateStatusBar();
        }

        /// <summary>
        /// Empty in this class; being virtual, a derived form can supply the behavior.
        /// </summary>
        public virtual void SetMWGain(int port, int gain)
        {
        }

        /// <summary>
        /// Mirrors the check mark of the Metering Settings menu item; ShowMeterSettingsForm opens
        /// the dialog only while it is unchecked.
        /// </summary>
        public bool MeteringSettingsMenuItem
        {
            get
            {
                return this.meteringSettingsMenuItem.Checked;
            }
            set
            {
                this.meteringSettingsMenuItem.Checked = value;
            }
        }

        /// <summary>
        /// Needs meterSettingsForm, which Initialize creates when the form loads, so an earlier
        /// call throws; the array is then forwarded to the settings form and the graphic panel.
        /// </summary>
        public void AIChanged(int[] types)
        {
            aiTypes = types;
            this.meterSettingsForm.AIChanged(types);
            meteringGraphicPanel.AIChanged(types);
        }

        public int[] GetAITypes()
        {
            return aiTypes;
        }

        /// <summary>
        /// Forwards first and stores last, so if a forward throws, UnitsType keeps its previous
        /// value.
        /// </summary>
        public void UnitsChanged(int value)
        {
            this.meterSettingsForm.UnitsChanged(value);
            meteringGraphicPanel.UnitsChanged(value);
            this.unitsType = value;
        }

        public int UnitsType
        {
            get
            {
                return this.unitsType;
            }
        }

        /// <summary>
        /// Acts only in the Length_1 window: both 60 Hz network values set the fundamental to 60
        /// and every other network value sets 50. In other windows the fundamental is left
        /// unchanged, and a null module does nothing.
        /// </summary>
        public void SetACNetwork(LVEmsGlobal.ACNetwork network)
        {
            LVModule module = BrimeVex.GetApp().Module;
            if (module != null)
            {
                LVEmsGlobal.SamplingWindow samplingWindow = (LVEmsGlobal.SamplingWindow)module.Settings[(int)LVMeteringSettings.Setting.SamplingWindow].Value;
                if (samplingWindow == LVEmsGlobal.SamplingWindow.Length_1)
                {
                    if ((network == LVEmsGlobal.ACNetwork.Network_60Hz) ||
                        (network == LVEmsGlobal.ACNetwork.Network_60Hz_2))
                    {
                        module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].Value = 60.0f;
                    }
                    else
                    {
                        module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].Value = 50.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the controller at index: the index goes to the settings and the graphic
        /// panel, and that controller's serial number becomes the one SetConnectionState matches.
        /// The status bar is not rebuilt here, so the new serial number shows at the next rebuild.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            LVModule module = BrimeVex.GetApp().Module;
            IFactory factory = module.AcqFactory as IFactory;
            IEmsDaiController controller = factory.GetMultiInstanceOf(typeof(IEmsDaiController), index) as IEmsDaiController;

            LVMeteringSettings settings = module.Settings as LVMeteringSettings;
            module9063Index = index;
            settings.SetModule9063Index(this.module9063Index);
            meteringGraphicPanel.SetModule9063Index(this.module9063Index);

            serialNumber = controller.GetModuleSerialNumber();
        }

        /// <summary>
        /// Selects the meter first when the settings form exists, so the dialog opens on that
        /// meter; the dialog itself only opens while the menu item is unchecked.
        /// </summary>
        public virtual void ShowMeterSettingsForm(Point meterPos)
        {
            if (this.meterSettingsForm != null)
                this.meterSettingsForm.SelectMeter(meterPos);
            ShowMeterSettingsForm();
        }

        /// <summary>
        /// Moves to the UI thread like UpdateStatusBar, then ignores notifications for any serial
        /// number other than this form's; a match stores the state and rebuilds the status bar.
        /// </summary>
        public void SetConnectionState(string sn, LVEmsGlobal.ConnectionState state)
        {
            if (this.InvokeRequired)
            {
                SetConnectionStateThreadSafe d = new SetConnectionStateThreadSafe(SetConnectionState);
                object[] objParameters = { sn, state };
                this.Invoke(d, objParameters);
                return;
            }

            if (this.serialNumber == sn)
            {
                this.connectionState = state;
                this.UpdateStatusBar();
            }
        }

        /// <summary>
        /// Returns the stored state, read on the UI thread when called from another one.
        /// </summary>
        public LVEmsGlobal.ConnectionState GetConnectionState()
        {
            if (this.InvokeRequired)
            {
                GetConnectionStateThreadSafe d = new GetConnectionStateThreadSafe(GetConnectionState);
                return (LVEmsGlobal.ConnectionState)this.Invoke(d, new object[] { });
            }

            return this.connectionState;
        }

        #endregion

        #region DbMethodes

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on explicit disposal, in this order: the
            // designer container, then the meter settings form, then the timer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (this.meterSettingsForm != null)
                    meterSettingsForm.Dispose();
                // Nor is the refresh timer: disposing it stops the ticks of continuous refresh.
                this.timer.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Base OnLoad runs first, then Initialize, which needs the app's module, and only after
        /// that is the app told that the form has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Initialize();
            BrimeVex.GetApp().OnMainFormLoaded();
        }

        #endregion Méthodes

        #region InitializeComponent

        /// <summary>
        /// Méthode pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVMeteringModuleForm));
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            this.idProvider = new RaltaLia.Windows.Forms.LVIdPropertyProvider(this.components);
            this.fileMenuItem = new System.Windows.Forms.MenuItem();
            this.printMenuItem = new System.Windows.Forms.MenuItem();
            this.printPreviewMenuItem = new System.Windows.Forms.MenuItem();
            this.printSetupMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.closeMenuItem = new System.Windows.Forms.MenuItem();
            this.viewMenuItem = new System.Windows.Forms.MenuItem();
            this.layoutMenuItem = new System.Windows.Forms.MenuItem();
            this.meteringSettingsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.refreshMenuItem = new System.Windows.Forms.MenuItem();
            this.continuousRefreshMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.contentsAndIndexMenuItem = new System.Windows.Forms.MenuItem();
            this.optionsMenuItem = new System.Windows.Forms.MenuItem();
            this.acqSettingsMenuItem = new System.Windows.Forms.MenuItem();
            this.mainMenu = new RaltaLia.Windows.Forms.LVModuleMenu();
            this.tbBtnImageList = new System.Windows.Forms.ImageList(this.components);
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.lvToolStrip = new RaltaLia.Windows.Forms.LVToolStrip();
            this.tsBtnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsBtnContinuousRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbBtnOptions = new System.Windows.Forms.ToolStripButton();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tslSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslConnectionState = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslSamplingWindow = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslFundFreq = new System.Windows.Forms.ToolStripStatusLabel();
            this.lvToolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = "GarmeTecMetering0.chm";
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.fileMenuItem, "File");
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.printMenuItem,
            this.printPreviewMenuItem,
            this.printSetupMenuItem,
            this.menuItem1,
            this.closeMenuItem});
            this.fileMenuItem.Text = "&File";
            this.languageProvider.SetTranslationID(this.fileMenuItem, "MenuFile");
            // 
            // printMenuItem
            // 
            this.idProvider.SetId(this.printMenuItem, "File.Print");
            this.printMenuItem.Index = 0;
            this.printMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.printMenuItem.Text = "&Print...";
            this.languageProvider.SetTranslationID(this.printMenuItem, "MenuPrint");
            // 
            // printPreviewMenuItem
            // 
            this.idProvider.SetId(this.printPreviewMenuItem, "File.PrintPreview");
            this.printPreviewMenuItem.Index = 1;
            this.printPreviewMenuItem.Text = "Print Pre&view...";
            this.languageProvider.SetTranslationID(this.printPreviewMenuItem, "MenuPrintPreview");
            // 
            // printSetupMenuItem
            // 
            this.idProvider.SetId(this.printSetupMenuItem, "File.PrintSetup");
            this.printSetupMenuItem.Index = 2;
            this.printSetupMenuItem.Text = "Print &Setup...";
            this.languageProvider.SetTranslationID(this.printSetupMenuItem, "MenuPrintSetup");
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // closeMenuItem
            // 
            this.idProvider.SetId(this.closeMenuItem, "File.Close");
            this.closeMenuItem.Index = 4;
            this.closeMenuItem.Text = "&Close";
            this.languageProvider.SetTranslationID(this.closeMenuItem, "MenuClose");
            // 
            // viewMenuItem
            // 
            this.idProvider.SetId(this.viewMenuItem, "View");
            this.viewMenuItem.Index = 1;
            this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.layoutMenuItem,
            this.meteringSettingsMenuItem,
            this.menuItem3,
            this.refreshMenuItem,
            this.continuousRefreshMenuItem});
            this.viewMenuItem.Text = "&View";
            this.languageProvider.SetTranslationID(this.viewMenuItem, "MenuView");
            // 
            // layoutMenuItem
            // 
            this.idProvider.SetId(this.layoutMenuItem, "View.Layout");
            this.layoutMenuItem.Index = 0;
            this.layoutMenuItem.Text = "Layout...";
            this.languageProvider.SetTranslationID(this.layoutMenuItem, "MenuLayout");
            // 
            // meteringSettingsMenuItem
            // 
            this.idProvider.SetId(this.meteringSettingsMenuItem, "View.MeteringSettings");
            this.meteringSettingsMenuItem.Index = 1;
            this.meteringSettingsMenuItem.Text = "&Metering Settings";
            this.languageProvider.SetTranslationID(this.meteringSettingsMenuItem, "MenuMeterSettings");
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            // 
            // refreshMenuItem
            // 
            this.idProvider.SetId(this.refreshMenuItem, "View.Refresh");
            this.refreshMenuItem.Index = 3;
            this.refreshMenuItem.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.refreshMenuItem.Text = "&Single Refresh";
            this.languageProvider.SetTranslationID(this.refreshMenuItem, "MenuSingleRefresh");
            // 
            // continuousRefreshMenuItem
            // 
            this.idProvider.SetId(this.continuousRefreshMenuItem, "View.ContinuousRefresh");
            this.continuousRefreshMenuItem.Index = 4;
            this.continuousRefreshMenuItem.Shortcut = System.Windows.Forms.Shortcut.F6;
            this.continuousRefreshMenuItem.Text = "Con&tinuous Refresh";
            this.languageProvider.SetTranslationID(this.continuousRefreshMenuItem, "MenuContinuousRefresh");
            // 
            // helpMenuItem
            // 
            this.idProvider.SetId(this.helpMenuItem, "Help");
            this.helpMenuItem.Index = 3;
            this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.contentsAndIndexMenuItem});
            this.helpMenuItem.Text = "&Help";
            this.languageProvider.SetTranslationID(this.helpMenuItem, "MenuHelp");
            // 
            // contentsAndIndexMenuItem
            // 
            this.idProvider.SetId(this.contentsAndIndexMenuItem, "Help.Contents");
            this.contentsAndIndexMenuItem.Index = 0;
            this.contentsAndIndexMenuItem.Text = "&Contents and Index...";
            this.languageProvider.SetTranslationID(this.contentsAndIndexMenuItem, "MenuContentsAndIndex");
            // 
            // optionsMenuItem
            // 
            this.idProvider.SetId(this.optionsMenuItem, "Options");
            this.optionsMenuItem.Index = 2;
            this.optionsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.acqSettingsMenuItem});
            this.optionsMenuItem.Text = "&Options";
            this.languageProvider.SetTranslationID(this.optionsMenuItem, "MenuOptions");
            // 
            // acqSettingsMenuItem
            // 
            this.idProvider.SetId(this.acqSettingsMenuItem, "Options.AcqSettings");
            this.acqSettingsMenuItem.Index = 0;
            this.acqSettingsMenuItem.Text = "&Acquisition Settings...";
            this.languageProvider.SetTranslationID(this.acqSettingsMenuItem, "MenuAcqSettings");
            // 
            // mainMenu
            // 
            this.mainMenu.IdProvider = this.idProvider;
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenuItem,
            this.viewMenuItem,
            this.optionsMenuItem,
            this.helpMenuItem});
            this.mainMenu.ItemPopup += new System.EventHandler(this.OnMenuPopUp);
            // 
            // tbBtnImageList
            // 
            this.tbBtnImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tbBtnImageList.ImageStream")));
            this.tbBtnImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.tbBtnImageList.Images.SetKeyName(0, "");
            this.tbBtnImageList.Images.SetKeyName(1, "");
            this.tbBtnImageList.Images.SetKeyName(2, "");
            this.tbBtnImageList.Images.SetKeyName(3, "options.bmp");
            // 
            // lvToolStrip
            // 
            this.lvToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.lvToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnPrint,
            this.toolStripSeparator1,
            this.tsBtnRefresh,
            this.tsBtnContinuousRefresh,
            this.toolStripSeparator2,
            this.tbBtnOptions});
            this.lvToolStrip.Location = new System.Drawing.Point(0, 0);
            this.lvToolStrip.Name = "lvToolStrip";
            this.lvToolStrip.Size = new System.Drawing.Size(727, 25);
            this.lvToolStrip.TabIndex = 6;
            this.lvToolStrip.Text = "lvToolStrip1";
            // 
            // tsBtnPrint
            // 
            this.tsBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnPrint.Image")));
            this.tsBtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnPrint.Name = "tsBtnPrint";
            this.tsBtnPrint.Size = new System.Drawing.Size(23, 22);
            this.tsBtnPrint.Tag = "File.Print";
            this.tsBtnPrint.Text = "Print";
            this.tsBtnPrint.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBtnRefresh
            // 
            this.tsBtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnRefresh.Image")));
            this.tsBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnRefresh.Name = "tsBtnRefresh";
            this.tsBtnRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsBtnRefresh.Tag = "View.Refresh";
            this.tsBtnRefresh.Text = "Refresh";
            this.tsBtnRefresh.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // tsBtnContinuousRefresh
            // 
            this.tsBtnContinuousRefresh.CheckOnClick = true;
            this.tsBtnContinuousRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnContinuousRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnContinuousRefresh.Image")));
            this.tsBtnContinuousRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnContinuousRefresh.Name = "tsBtnContinuousRefresh";
            this.tsBtnContinuousRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsBtnContinuousRefresh.Tag = "View.ContinuousRefresh";
            this.tsBtnContinuousRefresh.Text = "continuous Refresh";
            this.tsBtnContinuousRefresh.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbBtnOptions
            // 
            this.tbBtnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbBtnOptions.Image = ((System.Drawing.Image)(resources.GetObject("tbBtnOptions.Image")));
            this.tbBtnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbBtnOptions.Name = "tbBtnOptions";
            this.tbBtnOptions.Size = new System.Drawing.Size(23, 22);
            this.tbBtnOptions.Tag = "View.MeteringSettings";
            this.tbBtnOptions.Text = "Meter Settings";
            this.tbBtnOptions.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = false;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dockPanel.Location = new System.Drawing.Point(0, 25);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(727, 387);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel.Skin = dockPanelSkin1;
            this.dockPanel.TabIndex = 8;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslSerialNumber,
            this.tslConnectionState,
            this.tslSamplingWindow,
            this.tslFundFreq});
            this.statusStrip.Location = new System.Drawing.Point(0, 390);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(727, 22);
            this.statusStrip.TabIndex = 12;
            this.statusStrip.Text = "statusStrip1";
            // 
            // tslSerialNumber
            // 
            this.tslSerialNumber.Name = "tslSerialNumber";
            this.tslSerialNumber.Size = new System.Drawing.Size(118, 17);
            this.tslSerialNumber.Text = "toolStripStatusLabel1";
            // 
            // tslConnectionState
            // 
            this.tslConnectionState.Name = "tslConnectionState";
            this.tslConnectionState.Size = new System.Drawing.Size(118, 17);
            this.tslConnectionState.Text = "toolStripStatusLabel2";
            // 
            // tslSamplingWindow
            // 
            this.tslSamplingWindow.Name = "tslSamplingWindow";
            this.tslSamplingWindow.Size = new System.Drawing.Size(118, 17);
            this.tslSamplingWindow.Text = "toolStripStatusLabel3";
            // 
            // tslFundFreq
            // 
            this.tslFundFreq.Name = "tslFundFreq";
            this.tslFundFreq.Size = new System.Drawing.Size(118, 17);
            this.tslFundFreq.Text = "toolStripStatusLabel1";
            // 
            // LVMeteringModuleForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(727, 412);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.lvToolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpFileName = "GarmeTecMetering0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "Html/Display.htm");
            this.HelpKeyword = "Html/Display.htm";
            this.HelpNamespace = "GarmeTecMetering0.chm";
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "LVMeteringModuleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Metering";
            this.languageProvider.SetTranslationID(this, "Metering");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LVMeteringModuleForm_Closing);
            this.lvToolStrip.ResumeLayout(false);
            this.lvToolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Event

        /// <summary>
        /// Single dispatcher for menu ids and tool strip tags; the button Tags in
        /// InitializeComponent use the same strings as the menu ids, so both paths run the same
        /// code.
        /// </summary>
        private void ProcessCommand(string id)
        {
            // Fetched for every command; the direct cast throws if the module's settings are not
            // LVMeteringSettings, even for commands that never use them.
            LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            switch (id)
            {
                case "File.Close":
                    Close();
                    break;
                case "File.Print":
                    try
                    {
                        // Processes pending window messages before the modal print dialog opens.
                        System.Windows.Forms.Application.DoEvents();
                        // Under Mono the print and preview dialogs leave their own controller on the
                        // shared document, so each job starts again from the standard one.
                        printDocument.PrintController = new StandardPrintController();
                        PrintDialog printDialog = new PrintDialog();
                        printDialog.Document = printDocument;
                        // Prints only on an OK result; any exception from the dialog or the print
                        // job is swallowed and nothing is reported.
                        if (printDialog.ShowDialog() == DialogResult.OK)
                        {
                            printDocument.Print();
                        }
                    }
                    catch
                    {
                    }
                    break;
                case "File.PrintSetup":
                    System.Windows.Forms.Application.DoEvents();
                    PageSetupDialog pageSetupDialog = new PageSetupDialog();
                    // Zero minimum margins and no margin editing keep the zero margins the
                    // constructor gave the shared document.
                    pageSetupDialog.MinMargins = new Margins(0, 0, 0, 0);
                    pageSetupDialog.AllowMargins = false;
                    pageSetupDialog.Document = printDocument;
                    pageSetupDialog.ShowDialog();
                    break;
                case "File.PrintPreview":
                    try
                    {
                        System.Windows.Forms.Application.DoEvents();
                        PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
                        printDocument.PrintController = new StandardPrintController();
                        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVMeteringModuleForm));
                        printPreviewDialog.Document = printDocument;
                        printPreviewDialog.Icon =((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                        // The preview shows one page at a time; it opens maximized if this form is
                        // maximized, otherwise at (20, 20) with this form's width and height.
                        printPreviewDialog.PrintPreviewControl.Columns = 1;
                        printPreviewDialog.PrintPreviewControl.Rows = 1;
                        printPreviewDialog.FormBorderStyle = FormBorderStyle.Sizable;
                        if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
                        {
                            printPreviewDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                        }
                        else
                        {
                            printPreviewDialog.SetBounds(20, 20, this.Width, this.Height);
                        }
                        printPreviewDialog.ShowDialog();
                    }
                    catch
                    {
                    }
                    break;

                case "View.MeteringSettings":
                    ShowMeterSettingsForm();
                    break;

                // A single refresh first leaves continuous mode: the timer is stopped, RefreshMode
                // is set to Stopped and both check marks are cleared, then AskData runs once.
                case "View.Refresh":
                    timer.Stop();
                    settings[(int)LVMeteringSettings.Setting.RefreshMode].Value = LVMeteringSettings.RefreshMode.Stopped;
                    continuousRefreshMenuItem.Checked = false;
                    tsBtnContinuousRefresh.Checked = false;
                    AskData();
                    break;

                case "View.ContinuousRefresh":                    
                    // The menu item's check decides the toggle. The tool strip button has
                    // CheckOnClick, so it has already flipped itself before Click fires; setting
                    // both marks in each branch brings them back in step.
                    if (this.continuousRefreshMenuItem.Checked == true)
                    {
                        timer.Stop();
                        settings[(int)LVMeteringSettings.Setting.RefreshMode].Value = LVMeteringSettings.RefreshMode.Stopped; // on met stop
                        this.continuousRefreshMenuItem.Checked = false;
                        tsBtnContinuousRefresh.Checked = false;
                    }
                    else
                    {
                        settings[(int)LVMeteringSettings.Setting.RefreshMode].Value = LVMeteringSettings.RefreshMode.ContinuousRefresh; // on met metering
                        this.continuousRefreshMenuItem.Checked = true;
                        tsBtnContinuousRefresh.Checked = true;
                        // Started after RefreshMode is set, so the first tick, 100 ms later, runs
                        // with continuous mode already recorded.
                        timer.Start();
                    }
                    break;
                case "View.Layout":
                    // The same layout form instance is shown modally on every call.
                    layoutForm.ShowDialog();
                    break;

                case "Options.AcqSettings":
                    {
                        LVModule module = BrimeVex.GetApp().Module;
                        IFactory factory = module.AcqFactory as IFactory;
                        IEmsDaiController controller = factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index) as IEmsDaiController;

                        // A new dialog each time, filled from the current sampling window and
                        // fundamental frequency and from the controller's AC network.
                        acqSettingsForm = new BrimeVexAcqSettingsForm();
                        acqSettingsForm.SamplingWindow = (LVEmsGlobal.SamplingWindow)module.Settings[(int)LVMeteringSettings.Setting.SamplingWindow].Value;
                        acqSettingsForm.FundamentalFreq = (float)module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].Value;
                        acqSettingsForm.NetworkFreq = controller.GetACNetwork();
                        DialogResult result = acqSettingsForm.ShowDialog();
                        // On OK the two settings are written back, the meters re-initialized and
                        // the status bar rebuilt; any other result changes nothing. The dialog is
                        // disposed in both cases.
                        if (result == DialogResult.OK)
                        {
                            module.Settings[(int)LVMeteringSettings.Setting.SamplingWindow].Value = acqSettingsForm.SamplingWindow;
                            module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].Value = acqSettingsForm.FundamentalFreq;
                            meteringGraphicPanel.InitializeMeters();
                            UpdateStatusBar();
                        }
                        acqSettingsForm.Dispose();
                        break;
                    }

                case "Help.Contents":
                    // Opens the help file named by mHelpProvider.HelpNamespace.
                    Help.ShowHelp(this, mHelpProvider.HelpNamespace);
                    break;

                default:
                    // Unknown ids are only traced.
                    System.Diagnostics.Trace.WriteLine("OnMenuItemClick - Id de menu invalide : " + id);
                    break;
            }
        }

        protected override void OnMenuItemClick(Object sender, EventArgs e)
        {
            // Menu events carry the id in LVModuleMenuEventArgs; the cast throws for any other
            // EventArgs type.
            String id = ((LVModuleMenuEventArgs)e).Id;
            ProcessCommand(id);
        }

        protected override void OnMenuPopUp(Object sender, EventArgs e)
        {
            LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // When the View menu opens, the Metering Settings check mark is set from whether the
            // settings form is currently visible.
            string id = ((LVModuleMenuEventArgs)e).Id;
            switch (id)
            {
                case "View":
                    int i;
                    for (i = 0; i < ((LVModuleMenuEventArgs)e).Item.MenuItems.Count; i++)
                    {
                        if (idProvider.GetId(((LVModuleMenuEventArgs)e).Item.MenuItems[i]) == "View.MeteringSettings")
                        {
                            // Needs meterSettingsForm, which exists once Initialize has run.
                            meteringSettingsMenuItem.Checked = meterSettingsForm.Visible;
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Runs from OnLoad. Each handler is added with +=, so this must run once per form, or
        /// every change would be handled more than once.
        /// </summary>
        protected override void Initialize()
        {
            LVModule module = BrimeVex.GetApp().Module;
            LVMeteringSettings settings = module.Settings as LVMeteringSettings;

            metering = BrimeVex.GetApp();

            LVSetting s = settings[LVMeteringSettings.Setting.NbVisibleRow];
            // Row and column changes both go to OnSettingsChanged, which resizes the form through
            // SetGridSize.
            s.SettingChanged += new EventHandler(this.OnSettingsChanged);

            s = settings[LVMeteringSettings.Setting.NbVisibleColumn];
            s.SettingChanged += new EventHandler(this.OnSettingsChanged);

            // Creates the meter settings form, then hooks the acquisition settings to the status
            // bar.
            InitMeterSettingsForm();
            InitAcqSettingsForm();

            this.meteringGraphicPanel.DockAreas = DockAreas.Document;
            // The panel docks as the document of the dock panel, which the designer sets to
            // DockingSdi.
            this.meteringGraphicPanel.Show(this.dockPanel, DockState.Document);
        }

        /// <summary>
        /// Clamps r to 0..NbRow and c to 0..NbColumn, then sizes the client area at 121 pixels per
        /// meter cell, plus 25, the tool strip's designer height, and the status strip height. For
        /// r = 2, c = 3 and a 22-pixel status strip the client area becomes 363 by 289.
        /// </summary>
        private void SetGridSize(int r, int c)
        {
            if (r > this.meteringGraphicPanel.NbRow)
            {
                r = this.meteringGraphicPanel.NbRow;
            }
            else if (r < 0)
            {
                r = 0;
            }

            if (c > this.meteringGraphicPanel.NbColumn)
            {
                c = this.meteringGraphicPanel.NbColumn;
            }
            else if (c < 0)
            {
                c = 0;
            }

            // 121 * meteringGraphicPanel.NbCol et 121 * meteringGraphicPanel.NbRow
            this.ClientSize = new System.Drawing.Size(c * 121, r * 121 + 25 + statusStrip.Height);

            // If the dock panel ended up shorter than r*121 plus the status strip height, the
            // client height grows by the difference. Continuing the example, a panel 240 high is
            // 24 short of 242 + 22, so the client height becomes 313.
            Size panelSize = this.dockPanel.Size;
            if (panelSize.Height < (r * 121) + statusStrip.Height)
            {
                this.ClientSize = new Size (this.ClientSize.Width,
                    this.ClientSize.Height + (r * 121) - this.dockPanel.Size.Height + statusStrip.Height);

            }
        }

        /// <summary>
        /// Built with the current module index and put in its metering-loading state;
        /// ShowMeterSettingsForm rebuilds it only when it is null or disposed.
        /// </summary>
        private void InitMeterSettingsForm()
        {
            meterSettingsForm = new BrimeVexMeterSettingsForm(this.module9063Index);
            meterSettingsForm.SetMeteringLoading();
        }

        /// <summary>
        /// Creates no form: it only hooks fundamental frequency and sampling window changes to
        /// OnSettingEmsChanged, which rebuilds the status bar; with no module nothing is hooked.
        /// </summary>
        private void InitAcqSettingsForm()
        {
            LVModule module = BrimeVex.GetApp().Module;
            if (module != null)
            {
                module.Settings[(int)LVMeteringSettings.Setting.FundamentalFreq].SettingChanged += new EventHandler(this.OnSettingEmsChanged);
                module.Settings[(int)LVMeteringSettings.Setting.SamplingWindow].SettingChanged += new EventHandler(this.OnSettingEmsChanged);
            }
        }

        private void ShowMeterSettingsForm()
        {
            // Does nothing while the menu item is checked; otherwise the dialog runs modally, OK
            // applies the settings, and SendSettingsForDataTableChanged runs whatever the result.
            if (this.MeteringSettingsMenuItem == false)
            {
                if (this.meterSettingsForm == null)
                {
                    meterSettingsForm = new BrimeVexMeterSettingsForm(this.module9063Index);
                }
                else if (this.meterSettingsForm.IsDisposed == true)
                {
                    meterSettingsForm = new BrimeVexMeterSettingsForm(this.module9063Index);
                }
                
                DialogResult result = meterSettingsForm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.ApplySetting();
                }

                // metering is set in Initialize, so this needs the form to have loaded.
                metering.SendSettingsForDataTableChanged();
            }
        }

        /// <summary>
        /// Re-initializes every meter, then walks the grid row by row; each cell must hold a Meter,
        /// since its column and row are read back from the control.
        /// </summary>
        public void ApplySetting()
        {
            LVModule module = BrimeVex.GetApp().Module;

            meteringGraphicPanel.InitializeMeters();

            for (int i = 0; i < this.meteringGraphicPanel.NbRow; i++)
            {
                for (int j = 0; j < this.meteringGraphicPanel.NbColumn; j++)
                {
                    Meter m = (Meter)this.meteringGraphicPanel.TableLayout.GetControlFromPosition(j, i);
                    System.Drawing.Point pt = new System.Drawing.Point();
                    
                    pt.X = this.meteringGraphicPanel.TableLayout.GetColumn(m);
                    pt.Y = this.meteringGraphicPanel.TableLayout.GetRow(m);

                    LVMeterType meterType;
                    // The meter's position maps to the base index of its settings block; the Type
                    // setting sits at the MeterSetting.Type offset from it.
                    int baseId = this.meteringGraphicPanel.SettingIndexFromPos(pt);
                    meterType = (LVMeterType)module.Settings[baseId + (int)BrimeVexSettings.MeterSetting.Type].Value;
                    // Only torque meters whose current function id is 7 are passed to
                    // SynchronizeTAndPmModes.
                    if (meterType.MeterTypeID == (int)LVEmsGlobal.MeterType.TORQUE
                        && meterType.Functions.CurrentFunctionID == 7)
                    {
                        this.meteringGraphicPanel.SynchronizeTAndPmModes(meterType, m);
                    }
                }
            }

            // ActivatePm runs once, after the whole grid has been walked.
            this.meteringGraphicPanel.ActivatePm();
        }

        private void OnToolstripButtonClick(object sender, EventArgs e)
        {
            // The button's Tag holds the command id; a button without a string Tag throws here.
            string id = (string)((ToolStripButton)sender).Tag;
            ProcessCommand(id);
        }

        /// <summary>
        /// Draws one page: the logo at the top right, the centered title and, depending on
        /// orientation and printedPanel, the meter grid.
        /// </summary>
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // Variables
            string title = Resources.Translation.Strings.Metering;
            RectangleF printArea;
            SolidBrush brush = new SolidBrush(Color.Black);
            Font font = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            string logo;
            Font logoFont;

            int tab = 15;

            // When the visible clip is larger than the page in either direction, the margin bounds
            // are used; otherwise the area runs from the margins to the clip's far edges. With
            // zero margins and an 850 by 1100 clip inside the page, the area is 0, 0, 850, 1100.
            if(e.Graphics.VisibleClipBounds.Width > e.PageBounds.Width ||
                   e.Graphics.VisibleClipBounds.Height > e.PageBounds.Height)
            {
                printArea = new RectangleF(e.MarginBounds.Left,
                e.MarginBounds.Top,
                e.MarginBounds.Width,
                e.MarginBounds.Height);
            }
            else
            {
                printArea = new RectangleF(e.MarginBounds.Left,
                    e.MarginBounds.Top,
                    e.Graphics.VisibleClipBounds.Width - e.MarginBounds.Left,
                    e.Graphics.VisibleClipBounds.Height - e.MarginBounds.Top);
            }

            // Titre & logo
            logo = "A";
            // If the "LVSoft" font is not installed, GDI+ substitutes another font and the name
            // differs. The plain text "RaltaLia" is then drawn instead of the "A" glyph.
            logoFont = new Font("LVSoft", 30, System.Drawing.FontStyle.Regular);
            if (logoFont.Name.ToLower() != "lvsoft")
            {
                logo = "RaltaLia";
            }
            // The logo is right-aligned against printArea.Width at y = 25, measured in whichever
            // font was actually created.
            e.Graphics.DrawString(logo, logoFont, brush, printArea.Width-e.Graphics.MeasureString(logo, logoFont).Width, 25);
            
            // Titre du graphique
            if (title.Length > 0)
            {
                // The title is centered across the print area, 25 units below its top.
                e.Graphics.DrawString(title, font, brush, printArea.Left
                + (printArea.Width - e.Graphics.MeasureString(title, font).Width) / 2,
                printArea.Top +25); 
            }

            // Landscape areas take two calls: the first page carries only the logo and title and
            // asks for another page, and the second repeats the header, prints the meters and ends
            // the job. Portrait areas print everything on one page.
            if (printArea.Width > printArea.Height)
            {
                if (printedPanel == true)
                {
                    // Meters are drawn at a fixed (160, 50) offset, whatever the page size.
                    meteringGraphicPanel.PrintData(e.Graphics, new Point(160, 50));
                    e.HasMorePages = false;
                    printedPanel = false;
                }
                else
                {
                    float height = printArea.Height;
                    float logoHeight = e.Graphics.MeasureString(logo, logoFont).Height;
                    e.HasMorePages = true;
                    printedPanel = true;
                }
            }
            else
            {
                meteringGraphicPanel.PrintData(e.Graphics, new Point(160, 50));
                e.HasMorePages = false;
            }
            // The brush and both fonts are created on every page and disposed here.
            brush.Dispose();
            font.Dispose();
            logoFont.Dispose();
        }

        private void OnTick(object sender, EventArgs e)
        {
            LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            // Each 100 ms tick runs one refresh.
            AskData();
        }

        private void AskData()
        {
            LVModule module = BrimeVex.GetApp().Module;
            LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // Refresh returns an error code instead of throwing; NoError and ErrorNotEnoughInputs
            // keep continuous refresh running, and every other code stops it and clears the check
            // marks.
            LVEmsGlobal.ErrorType result = settings.Refresh();
            switch (result)
            {
                case LVEmsGlobal.ErrorType.NoError:
                case LVEmsGlobal.ErrorType.ErrorNotEnoughInputs:
                    break;
                default:
                    timer.Stop();
                    settings[(int)LVMeteringSettings.Setting.RefreshMode].Value = LVMeteringSettings.RefreshMode.Stopped;
                    this.continuousRefreshMenuItem.Checked = false;
                    tsBtnRefresh.Checked = false;
                    tsBtnContinuousRefresh.Checked = false;
                    break;
            }

            // A code with its own message is shown in a modal box titled Metering; NoError and
            // unlisted codes show nothing.
            switch (result)
            {
                case LVEmsGlobal.ErrorType.ErrorChopperE2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperE2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorFeedbackE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorFeedbackE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorFeedbackI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorFeedbackI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorFeedbackAI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorFeedbackAI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorFeedbackE4I4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorFeedbackE4I4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorRefInputAI1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorRefInputAI1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorChopperAI1AI2AI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorChopperAI1AI2AI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorE3I4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorE3I4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorAI1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorAI1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorThyristorAI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorThyristorAI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectE1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectE1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectE2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectE2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectI1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectI1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPWMRectI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPWMRectI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeE2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeE2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorHomeI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorHomeI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSyncE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSyncE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSyncE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSyncE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComE1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComE1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComE2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComE2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComI1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComI1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorStatComI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorStatComI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSvcE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSvcE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSvcE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSvcE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSvcI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSvcI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorSvcI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorSvcI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmAI1:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmAI1, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmAI2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmAI2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmAI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmAI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmAI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmAI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorPmsmI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorPmsmI4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorGeneratorE2:
                    MessageBox.Show(Resources.Translation.Strings.ErrorGeneratorE2, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorGeneratorE3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorGeneratorE3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorGeneratorE4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorGeneratorE4, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorGeneratorI3:
                    MessageBox.Show(Resources.Translation.Strings.ErrorGeneratorI3, Resources.Translation.Strings.Metering);
                    break;
                case LVEmsGlobal.ErrorType.ErrorGeneratorI4:
                    MessageBox.Show(Resources.Translation.Strings.ErrorGeneratorI4, Resources.Translation.Strings.Metering);
                    break;
                // TooManyInputs also went through the stop branch of the first switch, so
                // continuous refresh is already off when the retry below runs.
                case LVEmsGlobal.ErrorType.ErrorTooManyInputs:
                    MessageBox.Show(Resources.Translation.Strings.ErrorTooManyInputs, Resources.Translation.Strings.Metering);
                    IFactory factory = module.AcqFactory as IFactory;
                    IEmsDaiController controller = factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index) as IEmsDaiController;
                    // Sets 1024 samples per input and halves the sample frequency, for example
                    // 8000 becomes 4000, then rebuilds the status bar and refreshes again inside
                    // this call.
                    controller.SetNbSamplePerInput(1024);
                    controller.SetSampleFrequency(controller.GetSampleFrequency() / 2);
                    this.UpdateStatusBar();
                    // The retry is recursive: another TooManyInputs repeats the message and halves
                    // the frequency again.
                    this.AskData();
                    break;
                case LVEmsGlobal.ErrorType.ErrorNotEnoughInputs:
                    factory = module.AcqFactory as IFactory;
                    controller = factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index) as IEmsDaiController;
                    // The opposite change: 2048 samples per input and double the frequency, for
                    // example 4000 becomes 8000; continuous refresh stays on because the first
                    // switch did not stop it for this code.
                    controller.SetNbSamplePerInput(2048);
                    controller.SetSampleFrequency(controller.GetSampleFrequency() * 2);
                    this.UpdateStatusBar();
                    this.AskData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Scans columns, then the rows within each column, and returns the first control whose
        /// Name matches. With no match it returns the last control scanned, the one in the last
        /// column and row, and it returns null only when the grid has no cells.
        /// </summary>
        private Meter GetMeterFromName(string name)
        {
            Meter m = null;
            for (int i = 0; i < this.MeteringGraphicPanel.NbColumn; i++)
            {
                for (int j = 0; j < this.MeteringGraphicPanel.NbRow; j++)
                {
                    m = (Meter)this.meteringGraphicPanel.TableLayout.GetControlFromPosition(i, j);
                    if (m.Name == name)
                    {
                        return m;
                    }
                }
            }
            return m;
        }

        private void AddRecord(ref System.Collections.ArrayList data, string text, string formattedValue)
        {
            string instrument = BrimeVex.GetApp().GetType().Name;
            LVRecordData record = new LVRecordData();

            float value;
            try
            {
                // Convert.ToSingle parses with the current culture, the same one ToString used in
                // GetTableData, so the text round-trips; text that fails to parse is stored as 0.
                value = Convert.ToSingle(formattedValue);
            }
            catch
            {
                value = 0;
            }
            record = new LVRecordData(instrument, text, value);
            data.Add(record);
        }
        /// <summary>
        /// Methode appeler lorsque un setting a changer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSettingsChanged(Object sender, EventArgs e)
        {
            LVModule module = BrimeVex.GetApp().Module;
            LVMeteringSettings settings = module.Settings as LVMeteringSettings;
            LVSetting s = sender as LVSetting;

            // Either dimension changing resizes with both current values, so a single change still
            // reads the other setting.
            switch (s.Id)
            {
                case (int)LVMeteringSettings.Setting.NbVisibleRow:
                case (int)LVMeteringSettings.Setting.NbVisibleColumn:
                    SetGridSize((int)settings[LVMeteringSettings.Setting.NbVisibleRow].Value,
                        (int)settings[LVMeteringSettings.Setting.NbVisibleColumn].Value);
                    break;


                default:
                    break;
            }
        }

        private void OnSettingEmsChanged(Object sender, EventArgs e)
        {
            LVModule module = BrimeVex.GetApp().Module;
            LVSetting s = sender as LVSetting;

            // Both settings lead to a status bar rebuild, which reads the new values back from the
            // settings.
            switch (s.Id)
            {
                case (int)LVMeteringSettings.Setting.FundamentalFreq:
                    float fundamentalFreq = (float)s.Value;
                    UpdateStatusBar();
                    break;

                case (int)LVMeteringSettings.Setting.SamplingWindow:
                    UpdateStatusBar();
                    break;

                default:
                    break;
            }
        }

        private void LVMeteringModuleForm_Activated(object sender, EventArgs e)
        {
            // The handle is converted through int to uint, so in a 64-bit process a handle beyond
            // 32 bits throws OverflowException.
            Win32.SetWindowPos((uint)(int)base.Handle, -2, 50, 50, 0, 0, 67u);
        }

        private void LVMeteringModuleForm_Deactivate(object sender, EventArgs e)
        {
            // Deactivation makes two calls, first with -1 and then with -2, where activation makes
            // only the -2 call; the position and flag arguments are the same in all three calls.
            Win32.SetWindowPos((uint)(int)base.Handle, -1, 50, 50, 0, 0, 67u);
            Win32.SetWindowPos((uint)(int)base.Handle, -2, 50, 50, 0, 0, 67u);
        }

        private void LVMeteringModuleForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before closing, the app's parent window is activated and given focus; ToInt32 throws
            // if that handle does not fit in 32 bits.
            IntPtr parent = BrimeVex.GetApp().GetWndParent();
            Win32.SetActiveWindow(parent.ToInt32());
            Win32.SetFocus(BrimeVex.GetApp().GetWndParent().ToInt32());
        }

        #endregion
    }
}
