/*
 * Runs a settings dialog for 18 meters whose configuration sits in the application's settings
 * collection, one five-setting block per meter holding its type, position, on flag and zero-center
 * flag. The meter combo box picks a block, and handlers cascade through the type list, function
 * list, mode and scale controls, writing each change straight into the live settings; Cancel
 * reloads them and OK or Apply saves them. Type list items serve as shared templates: AI-channel,
 * units and sampling-window changes rebuild functions on them, then give each affected meter a
 * clone that keeps its function, mode, units and label.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
	/// Summary description for BrimeVexMeterSettingsForm.
	/// </summary>
	public class BrimeVexMeterSettingsForm : LVForm
    {

        /// <summary>
        /// Sampling window the voltage, current and power-factor templates were built with;
        /// OnSettingChanged compares the new setting value against it and only rebuilds those
        /// templates when the two differ.
        /// </summary>
        private int samplingWindow = 0;
        /// <summary>
        /// Passed to the torque and Pm modes and to the Clone(unitsType) calls in UpdateAI,
        /// UpdatePm and UpdateEfficiency; only UnitsChanged sets it.
        /// </summary>
        private int unitsType = 0; // 0 = 60 Hz ; 1 = 50 Hz
        /// <summary>
        /// Meter type ID saved for the selected meter when the type list selection last changed;
        /// ApplyChanges compares it with the current selection to tell whether the type was
        /// changed.
        /// </summary>
        private int lastMeterType;
        /// <summary>
        /// Function ID saved for the selected meter when the function list selection last changed;
        /// ApplyChanges maps it back to a list index with GetFunctionIndex for its comparison.
        /// </summary>
        private int lastFunction;
        /// <summary>
        /// Set by SetMeteringLoading and cleared at the end of the next AIChanged call, so the
        /// forced torque and speed meter types are applied only once per load.
        /// </summary>
        private bool meteringLoading = false; // dirty flag to update ALL meters

        // Events
        // Event raised when the settings form (this) wants the MainForm
        // to recompute all metrics and refresh.
        public static event LVMeteringGraphicPanel.RefreshOnModeChange modeChange;

        /// <summary>
        /// One AI type value per AI channel, eight channels. RefreshAIFunctionTypes reads it as the
        /// previous state before replacing it with the caller's array, and each value indexes the
        /// nine-slot replacement array there, so values must stay in 0 to 8.
        /// </summary>
        private int[] aiTypes = { 0, 0, 0, 0, 0, 0, 0, 2 };
        /// <summary>
        /// Handed to the frequency function when InitializeTypeListBox builds the type templates.
        /// </summary>
        protected int module9063Index;

        private System.ComponentModel.IContainer components = null;
        private LVLabel meterLabel;
        private LVLabel labelLabel;
        private LVLabel modeLabel;
        private LVLabel scaleLabel;
        private LVLabel typeLabel;
        private LVLabel inputLabel;
        private LVComboBox meterComboBox;
        private LVTextBox labelTextBox;
        private LVComboBox modeComboBox;
        private LVComboBox scaleComboBox;
        private LVListBox typeListBox;
        private LVListBox functionListBox;
        private LVGroupBox displayGroupBox;
        private LVRadioButton digitalRadioButton;
        private LVRadioButton analogRadioButton;
        private LVCheckBox onCheckBox;
        private LVCheckBox centerCheckBox;
        private LVButton applyButton;
        private LVButton cancelButton;
        private LVButton okButton;
        private LVButton helpButton;
        private LVLanguagePropertyProvider languageProvider;

        #region Constructors and Destructors

        /// <summary>
        /// Only builds the controls: Initialize is not called, so the meter and type lists stay
        /// empty and the sampling-window handler is not attached.
        /// </summary>
        public BrimeVexMeterSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor specifying the index of the module.
        /// </summary>
        /// <param name="moduleIndex">Index of the module used by the frequency function.</param>
        public BrimeVexMeterSettingsForm(int moduleIndex)
        {
            // Stored before InitializeComponent and Initialize because InitializeTypeListBox,
            // reached through Initialize, reads it when building the frequency type.
            module9063Index = moduleIndex;
            // This call is required by the Win Form Designer.
            InitializeComponent();
            // Must follow InitializeComponent, since Initialize fills the controls it creates and
            // selects the first meter.
            Initialize();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit dispose, not from a finalizer
            // pass.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the units type (0 = 60 Hz ; 1 = 50 Hz).
        /// </summary>
        public int UnitsType
        {
            get { return unitsType; }
        }

        /// <summary>
        /// Gets the type listbox.
        /// </summary>
        public LVListBox TypeListBox
        {
            // Returns the live list; its items are the same template objects that the AI, units
            // and sampling-window updates modify.
            get { return typeListBox; }
        }

        #endregion

        #region By Event

        /// <summary>
        /// Called when one or more AI signals have been modified.
        /// </summary>
        /// <param name="types"></param>
        public void AIChanged(int[] types)
        {
            // Receives the type of each of the eight AI channels, so types must hold at least
            // eight entries; indexes 6 and 7 are read directly.
            LVCommonSettings settings = BrimeVex.GetApp().Module.Settings;
            LVMeterEmsType newType = null;
            // Start of each meter's five-setting block, 6 + 5 * i for i = 0..17. For example,
            // meterBlockStarts[15] = 81, so its type setting is 83; meterBlockStarts[16] = 86 gives 88.
            int[] meterBlockStarts = new int[]{ 6, 11, 16, 21, 26, 31, 36, 41, 46, 51, 56, 61, 66, 71, 76, 81, 86, 91 };

            // Only during a metering load: meters 16 and 17 (block starts at index 15 and 16) are
            // forced to torque or speed before the AI templates are rebuilt, so the rebuild below
            // recognizes them by type.
            if (meteringLoading)
            {
                if (types[6] == (int)LVEmsGlobal.AITypeEnum.torqueCCWSensorAI) // CH7 AI is connected to a torque sensor PCS or PCM.
                {
                    newType = new LVMeterEmsType(Resources.Translation.Strings.LKEY_80, (int)LVEmsGlobal.MeterType.TORQUE, new LVMeterTorqueFunction());
                    // Writes the new type into the Type slot of block 15, replacing whatever type
                    // that meter had.
                    settings[meterBlockStarts[15] + (int)BrimeVexSettings.MeterSetting.Type].Value = newType;
                    // ID 7 matches the ID GetMeterTypeFullyLoaded gives an AI on channel index 6,
                    // since it uses 1 + ai.
                    newType.Functions.CurrentFunctionID = 7;
                }

                if (types[7] == (int)LVEmsGlobal.AITypeEnum.rotatingSpeedAI) // CH8 AI is connected to a rotating speed.
                {
                    newType = new LVMeterEmsType(Resources.Translation.Strings.LKEY_81, (int)LVEmsGlobal.MeterType.SPEED, new LVMeterSpeedFunction());
                    settings[meterBlockStarts[16] + (int)BrimeVexSettings.MeterSetting.Type].Value = newType;
                    // ID 8 is 1 + 7, the ID the speed function for channel index 7 receives in
                    // GetMeterTypeFullyLoaded.
                    newType.Functions.CurrentFunctionID = 8;
                }
            }

            // Swaps AI-derived functions on the templates and rewrites the affected meters; its
            // last pass copies each meter's old function ID onto the rebuilt type, which is why
            // the IDs are set again below.
            RefreshAIFunctionTypes(types);

            // Reasserts functions 7 and 8 on the stored types after the rebuild, which may have
            // replaced those settings with fresh clones.
            if (meteringLoading)
            {
                if (types[6] == (int)LVEmsGlobal.AITypeEnum.torqueCCWSensorAI) // CH7 AI is connected to a torque sensor PCS or PCM.
                {
                    ((LVMeterEmsType)settings[meterBlockStarts[15] + (int)BrimeVexSettings.MeterSetting.Type].Value).Functions.CurrentFunctionID = 7;
                }

                if (types[7] == (int)LVEmsGlobal.AITypeEnum.rotatingSpeedAI) // CH8 AI is connected to a rotating speed.
                {
                    ((LVMeterEmsType)settings[meterBlockStarts[16] + (int)BrimeVexSettings.MeterSetting.Type].Value).Functions.CurrentFunctionID = 8;
                }

                // Cleared here so later AI changes leave meters 16 and 17 as the user set them.
                meteringLoading = false;
			}

			// Runs after the AI rebuild so the torque, Pm and efficiency templates see the new
			// aiTypes.
			UpdateAI();
		}

		/// <summary>
		/// Set meteringLoading = true;
		/// </summary>
		public void SetMeteringLoading()
		{
			// Call before the AIChanged that follows a metering load, so that call forces the
			// torque and speed meter types once.
			meteringLoading = true;
		}

		/// <summary>
		/// Called to change the units type (0 = 60 Hz ; 1 = 50 Hz).
		/// </summary>
		/// <param name="units"></param>
		public void UnitsChanged(int units)
		{
			// The units are stored first because UpdateAI builds torque and Pm modes from
			// unitsType.
			this.unitsType = units;
			this.UpdateAI();
		}

		#endregion

		#region Translation / Language

		/// <summary>
		/// Gets the resource manager.  Used by the main form to do dynamic translation.
		/// </summary>
		/// <returns></returns>
		public ResourceManager GetRessMgr()
		{
			// Looks up the translation resources of the assembly that holds this form.
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}


		/// <summary>
		/// Translate the settings form to a certain language.
		/// </summary>
		/// <param name="language"></param>
		public void Translate(string language)
		{
			LVLanguage.SetLanguage(language);
		}

		/// <summary>
		/// Translates all components of the settings form.
		/// </summary>
		public override void OnTranslate(Object sender, EventArgs e)
		{
			// The base handler runs first; the explicit keys below then set each control's text in
			// the current language.
			base.OnTranslate(sender, e);

			Type strings = typeof(Strings);

			// Each call assigns the Text property from the named key of the Strings resource
			// class.
			LVThreadSafe.SetPropertyFromResKey(meterLabel, strings, "LKEY_108", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(labelLabel, strings, "LKEY_56", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(modeLabel, strings, "LKEY_57", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(scaleLabel, strings, "LKEY_58", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(typeLabel, strings, "LKEY_59", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(inputLabel, strings, "LKEY_60", "Text", null);

			LVThreadSafe.SetPropertyFromResKey(displayGroupBox, strings, "LKEY_61", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(analogRadioButton, strings, "LKEY_63", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(digitalRadioButton, strings, "LKEY_62", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(onCheckBox, strings, "LKEY_64", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(centerCheckBox, strings, "LKEY_65", "Text", null);

			LVThreadSafe.SetPropertyFromResKey(applyButton, strings, "LKEY_66", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(cancelButton, strings, "LKEY_67", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(okButton, strings, "LKEY_68", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(helpButton, strings, "LKEY_69", "Text", null);

			// The form title uses a named key rather than a numbered one.
			LVThreadSafe.SetPropertyFromResKey(this, strings, "MeterSettings", "Text", null);

            // Type names are read from resources at construction, so the templates are rebuilt to
            // pick up the new language; this also drops any AI functions added to them earlier.
            InitializeTypeListBox();

			// redo AI groups
            BrimeVex.GetApp().AskAI();	
		}

        /// <summary>
        /// Call this to select a meter on this meter configuration form.
        /// </summary>
        /// <param name="meterPosition"></param>
        public void SelectMeter(Point meterPosition)
        {
            // Maps a grid cell to the meter enum value shown in the combo box.
            BrimeVexSettings settings = (BrimeVexSettings)BrimeVex.GetApp().Module.Settings;
            LVEmsGlobal.MeterName meter = settings.GetMeterIDFromPosition(meterPosition);
            // Selecting the item raises SelectedIndexChanged, which loads that meter's block into
            // the controls through UpdateMeter.
            meterComboBox.SelectedItem = meter;
        }

        public int FindIndexMeterType(int meterTypeID)
        {
            // Linear search by MeterTypeID rather than position, because OnSettingChanged replaces
            // items in place; returns -1 when no template has the ID, and callers that index Items
            // with the result then throw.
            for (int i = 0; i < typeListBox.Items.Count; i++)
            {
                if (((LVMeterEmsType)typeListBox.Items[i]).MeterTypeID == meterTypeID)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region By User

        /// <summary>
		/// Private method for initialization.
		/// </summary>
		private void Initialize()
		{
			// Without a module the settings hookup is skipped and samplingWindow stays 0.
			LVModule appModule = BrimeVex.GetApp().Module;

			//---------------------------------------------------------
			// If not initializing while translating in Designer,
			// need to do some things.
			if (appModule != null)
			{
				// Only the sampling-window setting is watched here; OnSettingChanged ignores other
				// senders anyway.
				appModule.Settings[(int)BrimeVexSettings.EmsSetting.SamplingWindow].SettingChanged += new EventHandler(OnSettingChanged);

				// Cached before InitializeTypeListBox so the voltage, current and power-factor
				// templates are built with the current window.
				samplingWindow = (int)appModule.Settings[(int)BrimeVexSettings.EmsSetting.SamplingWindow].Value;
			}

            // Both lists must be filled before the first meter is selected, since UpdateMeter
            // indexes the type list.
            InitializeMeterComboBox();
			InitializeTypeListBox();

			// Raises the combo box handler, loading the first meter's settings into every control.
			meterComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Initializes Meter CombBox
		/// </summary>
		private void InitializeMeterComboBox()
		{
			// Items now represented by underlying enum customized to provide description text.
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaL1);
			// Handlers cast the selected item to int and use it as the meter's block number, so
			// each enum value here must be that meter's block index, 0 to 17, matching the 18-pass
			// loops elsewhere.
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaL2);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaL3);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaI1AI);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaDC);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IaI2AI);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbL1);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbL2);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbL3);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbV1AI);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbIn);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbIr);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbVdc);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbTorque);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbSpeed);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbAvailable1);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbAvailable2);
			meterComboBox.Items.Add(LVEmsGlobal.MeterName.IbAvailable3);
		}

		/// <summary>
		/// Initializes the type listbox.
		/// </summary>
		private void InitializeTypeListBox()
		{
            // Cleared first so repeated calls, as from OnTranslate, rebuild rather than append.
            typeListBox.Items.Clear();
			// Each template's MeterTypeID equals its list position (0 to 14); UpdateMeter and
			// BuildFunctions index Items by type ID and rely on this.
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_71, 0, new LVMeterNoneFunction()));
			// Voltage, current and power factor take the sampling window, so OnSettingChanged
			// rebuilds these three when it changes.
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_72, 1, new LVMeterVoltageFunction(samplingWindow)));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_73, 2, new LVMeterCurrentFunction(samplingWindow)));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_74, 3, new LVMeterPowerFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_75, 4, new LVMeterEfficiencyFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_76, 5, new LVMeterImpedanceFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_77, 6, new LVMeterPowerFactorFunction(samplingWindow)));
			// The frequency type is the only one built with the module index.
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_78, 7, new LVMeterFrequencyFunction(module9063Index)));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_79, 8, new LVMeterEnergyFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.ReactivePowerIntegral, 9, new LVMeterReactivePowerIntegralFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_80, 10, new LVMeterTorqueFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_81, 11, new LVMeterSpeedFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_82, 12, new LVMeterRatioFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_83, 13, new LVMeterPhaseAngleFunction()));
			typeListBox.Items.Add(new LVMeterEmsType(Resources.Translation.Strings.LKEY_84, 14, new LVMeterPhaseShiftFunction()));
		} 

		/// <summary>
		/// Called when the user selects an item in the Meter combo box.  Updates
		/// controls with corresponding settings.
		/// </summary>
		private void OnMeterComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
            // The enum value is used as the meter index for the settings block.
            UpdateMeter((int)meterComboBox.SelectedItem);
		}

        private void UpdateMeter(int index)
        {
            // The metering part of the settings is organized in a linear fashion
            // based on the type of meter. Once we know which meter the users wants,
            // we can find the specific offset for the rest of the settings by doing 
            // the following : 6 + (5 * index) + offset.

            int m;
            LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // Start of the meter's block; for example index 3 gives BASE_METER_M1_SETTING + 15,
            // and each MeterSetting value is an offset from there.
            m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);

            // Update the type.
            index = m + (int)BrimeVexSettings.MeterSetting.Type;
            // The stored type for this meter, distinct from the template of the same ID in the
            // list.
            LVMeterEmsType type = ((LVMeterEmsType)activeSettings[index].Value);

            LVFunction function = ((LVMeterEmsType)activeSettings[index].Value).GetCurrentFunction();
            // Copies the meter's current function onto the template so the function list built
            // from it starts on the same function.
            index = ((LVMeterEmsType)activeSettings[index].Value).Functions.CurrentFunctionIndex;
            ((LVMeterEmsType)typeListBox.Items[type.MeterTypeID]).Functions.CurrentFunctionIndex = index;

            // Changing the selection raises OnTypeListBoxSelectedIndexChanged, which rebuilds the
            // function list; selecting the same index again does not raise it.
            typeListBox.SelectedIndex = type.MeterTypeID;

            // If a different function is selected, choosing the stored one raises the function
            // handler, which also sets the label; otherwise only the label needs refreshing.
            if (functionListBox.SelectedItem != null && ((LVFunction)functionListBox.SelectedItem).FunctionID != function.FunctionID)
            {
                functionListBox.SelectedIndex = GetFunctionIndex(function.FunctionID);
            }
            else
            {
                this.labelTextBox.Text = function.Label;
            }

            // Only the digital button has a handler, so a change of display type reaches
            // OnDigitalRadioButtonCheckedChanged through this line.
            digitalRadioButton.Checked = ((function.Modes.CurrentType == DeviceType.DigitalPanel) ? true : false);
            analogRadioButton.Checked = ((function.Modes.CurrentType == DeviceType.AnalogPanel) ? true : false);

            // Setting the mode raises OnModeComboBoxSelectedIndexChanged when the index changes,
            // which rebuilds the scale list.
            modeComboBox.SelectedIndex = function.CurrentModeIndex;

            // Digital meters always show the first scale entry; analog ones restore the stored
            // units index when it falls inside the list.
            if (digitalRadioButton.Checked)
            {
                scaleComboBox.SelectedIndex = 0;
            }
            else
            {
                index = function.Modes.CurrentUnits.CurrentUnitIndex;
                if (index >= 0 && index < this.scaleComboBox.Items.Count)
                {
                    scaleComboBox.SelectedIndex = index;
                }
            }

            index = m + (int)BrimeVexSettings.MeterSetting.On;
            // The On and Center_0 slots hold bool values; setting the check boxes writes them back
            // through their own handlers.
            onCheckBox.Checked = (bool)activeSettings[index].Value;

            index = m + (int)BrimeVexSettings.MeterSetting.Center_0;
            centerCheckBox.Checked = (bool)activeSettings[index].Value;
        }

        /// <summary>
        /// Called when the user selects an item in the Type listbox.
        /// </summary>
        private void OnTypeListBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateTypeListBox();
        }

        private void UpdateTypeListBox()
        {
            int m, index;
            LVMeterEmsType type;
            LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // The selected meter's enum value is its block index.
            index = (int)meterComboBox.SelectedItem;

            m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
            // Recorded before any change below so ApplyChanges can tell whether the user changed
            // the type.
            lastMeterType = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).MeterTypeID;

            // Nothing to do with no selection, as after the list is cleared.
            if (typeListBox.SelectedIndex < 0 || typeListBox.SelectedIndex >= typeListBox.Items.Count)
            {
                return;
            }
            // A clone, so the meter gets its own copy and later edits do not touch the shared
            // template.
            type = ((LVMeterEmsType)typeListBox.Items[typeListBox.SelectedIndex]).Clone();

            if (type == null)
            {
                throw new Exception("Invalid meter type.");
            }

            // The function list is rebuilt from the template with this ID before a function is
            // selected in it.
            BuildFunctions(type.MeterTypeID);

            // Check if something changed
            if (type.MeterTypeID != ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).MeterTypeID)
            {
                // A different type replaces the meter's stored type and the first function is
                // selected, which raises the function handler.
                activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value = type;
                if (functionListBox.Items.Count >= 0)
                {
                    functionListBox.SelectedIndex = 0;
                }
            }
            else
            {
                // Need to update the functuionListBox selection index anyways
                // because it is flattened when the tab change order (METERS - SCHEMATIC - METERS)
                index = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().FunctionID;
                // Same type: the stored function is reselected by ID, since list positions can
                // differ from function IDs.
                functionListBox.SelectedIndex = GetFunctionIndex(index);
            }
        }

        /// <summary>
        /// Called when the user selects an item in the Function listbox.
        /// </summary>
        private void OnFunctionListBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list raising the event, which is functionListBox.
            LVListBox lb = (LVListBox)sender;
            int savedTypeID;
            LVFunction newFunction;

            LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            LVMeterEmsType existingType = (LVMeterEmsType)typeListBox.SelectedItem;
            int index = (int)meterComboBox.SelectedItem;
            int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
            // Recorded before any change below for ApplyChanges' unchanged-function check.
            lastFunction = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).Functions.CurrentFunctionID;

            if (lb.SelectedIndex < 0 || lb.SelectedIndex >= lb.Items.Count)
            {
                return;
            }

            newFunction = (LVFunction)lb.SelectedItem;
            // The mode list must be filled before a mode index is selected below.
            BuildMode();

            index = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).Functions.CurrentFunctionID;
            savedTypeID = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).MeterTypeID;

            // A type change, or a different function within the same type, is treated as a new
            // choice: the display type follows the radio buttons and mode resets to 0.
            if (existingType.MeterTypeID != savedTypeID || newFunction.FunctionID != index)
            {
                ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).Functions.CurrentFunctionID = newFunction.FunctionID;

                // The list function takes the current radio state so SyncControls and BuildScale
                // read the right display type.
                newFunction.Modes.CurrentType = (digitalRadioButton.Checked ? DeviceType.DigitalPanel : DeviceType.AnalogPanel);
                labelTextBox.Text = newFunction.Label;

                if (analogRadioButton.Checked)
                {
                    ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Modes.CurrentType = DeviceType.AnalogPanel;
                }
                else
                {
                    ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Modes.CurrentType = DeviceType.DigitalPanel;
                }

                if (modeComboBox.Items.Count >= 0)
                {
                    // Resets to the first mode, which raises the mode handler and rebuilds the
                    // scale list.
                    modeComboBox.SelectedIndex = 0;
                }
            }
            else
            {
                // Same type or function. Lets update the mode and unit anyways because this
                // part will be the same between in and out of the metering section. 
                newFunction.Modes.CurrentType = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Modes.CurrentType;
                // Unchanged function: the stored display type, label and mode are restored rather
                // than reset.
                labelTextBox.Text = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Label;

                index = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().CurrentModeIndex;
                // Guards against a stored mode index outside the rebuilt mode list.
                if (index >= 0 && index < this.modeComboBox.Items.Count)
                {
                    modeComboBox.SelectedIndex = index;
                }
            }

            // Enables or disables the mode, scale and display controls for the newly selected
            // function.
            SyncControls();
        }

        /// <summary>
        /// Called when the user selects an item in the Mode combo box.
        /// </summary>
        private void OnModeComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            LVFunction function;
            int index = (int)meterComboBox.SelectedItem;
            int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
            LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            // The function comes from the stored type, not the list, so comparing indexes tells a
            // user change from a reload.
            function = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction();

            if (function == null)
            {
                throw new Exception("Invalid meter function while changing mode.");
            }

            // A new mode resets the scale to its first entry and is written into both the list
            // function and the stored one.
            if (((LVComboBox)sender).SelectedIndex != function.CurrentModeIndex)
            {
                ((LVFunction)functionListBox.SelectedItem).CurrentModeIndex = ((LVComboBox)sender).SelectedIndex;
                // Runs after the list function's mode is set, since BuildScale reads units from
                // that function.
                BuildScale();

                if (scaleComboBox.Items.Count >= 0)
                {
                    scaleComboBox.SelectedIndex = 0;
                }

                // Points at the Type slot of the meter's block.
                index = m + (int)BrimeVexSettings.MeterSetting.Type;
                ((LVMeterEmsType)activeSettings[index].Value).Functions.GetCurrentFunction().CurrentModeIndex = ((LVComboBox)sender).SelectedIndex;
            }
            else
            {
                ((LVFunction)functionListBox.SelectedItem).CurrentModeIndex = ((LVComboBox)sender).SelectedIndex;
                // Same mode: the scale list is rebuilt and the stored units index restored when it
                // is in range.
                BuildScale();
                index = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().CurrentUnitsIndex;

                if (index >= 0 && index < this.scaleComboBox.Items.Count)
                {
                    scaleComboBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Called when the user selects an item in the Scale combo box.
        /// </summary>
        private void OnScaleComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            LVFunction function;
            int index = (int)meterComboBox.SelectedItem;
            int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
            LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

            function = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction();

            if (function == null)
            {
                throw new Exception("Invalid meter function while changing scale.");
            }

            // Writes only when the index differs from the stored one, so restoring a saved scale
            // does not rewrite it.
            if (((LVComboBox)sender).SelectedIndex != function.CurrentUnitsIndex)
            {
                ((LVFunction)functionListBox.SelectedItem).CurrentUnitsIndex = ((LVComboBox)sender).SelectedIndex;
                index = m + (int)BrimeVexSettings.MeterSetting.Type;
                ((LVMeterEmsType)activeSettings[index].Value).Functions.GetCurrentFunction().CurrentUnitsIndex = ((LVComboBox)sender).SelectedIndex;
            }
        }

        /// <summary>
		/// Sincronises the controls in the form.
		/// This method must be called each time the current function, mode or scale change.
		/// </summary>
		private void SyncControls()
		{
            // Reads the function selected in the list; callers run this after the function list
            // has a selection.
            LVFunction f = (LVFunction)functionListBox.SelectedItem;
			// Allow control enabling/disabling changes according to function selected.
            if (f.Modes.GetType() == Type.GetType("RaltaLia.GarmeTec.BrimeVex.MeterModeNone"))
			{
                // Disable
				modeComboBox.Enabled = false;
				// A function whose modes are of the none type has nothing to configure, so every
				// display control is disabled and the method returns.
				scaleComboBox.Enabled = false;
				displayGroupBox.Enabled = false;
				onCheckBox.Enabled = false;
				centerCheckBox.Enabled = false;
				return;
			}

            // Analog meters enable mode and scale only when there is a real choice; for example a
            // single mode item leaves the mode box disabled.
            if (f.Modes.CurrentType == DeviceType.AnalogPanel)
			{
				// See if need to disable modeComboBox
                if (modeComboBox.Items.Count <= 1)
                {
                    modeComboBox.Enabled = false;
                }
                else
                {
                    modeComboBox.Enabled = true;
                }

                // See if need to disable scaleComboBox
                if (scaleComboBox.Items.Count <= 1)
                {
                    scaleComboBox.Enabled = false;
                }
                else
                {
                    scaleComboBox.Enabled = true;
                }
               
				// Analog display allows the zero-center option, which digital display disables.
				displayGroupBox.Enabled = true;
                onCheckBox.Enabled = true;
                centerCheckBox.Enabled = true;
                // Keeps the radio buttons in step with the function; the change can raise the
                // digital button's handler.
                analogRadioButton.Checked = true;
			}
			else 
			{
                // See if need to disable modeComboBox
                if (modeComboBox.Items.Count <= 1)
                {
                    modeComboBox.Enabled = false;
                }
                else
                {
                    modeComboBox.Enabled = true;
                }

				// Digital meters have no selectable scale.
				scaleComboBox.Enabled = false;
                displayGroupBox.Enabled = true;
				onCheckBox.Enabled = true;
				centerCheckBox.Enabled = false;
				// Marks digital as the checked button.
				digitalRadioButton.Checked = true;
			}
		}

		/// <summary>
		/// Closes the form.
		/// </summary>
		private void OnClose(object sender, FormClosingEventArgs e)
		{
			// Tells the main form the settings window is no longer open.
			LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
			mf.MeteringSettingsMenuItem = false;

			// A close by the user is handled as Cancel, discarding unsaved edits; other close
			// reasons skip that.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Reuses the Cancel handler so both paths reload settings in the same way.
				OnCancelButtonClick(cancelButton, new EventArgs());
			}
		}
		
		/// <summary>
		/// Builds the currently available list of functions for a given meter type.
		/// </summary>
        /// <param name="meterTypeID"></param>
        private void BuildFunctions(int meterTypeID)
        {
            LVFunction f;
            LVMeterEmsType mt;

            // The type ID doubles as the list index; an out-of-range ID leaves the function list
            // as it was.
            if (meterTypeID >= 0 && meterTypeID < typeListBox.Items.Count)
            {
                mt = (LVMeterEmsType)typeListBox.Items[meterTypeID];
                functionListBox.Items.Clear();
                // Walks every function slot of the template.
                for (int i = 0; i < mt.Functions.Functions.GetLength(0); i++)  // GetLength gets the length of the 1st dimension only
                {
                    f = mt.Functions.GetFunctionFromIndex(i);
                    // Empty slots are skipped, so list positions can differ from slot numbers;
                    // GetFunctionIndex maps IDs back to positions.
                    if (f != null)
                    {
                        functionListBox.Items.Add(f);
                    }
                }
            }
        }

        /// <summary>
		/// Builds the mode list of the selected function.
		/// </summary>
		private void BuildMode()
		{
			LVFunction f;
			// Reads the function currently selected in the function list.
			f = (LVFunction)functionListBox.SelectedItem;
			modeComboBox.Items.Clear();
			// A function with no modes leaves the mode list empty.
			if (f.Modes != null)
			{
				for (int i = 0; i < f.Modes.Modes.Length; i++)
				{
					modeComboBox.Items.Add(f.Modes.Modes[i]);
				}
			}
		}
		
		/// <summary>
		/// Builds the scale list of the selected function.
		/// </summary>
		private void BuildScale()
		{
			LVFunction f;
			// Reads the selected function; with none selected the scale list is left empty.
			f = (LVFunction) functionListBox.SelectedItem;
			scaleComboBox.Items.Clear();

			if (f != null && f.Modes != null)
			{
				// The scale entries are the unit names the function's modes report.
				string[] deviceUnits = f.Modes.DeviceUnits; 

				foreach (string deviceUnit in deviceUnits)
				{
					scaleComboBox.Items.Add(deviceUnit);
				}
			}
		}

		/// <summary>
		/// Called when the cancel button is clicked.
		/// </summary>
		private void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			//Cancels any changes that have been made while the dialog is open.
            activeSettings.ReloadSettings();

			//To make sure settings file match current settings after load.
			//This resets settings that we hadn't validated yet.
			if (mf != null)
			{
				//Only if there is a mainform yet...
				mf.MeteringGraphicPanel.InitializeMeters();
			}

			//Must close the dialog.
			DialogResult = DialogResult.Cancel;
			// The form is hidden rather than closed so the same instance can be shown again.
			Hide();
		}

		/// <summary>
		/// Applies the changes.
		/// </summary>
		private void OnApplyButtonClick(object sender, System.EventArgs e)
		{
            // Fetches the main form so it can apply the saved settings after ApplyChanges.
            LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
			// Settings are saved before the main form applies them.
			ApplyChanges();
		    mf.ApplySetting();
		}

		/// <summary>
		/// Called when the ok button is clicked.
		/// </summary>
		private void OnOkButtonClick(object sender, System.EventArgs e)
		{
			// Same save as Apply, then the dialog is hidden with an OK result.
			ApplyChanges();
			DialogResult = DialogResult.OK;
			Hide();
		}

		/// <summary>
		/// Applies changes.
		/// </summary>
		private void ApplyChanges()
		{
			// Works on the meter currently selected in the combo box.
			LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			// Start of the selected meter's settings block.
			int m = BrimeVexSettings.BASE_METER_M1_SETTING + ((int)meterComboBox.SelectedItem * 5);
            // The Position slot holds the meter's grid cell.
            Point p = (Point)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Position].Value;

            // The control shown in that cell of the main panel's table layout, treated as a Meter.
            Meter toDelete = (Meter)mf.MeteringGraphicPanel.TableLayout.GetControlFromPosition(p.X, p.Y);
            // Unchanged type and function: the panel is told to refresh the meter in place;
            // otherwise the meter's precision and value are reset. lastFunction is an ID, so it is
            // mapped to a list index first.
            if (typeListBox.SelectedIndex == lastMeterType && functionListBox.SelectedIndex == GetFunctionIndex(lastFunction))
			{
                // The static event is subscribed only for this call and unsubscribed after, so the
                // panel handler is not added again on each apply.
                modeChange += mf.MeteringGraphicPanel.OnMeterSettingChanged;
                if (modeChange != null)
                {
                    modeChange(toDelete, new MeterEventArgs());
                }
                modeChange -= mf.MeteringGraphicPanel.OnMeterSettingChanged;
			}
		    else
            {
                // Resets the displayed meter's precision and value after a type or function
                // change.
                toDelete.Precision = "#0.000";
                toDelete.Value = 0;
			}

            ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Label = labelTextBox.Text;

            // Saving happens under a lock on the settings object, as in OnShow.
            lock (activeSettings)
            {
                activeSettings.SaveSettings();
            }
		}

		/// <summary>
		/// Called when the help button is clicked.
		/// </summary>
		private void OnHelpButtonClick(object sender, System.EventArgs e)
		{
			// Opens the help file configured on the form's help provider.
			Help.ShowHelp(this, mHelpProvider.HelpNamespace);
		}

		/// <summary>
		/// Called when the user clicks on one of the radio button in the
		/// digital/analog groupbox and changes the display type of the meter.
		/// </summary>
		private void OnDigitalRadioButtonCheckedChanged(object sender, System.EventArgs e)
		{
			// The meter index selects the settings block whose function is updated.
			int index = (int)meterComboBox.SelectedItem;
			int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            // Whether the stored function was digital before this change; compared below to decide
            // whether to keep the scale.
            bool wasDigital = false;
            LVFunction fnc = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction();
            // Read from the stored type, not from the list item the handler changes below.
            if (fnc.Modes.CurrentType == DeviceType.DigitalPanel)
            {
                wasDigital = true;
            }

			// Runs on both check and uncheck of the digital button, since checking analog unchecks
			// it.
			if (((LVRadioButton)sender).Checked)
			{
				((LVFunction)functionListBox.SelectedItem).Modes.CurrentType = DeviceType.DigitalPanel;
				BuildScale();
			}
			else
			{
				((LVFunction)functionListBox.SelectedItem).Modes.CurrentType = DeviceType.AnalogPanel;
				BuildScale();
			}

			// Runs after BuildScale so the enabled state reflects the rebuilt scale list.
			SyncControls();

			// A real switch between digital and analog resets the scale to its first entry;
			// otherwise the stored units index is restored when it is in range.
			if (((LVRadioButton)sender).Checked != wasDigital)
			{
				if (scaleComboBox.Items.Count >= 0)
				{
					scaleComboBox.SelectedIndex = 0;
				}
			}
			else
			{
				// The stored units index for the meter's current function.
				index = ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().CurrentUnitsIndex;

				if (index >= 0 && index < this.scaleComboBox.Items.Count)
				{
					scaleComboBox.SelectedIndex = index;
				}
			}

            ((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Modes.CurrentType = ((LVFunction)functionListBox.SelectedItem).Modes.CurrentType;
		}

		/// <summary>
		/// Called when the user clicks on the on checkbox.
		/// </summary>
		private void OnOnCheckBoxCheckedChanged(object sender, System.EventArgs e)
		{
			int index = (int)meterComboBox.SelectedItem;
			int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			// Written into the live settings at once; Cancel discards it and OK or Apply saves it.
			activeSettings[m + (int)BrimeVexSettings.MeterSetting.On].Value = onCheckBox.Checked;
		}

		/// <summary>
		/// Called when the user clicks on the center checkbox.
		/// </summary>
		private void OnCenterCheckBoxCheckedChanged(object sender, System.EventArgs e)
		{
			int index = (int)meterComboBox.SelectedItem;
			int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			// Written into the Center_0 slot right away, like the On flag.
			activeSettings[m + (int)BrimeVexSettings.MeterSetting.Center_0].Value = centerCheckBox.Checked;
		}

		/// <summary>
		/// Called when the user edits the label
		/// </summary>
		private void OnLabelTextChanged(object sender, System.EventArgs e)
		{
			// Each keystroke rewrites the label of the stored current function for the selected
			// meter.
			int index = (int)meterComboBox.SelectedItem;
			int m = BrimeVexSettings.BASE_METER_M1_SETTING + (index * 5);
			LVMeteringSettings activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;

			((LVMeterEmsType)activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type].Value).GetCurrentFunction().Label = labelTextBox.Text;
		}

		/// <summary>
		/// Called when the window is about to make a visibility change.
		/// Will save the settings in the backup file.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnShow(object sender, EventArgs e)
		{
			// Runs on every visibility change, but acts only when the form becomes visible.
			LVMeteringModuleForm mf;
			LVMeteringSettings activeSettings;

			if (Visible)
			{
				mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
				// Before the main form exists nothing is saved or refreshed.
				if (mf == null)
				{
					return;
				}
				activeSettings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
				// Saves the current settings under a lock each time the dialog opens.
				lock (activeSettings)
				{
					activeSettings.SaveSettings();
				}

				// Reloads the controls from settings that may have changed while the form was
				// hidden.
				RefreshLists();
			}
		}

		/// <summary>
		/// Refresh the content of both In/Out and AI derived list.
		/// </summary>
		private void RefreshLists()
		{
            // UpdateMeter runs first so the type list already holds the meter's type when
            // UpdateTypeListBox reads it.
            UpdateMeter((int)meterComboBox.SelectedItem);
            UpdateTypeListBox();
		}

		#endregion

		#region Re-implement updating of lists due to delegate and fix power calculation

		/// <summary>
		/// Called when one or more setting has changed.
		/// Note: this function is a duplicate of the MainForm.onSettingChanged....because of the fact that its easier at this point to redo it
		/// </summary>
		private void OnSettingChanged(object sender, System.EventArgs e)
		{
            // The following routine needed to force the right AI type for voltage and current
			int m;
			// Reacts to setting changes; any setting other than the sampling window returns at
			// once.
			LVModule activeModule = BrimeVex.GetApp().Module;
            LVMeterEmsType newType;
		    string name;
		    int tIdx;
			LVMeteringSettings activeSettings = (LVMeteringSettings)activeModule.Settings;
            LVSetting oldMeterSetting;

			// The sender is the setting whose value changed.
			int settingID = ((LVSetting)sender).Id;
			if (settingID != (int)BrimeVexSettings.EmsSetting.SamplingWindow ) // AI Sampling window changed...
			{
				return;
			}
			else
			{
				// Nothing is rebuilt when the new window equals the cached one.
				if ((int)((LVSetting)sender).Value != this.samplingWindow)
				{
					// need to update a few things
					this.samplingWindow = (int)((LVSetting)sender).Value;
					// Voltage, current and power-factor types are rebuilt with the new window.
					// Each replaces its list item and every meter of that type, keeping that
					// meter's function, mode, units, display and label.
					name = RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.LKEY_72;
					// A fresh voltage template built with the new window.
					newType = new LVMeterEmsType(name, (int)LVEmsGlobal.MeterType.VOLTAGE, new LVMeterVoltageFunction(this.samplingWindow));

					// Located by type ID, so the replacement lands at the same list position.
					tIdx = FindIndexMeterType((int)LVEmsGlobal.MeterType.VOLTAGE);
					if (tIdx >= 0 && tIdx < this.typeListBox.Items.Count)
					{
						typeListBox.Items[tIdx] = newType;
					}
					// Checks all 18 meter blocks.
					for (int i = 0; i < 18; i++)
					{
						m = BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5);
                        oldMeterSetting = activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type];
						// For each voltage meter the shared newType is loaded with that meter's
						// choices and a clone is stored, so meters do not share one object.
						if (((LVMeterEmsType)oldMeterSetting.Value).MeterTypeID == (int)LVEmsGlobal.MeterType.VOLTAGE)
						{
							// update the meter settings
							newType.Functions.CurrentFunctionID = ((LVMeterEmsType)oldMeterSetting.Value).Functions.CurrentFunctionID;
							// Mode, units, display type and label are copied after the function
							// ID, since GetCurrentFunction depends on it.
							newType.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentModeIndex;
							newType.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentUnitsIndex;
							newType.GetCurrentFunction().Modes.CurrentType = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Modes.CurrentType;
							newType.GetCurrentFunction().Label = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Label;
							// Stores a clone; the next voltage meter loads its own choices into
							// newType.
							oldMeterSetting.Value = newType.Clone();
						}
					}


					// Current now
					name = RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.LKEY_73;
					// Same rebuild for the current type.
					newType = new LVMeterEmsType(name, (int)LVEmsGlobal.MeterType.CURRENT, new LVMeterCurrentFunction(this.samplingWindow));

					tIdx = FindIndexMeterType((int)LVEmsGlobal.MeterType.CURRENT);
					if (tIdx >= 0 && tIdx < this.typeListBox.Items.Count)
					{
						typeListBox.Items[tIdx] = newType;
					}
					for (int i = 0; i < 18; i++)
					{
						m = BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5);
                        oldMeterSetting = activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type];
						if (((LVMeterEmsType)oldMeterSetting.Value).MeterTypeID == (int)LVEmsGlobal.MeterType.CURRENT)
						{
							// update the meter settings
							newType.Functions.CurrentFunctionID = ((LVMeterEmsType)oldMeterSetting.Value).Functions.CurrentFunctionID;
							newType.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentModeIndex;
							newType.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentUnitsIndex;
							newType.GetCurrentFunction().Modes.CurrentType = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Modes.CurrentType;
							newType.GetCurrentFunction().Label = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Label;
							oldMeterSetting.Value = newType.Clone();
						}
					}

					// powerFactor too
					name = RaltaLia.GarmeTec.BrimeVex.Resources.Translation.Strings.LKEY_77;
					// Same rebuild for power factor, the third type built with the sampling
					// window.
					newType = new LVMeterEmsType(name, (int)LVEmsGlobal.MeterType.POWERFACTOR, new LVMeterPowerFactorFunction(this.samplingWindow));

					tIdx = FindIndexMeterType((int)LVEmsGlobal.MeterType.POWERFACTOR);
					if (tIdx >= 0 && tIdx < this.typeListBox.Items.Count)
					{
						typeListBox.Items[tIdx] = newType;
					}
					for (int i = 0; i < 18; i++)
					{
						m = BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5);
                        oldMeterSetting = activeSettings[m + (int)BrimeVexSettings.MeterSetting.Type];
						if (((LVMeterEmsType)oldMeterSetting.Value).MeterTypeID == (int)LVEmsGlobal.MeterType.POWERFACTOR)
						{
							// update the meter settings
							newType.Functions.CurrentFunctionID = ((LVMeterEmsType)oldMeterSetting.Value).Functions.CurrentFunctionID;
							newType.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentModeIndex;
							newType.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().CurrentUnitsIndex;
							newType.GetCurrentFunction().Modes.CurrentType = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Modes.CurrentType;
							newType.GetCurrentFunction().Label = ((LVMeterEmsType)oldMeterSetting.Value).GetCurrentFunction().Label;
							oldMeterSetting.Value = newType.Clone();
						}
					}
					// The new templates lack AI functions, so the current AI assignment is
					// reapplied, which also refreshes the controls.
					RefreshAIFunctionTypes(aiTypes);
				}
			}
		}

		/// <summary>
		/// Returns the index of a function in the function listbox, or -1.
		/// </summary>
		/// <param name="functionID"></param>
		private int GetFunctionIndex(int functionID)
		{
			// Linear search by ID over the function list; returns -1 when the ID is not listed.
			int index;
			for (index = 0; index < functionListBox.Items.Count; index++)
			{
				if (((LVFunction)functionListBox.Items[index]).FunctionID == functionID)
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Workhorse method behind the AIChanged
		/// Creates new LVFunctions following the pattern of replacing the function to link it to an existing meter
		/// </summary>
		private void RefreshAIFunctionTypes(int[] types)
		{
            // Fetches the main form, the module and its settings.
            LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
			LVModule activeModule = BrimeVex.GetApp().Module;
			LVMeteringSettings activeSettings = (LVMeteringSettings)activeModule.Settings;
			int m = 0;
            // Per AI channel: the meter type and function name it had before, and the block starts
            // of meters showing that function.
            int[] oldTypeID = new int[8];
            string[] oldMTlabel = new string[8];
            ArrayList[] meterOffsetIndex = new ArrayList[8]; // meter position tied to specific AI
            // Indexed by AI type value, holding the template each AI type was loaded into.
            LVMeterEmsType[] newMTtoReplace = new LVMeterEmsType[9]; // holds one per AI type
            LVSetting oldMT;

			// Need to rebuild any AI meter type with specific user inputs.
			// Will do so by replacing any existing function with the same type name corresponding
			// to a certain AI (e.g. an AI simulating Pm, will replace Pm-1 function with Pm-2)
			
			// Change thread culture to make sure resource strings are not buggy
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());

            // Need to gather information before we can make changes. Specifically, the name and the current type
            // associated with an AI is essential. This is done as a pre-clean step. 
            for (int i = 0; i < 8; i++)
            {
                // Gathered from the previous aiTypes, before the new types are assigned below.
                meterOffsetIndex[i] = new ArrayList();
                // AI functions are matched by name, which depends on the UI culture set above.
                oldMTlabel[i] = GetAIFunctionName(i);
                // Maps the channel's previous AI type to its meter type.
                oldTypeID[i] = (int)GetMeterType((LVEmsGlobal.AITypeEnum)aiTypes[i]);
            }

            // Pick every meter related to the AI, so it can be swapped out with its replacement.
            for (int i = 0; i < 8; i++)
            {
                // Checks all 18 meter blocks against each channel.
                for (int j = 0; j < 18; j++)
                {
                    m = BrimeVexSettings.BASE_METER_M1_SETTING + (j * 5);
                    oldMT = activeModule.Settings[m + (int)BrimeVexSettings.MeterSetting.Type];

                    // A meter belongs to the channel when both its type and its current function's
                    // name match.
                    if (((LVMeterEmsType)oldMT.Value).MeterTypeID == oldTypeID[i] &&
                        (((LVMeterEmsType)oldMT.Value).GetCurrentFunction()).ToString() == oldMTlabel[i])
                    {
                        // Stores the block start, not the Type slot index.
                        meterOffsetIndex[i].Add(m);
                    }
                }
            }

            // Assign
            aiTypes = types;

            // Remove the previously added AI functions
            for (int i = 0; i < typeListBox.Items.Count; i++)
            {
                ((LVMeterEmsType)typeListBox.Items[i]).RemoveAIFunctions();
            }

            // One at a time...
            for (int i = 0; i < aiTypes.Length; i++)
            {
                // Each channel's function is added to the template for its type; with the same
                // type on several channels, that template gets all their functions.
                newMTtoReplace[aiTypes[i]] = GetMeterTypeFullyLoaded(aiTypes[i], i, oldMTlabel[i]);
            }

            // Apply replacement..
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < meterOffsetIndex[i].Count; j++)
                {
                    // The stored Type setting of one meter tied to this channel.
                    oldMT = activeModule.Settings[(int)meterOffsetIndex[i][j] + (int)BrimeVexSettings.MeterSetting.Type];

                    // Search for the function ID whose name equals the channel's old function
                    // name, starting at 0.
                    int functionID = 0;
                    // The loop ends only at a match, so the rebuilt template must contain a
                    // function with that name.
                    while (true)
                    {
                        try
                        {
                            // For example, with an ID 1 function named like the old label, IDs 0
                            // and 1 are tried and the search stops at 1.
                            if (newMTtoReplace[aiTypes[i]].Functions.GetFunctionFromID(functionID).ToString() != oldMTlabel[i])
                            {
                                functionID++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch
                        {
                            // An ID the template cannot resolve is treated as a mismatch.
                            functionID++;
                        }
                    }

                    // The template is set to the found function and a clone replaces the meter's
                    // stored type.
                    newMTtoReplace[aiTypes[i]].Functions.CurrentFunctionID = functionID;
                    // Mode and units restart at their first entries; only the label is carried
                    // over.
                    newMTtoReplace[aiTypes[i]].GetCurrentFunction().CurrentModeIndex = 0;
                    newMTtoReplace[aiTypes[i]].GetCurrentFunction().CurrentUnitsIndex = 0;
                    // Keeps the user's label across the swap.
                    newMTtoReplace[aiTypes[i]].GetCurrentFunction().Label = ((LVMeterEmsType)oldMT.Value).GetCurrentFunction().Label; // Prevent name loss or change.
                    // Hook onto Setting (Serialization in play) LVMeterEMSType
                    oldMT.Value = newMTtoReplace[aiTypes[i]].Clone();
                }
            }	

			// Routine to fix selected type, selected mode, function list items, and selected function.
			for (int i = 0; i < 18; i++)
			{
				// Block start of meter i.
				int j = BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5);
				oldMT = activeModule.Settings[j + (int)BrimeVexSettings.MeterSetting.Type];

                // Any meter whose type matches a rebuilt template gets a fresh clone carrying its
                // own function, label, mode and units.
                for (int k = 0; k < 9; k++)
				{
                    if (newMTtoReplace[k] != null)
                    {
                        // Matched by type ID, so meters not tied to an AI channel also receive the
                        // rebuilt template.
                        if (((LVMeterEmsType)oldMT.Value).MeterTypeID == newMTtoReplace[k].MeterTypeID)
                        {
                            newMTtoReplace[k].Functions.CurrentFunctionID = ((LVMeterEmsType)oldMT.Value).Functions.CurrentFunctionID;
                            newMTtoReplace[k].GetCurrentFunction().Label = ((LVMeterEmsType)oldMT.Value).GetCurrentFunction().Label;
                            newMTtoReplace[k].GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)oldMT.Value).GetCurrentFunction().CurrentModeIndex;
                            newMTtoReplace[k].GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)oldMT.Value).GetCurrentFunction().CurrentUnitsIndex;

                            // A clone is stored; the template keeps this meter's choices until the
                            // next match overwrites them.
                            oldMT.Value = newMTtoReplace[k].Clone();
                        }
                    }
				}
			}
		
			// Refresh the lists now
			RefreshLists();
		}

		/// <summary>
		/// Returns a propper LVMeterEMSType.Name from an AI function index
		/// </summary>
        /// <param name="aiIndex"></param>
		private string GetAIFunctionName(int aiIndex)
		{
            // Channels 0 to 5 get a numbered suffix, 6 and 7 a number plus an extra resource name;
            // for example aiIndex 2 yields the LKEY_88 text followed by "-3". Other indexes get no
            // suffix.
            string name = Resources.Translation.Strings.LKEY_88;
			if (aiIndex < 6)
			{
				name += "-" + (aiIndex + 1);
			}
			if (aiIndex == 6)
			{
				name += "-" + (aiIndex + 1) + "/" + Resources.Translation.Strings.LKEY_109;
			}
			if (aiIndex == 7)
			{
				name += "-" + (aiIndex + 1) + "/" + Resources.Translation.Strings.LKEY_93;
			}
			return name;
		}

		/// <summary>
		/// Maps AI typeID to EMSGLOBAL definitions enum
		/// </summary>
		private LVEmsGlobal.MeterType GetMeterType(LVEmsGlobal.AITypeEnum aiType)
		{
			// Several AI types share a meter type, such as both torque directions.
			switch (aiType)
			{
				case LVEmsGlobal.AITypeEnum.voltageAI:
					return LVEmsGlobal.MeterType.Voltage;

				case LVEmsGlobal.AITypeEnum.currentAI:
					return LVEmsGlobal.MeterType.Current;

				case LVEmsGlobal.AITypeEnum.rotatingSpeedAI:
				case LVEmsGlobal.AITypeEnum.rotatingSpeedAI_DC:
					return LVEmsGlobal.MeterType.RotationSpeed;

				case LVEmsGlobal.AITypeEnum.torqueCWSensorAI:
				case LVEmsGlobal.AITypeEnum.torqueCCWSensorAI:
					return LVEmsGlobal.MeterType.Torque;

				case LVEmsGlobal.AITypeEnum.frequencyAI:
					return LVEmsGlobal.MeterType.Frequency;

				case LVEmsGlobal.AITypeEnum.ratioAI:
					return LVEmsGlobal.MeterType.Ratio;

				case LVEmsGlobal.AITypeEnum.phaseAngleAI:
					return LVEmsGlobal.MeterType.PhaseAngle;
			}
			// Any AI type not listed falls back to the voltage value.
			return LVEmsGlobal.MeterType.Voltage;
		}

		/// <summary>
        /// Loads a meter type with the function compatible with an AI simulation.
        /// </summary>
        /// <param name="aiType"></param>
        /// <param name="ai"></param>
        /// <param name="aiName"></param>
        /// <returns></returns>
		private LVMeterEmsType GetMeterTypeFullyLoaded(int aiType, int ai, string aiName)
		{
			// Index of the template within the type list.
			int index = 0;
			MeterMode func = null;
            // Returned unchanged for an AI type with no case; it is not a list item, so changes to
            // it do not reach the list.
            LVMeterEmsType m = new LVMeterEmsType("", 0, new LVMeterNoneFunction());

			switch (aiType)
			{
				// Voltage and current pick the extended mode variant when the whole sampling
				// window is used.
				case ((int)LVEmsGlobal.AITypeEnum.voltageAI):
					//Voltage
					if (samplingWindow == (int)LVEmsGlobal.SamplingWindow.EntireWindow)
					{
						// Extended coupling mode, used with the entire-window setting.
						func = new MeterModeCouplingV_AI_Ex();
					}
					else
					{
						func = new MeterModeCouplingV_AI();
					}
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.VOLTAGE);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    // AI functions on voltage and current use IDs 17 + ai; for example channel
                    // index 7 gives 24.
                    m.Functions.AddFunction(aiName, 17 + ai, func);
					break;
				case ((int)LVEmsGlobal.AITypeEnum.currentAI):
					//Current
					if (samplingWindow == (int)LVEmsGlobal.SamplingWindow.EntireWindow)
					{
						func = new MeterModeCouplingI_AI_Ex();
					}
					else
					{
						func = new MeterModeCouplingI_AI();
					}
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.CURRENT);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    m.Functions.AddFunction(aiName, 17 + ai, func);
					break;
				case ((int)LVEmsGlobal.AITypeEnum.frequencyAI):
					//Frequency
					func = new MeterModeFrequency_AI();
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.FREQUENCY);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    // Frequency AI functions use IDs 8 + ai.
                    m.Functions.AddFunction(aiName, 8 + ai, func);
					break;
				case ((int)LVEmsGlobal.AITypeEnum.phaseAngleAI):
					//Phase-angle
					func = new MeterModePhaseAngle_AI();
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.PHASEANGLE);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    // Phase angle, ratio and torque first remove function 0, then add the AI
                    // function with ID 1 + ai.
                    m.Functions.RemoveFunction(0);
                    m.Functions.AddFunction(aiName, 1 + ai, func);
					break;
                case ((int)LVEmsGlobal.AITypeEnum.ratioAI):
                    //Ratio
                    func = new MeterModeRatio_AI();
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.RATIO);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    m.Functions.RemoveFunction(0);
                    m.Functions.AddFunction(aiName, 1 + ai, func);
                    break;

				case ((int)LVEmsGlobal.AITypeEnum.rotatingSpeedAI):
					//Rotation Speed
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.SPEED);
                    m = (LVMeterEmsType)typeListBox.Items[index];
					// Channel index 7 (ID 8) gets the plain speed mode; other channels get the AI
					// variant.
					if ((1 + ai) == 8)
						func = new MeterModeRotSpeed();
					else
						func = new MeterModeRotSpeed_AI();
                    m.Functions.AddFunction(aiName, 1 + ai, func);
					break;

				case ((int)LVEmsGlobal.AITypeEnum.rotatingSpeedAI_DC):
					//Rotation Speed
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.SPEED);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    if ((1 + ai) == 8)
						func = new MeterModeRotSpeed();
					else
						func = new MeterModeRotSpeed_AI();
                    m.Functions.AddFunction(aiName, 1 + ai, func);
					break;
				case ((int)LVEmsGlobal.AITypeEnum.torqueCWSensorAI):
					//CW
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.TORQUE);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    m.Functions.RemoveFunction(0);
					// Torque modes are built with the current units type.
					func = new MeterModeTorque(this.unitsType);
                    m.Functions.AddFunction(aiName, 1 + ai, func);
					break;
				case ((int)LVEmsGlobal.AITypeEnum.torqueCCWSensorAI):
					//CCW
                    index = FindIndexMeterType((int)LVEmsGlobal.MeterType.TORQUE);
                    m = (LVMeterEmsType)typeListBox.Items[index];
                    m.Functions.RemoveFunction(0);
					func = new MeterModeTorque_AI(this.unitsType);
                    m.Functions.AddFunction(aiName, 1 + ai, func);
					break;
			}
			return m;
		}

		/// <summary>
		/// Carefully looks at AI types changes and updates relative fonctions AI and their corresponding meters.
		/// </summary>
		private void UpdateAI()
		{
            // Fetches the module, its settings and the main form.
            BrimeVexModule activeModule = BrimeVex.GetApp().Module;
            BrimeVexSettings activeSettings = (BrimeVexSettings)activeModule.Settings;
            LVMeteringModuleForm mf = (LVMeteringModuleForm)BrimeVex.GetApp().MainForm;
            LVMeterEmsType newMeterTorque = null;
            string functionName;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());

			// Power and efficiency templates are rebuilt before torque, since both depend only on
			// channel index 6.
			UpdatePm();
			UpdateEfficiency();
			for (int i = 0; i < 8; i++)
			{
				// Each torque channel replaces function i + 1 and function 0 on the torque
				// template with a fresh function, CW using MeterModeTorque and CCW
				// MeterModeTorque_AI.
				if (this.aiTypes[i] == (int)LVEmsGlobal.AITypeEnum.torqueCWSensorAI)
				{
					functionName = GetAIFunctionName(i);
                    int index = FindIndexMeterType((int)LVEmsGlobal.MeterType.TORQUE);
                    newMeterTorque = (LVMeterEmsType)typeListBox.Items[index];
                    // Removes the earlier function for this channel so it is not added twice.
                    newMeterTorque.Functions.RemoveFunction(i + 1);
                    newMeterTorque.Functions.RemoveFunction(0);
                    newMeterTorque.Functions.AddFunction(functionName, i + 1, new MeterModeTorque(unitsType));
				}
                else if (this.aiTypes[i] == (int)LVEmsGlobal.AITypeEnum.torqueCCWSensorAI)
                {
                    functionName = GetAIFunctionName(i);
                    int index = FindIndexMeterType((int)LVEmsGlobal.MeterType.TORQUE);
                    newMeterTorque = (LVMeterEmsType)typeListBox.Items[index];
                    newMeterTorque.Functions.RemoveFunction(i + 1);
                    newMeterTorque.Functions.RemoveFunction(0);
                    newMeterTorque.Functions.AddFunction(functionName, i + 1, new MeterModeTorque_AI(unitsType));
                }
			}
			// The template is non-null only if at least one channel is a torque sensor.
			if (newMeterTorque != null) // at least one torque sensor is known
			{
                // Replace existing torque meters if any with alternative torque meter.
                for (int i = 0; i < 18; i++)
                {
                    int index = (BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5)) + (int)BrimeVexSettings.MeterSetting.Type;
                    LVSetting setting = activeModule.Settings[index];
                    // A clone is made for every meter, but only torque meters use it.
                    LVMeterEmsType type = newMeterTorque.Clone();

                    if (((LVMeterEmsType)setting.Value).MeterTypeID == newMeterTorque.MeterTypeID)
                    {
                        type.Functions.CurrentFunctionID = ((LVMeterEmsType)setting.Value).Functions.CurrentFunctionID;
                        type.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)setting.Value).GetCurrentFunction().CurrentModeIndex;
                        type.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)setting.Value).GetCurrentFunction().CurrentUnitsIndex;
                        type.GetCurrentFunction().Label = ((LVMeterEmsType)setting.Value).GetCurrentFunction().Label;
                        // Each torque meter keeps its function, mode, units and label, and is
                        // cloned with the current units type.
                        setting.Value = type.Clone(unitsType);
                    }
                }
			}
			// Reloads the controls so the selected meter shows its rebuilt type.
			RefreshLists();
		}

		/// <summary>
		/// Alter any instance of PM amongst meters
		/// </summary>
		private void UpdatePm()
		{
            BrimeVexModule activeModule = BrimeVex.GetApp().Module;
            int index;
            LVMeterEmsType newMeterPm;
            LVSetting existingSetting;

            // Works on the power template directly in the type list.
            index = FindIndexMeterType((int)LVEmsGlobal.MeterType.POWER);
            newMeterPm = (LVMeterEmsType)typeListBox.Items[index];
            // Function 16 is removed and added back each time, so repeated calls keep a single Pm
            // function.
            newMeterPm.Functions.RemoveFunction(16); // Add if needed
            // A CW torque sensor on channel index 6 selects MeterModePowerPm; any other type there
            // selects MeterModePm_AI.
            if (aiTypes[6] == (int)LVEmsGlobal.AITypeEnum.torqueCWSensorAI)
            {
                newMeterPm.Functions.AddFunction(Resources.Translation.Strings.PmAI7_8, 16, new MeterModePowerPm(unitsType)); // Add if needed
            }
            else
            {
                newMeterPm.Functions.AddFunction(Resources.Translation.Strings.PmAI7_8, 16, new MeterModePm_AI(unitsType)); // Add if needed
            }

			// Replace existing power meters if any with alternative power meter.
			for (int i = 0; i < 18; i++)
			{
				index = (BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5)) + (int)BrimeVexSettings.MeterSetting.Type;
				existingSetting = activeModule.Settings[index];

				// Each power meter keeps its function, mode, units and label and receives a clone
				// built with the current units type.
				if (((LVMeterEmsType)existingSetting.Value).MeterTypeID == newMeterPm.MeterTypeID)
				{
					newMeterPm.Functions.CurrentFunctionID = ((LVMeterEmsType)existingSetting.Value).Functions.CurrentFunctionID;
					newMeterPm.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().CurrentModeIndex;
					newMeterPm.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().CurrentUnitsIndex;
                    newMeterPm.GetCurrentFunction().Label = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().Label;
					// The template is loaded with each match in turn, and a clone is stored for
					// each.
					existingSetting.Value = newMeterPm.Clone(unitsType);
				}
			}
		}

		/// <summary>
		/// Tracks the presence of a torque sensor and derives efficiency from it
		/// </summary>
		private void UpdateEfficiency()
		{
            BrimeVexModule activeModule = BrimeVex.GetApp().Module;
            int index;
            LVMeterEmsType newMeterEfficiency;
            LVSetting existingSetting;

            // Works on the efficiency template directly in the type list.
            index = FindIndexMeterType((int)LVEmsGlobal.MeterType.EFFICIENCY);
            newMeterEfficiency = (LVMeterEmsType)typeListBox.Items[index];

            // Remove previously added efficiency
            newMeterEfficiency.Functions.RemoveFunction(0);
            // Functions 0 to 6 are cleared so the seven ratios below can be added again without
            // duplicates.
            newMeterEfficiency.Functions.RemoveFunction(1);
            newMeterEfficiency.Functions.RemoveFunction(2);
            newMeterEfficiency.Functions.RemoveFunction(3);
            newMeterEfficiency.Functions.RemoveFunction(4);
            newMeterEfficiency.Functions.RemoveFunction(5);
            newMeterEfficiency.Functions.RemoveFunction(6);

            // With a CW torque sensor on channel index 6, every ratio that involves Pm uses the
            // Pm-aware mode; "P2 / P1" always uses the plain efficiency mode.
            if (aiTypes[6] == (int)LVEmsGlobal.AITypeEnum.torqueCWSensorAI)
            {
                newMeterEfficiency.Functions.AddFunction("Pm / P1", 0, new MeterModeEfficiencyPm());
                newMeterEfficiency.Functions.AddFunction("Pm / (P1 + P2)", 1, new MeterModeEfficiencyPm());
                newMeterEfficiency.Functions.AddFunction("Pm / (P1 + P2 + P3)", 2, new MeterModeEfficiencyPm());

                // Has no Pm term, so it uses the plain mode in both branches.
                newMeterEfficiency.Functions.AddFunction("P2 / P1", 3, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("P1 / Pm", 4, new MeterModeEfficiencyPm());
                newMeterEfficiency.Functions.AddFunction("(P1 + P2) / Pm", 5, new MeterModeEfficiencyPm());
                newMeterEfficiency.Functions.AddFunction("(P1 + P2 + P3) / Pm", 6, new MeterModeEfficiencyPm());
            }
            else
            {
                newMeterEfficiency.Functions.AddFunction("Pm / P1", 0, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("Pm / (P1 + P2)", 1, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("Pm / (P1 + P2 + P3)", 2, new MeterModeEfficiency());

                newMeterEfficiency.Functions.AddFunction("P2 / P1", 3, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("P1 / Pm", 4, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("(P1 + P2) / Pm", 5, new MeterModeEfficiency());
                newMeterEfficiency.Functions.AddFunction("(P1 + P2 + P3) / Pm", 6, new MeterModeEfficiency());
            }

            // Replace existing efficiency meters if any with alternative efficiency meter.
            for (int i = 0; i < 18; i++)
            {
                // Type slot of meter i.
                index = (BrimeVexSettings.BASE_METER_M1_SETTING + (i * 5)) + (int)BrimeVexSettings.MeterSetting.Type;
                existingSetting = activeModule.Settings[index];

                // Efficiency meters keep their function, mode, units and label, but receive a fresh
                // clone of the rebuilt type.
                if (((LVMeterEmsType)existingSetting.Value).MeterTypeID == newMeterEfficiency.MeterTypeID)
                {
                    newMeterEfficiency.Functions.CurrentFunctionID = ((LVMeterEmsType)existingSetting.Value).Functions.CurrentFunctionID;
                    newMeterEfficiency.GetCurrentFunction().CurrentModeIndex = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().CurrentModeIndex;
                    newMeterEfficiency.GetCurrentFunction().CurrentUnitsIndex = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().CurrentUnitsIndex;
                    newMeterEfficiency.GetCurrentFunction().Label = ((LVMeterEmsType)existingSetting.Value).GetCurrentFunction().Label;
                    existingSetting.Value = newMeterEfficiency.Clone(unitsType);
                }
            }
		}
		#endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrimeVexMeterSettingsForm));
            this.languageProvider = new LVLanguagePropertyProvider(this.components);
            this.meterLabel = new LVLabel();
            this.labelLabel = new LVLabel();
            this.modeLabel = new LVLabel();
            this.scaleLabel = new LVLabel();
            this.typeLabel = new LVLabel();
            this.inputLabel = new LVLabel();
            this.displayGroupBox = new LVGroupBox();
            this.analogRadioButton = new LVRadioButton();
            this.digitalRadioButton = new LVRadioButton();
            this.onCheckBox = new LVCheckBox();
            this.centerCheckBox = new LVCheckBox();
            this.applyButton = new LVButton();
            this.cancelButton = new LVButton();
            this.okButton = new LVButton();
            this.helpButton = new LVButton();
            this.meterComboBox = new LVComboBox();
            this.labelTextBox = new LVTextBox();
            this.modeComboBox = new LVComboBox();
            this.scaleComboBox = new LVComboBox();
            this.typeListBox = new LVListBox();
            this.functionListBox = new LVListBox();
            this.displayGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = "C:\\Program Files (x86)\\RaltaLia\\Helps\\GarmeTecMetering0.chm";
            // 
            // meterLabel
            // 
            this.meterLabel.AutoSize = true;
            this.meterLabel.Location = new System.Drawing.Point(9, 16);
            this.meterLabel.Name = "meterLabel";
            this.meterLabel.Size = new System.Drawing.Size(34, 13);
            this.meterLabel.TabIndex = 0;
            this.meterLabel.Text = "Meter";
            this.languageProvider.SetTranslationID(this.meterLabel, "LKEY_108");
            // 
            // labelLabel
            // 
            this.labelLabel.AutoSize = true;
            this.labelLabel.Location = new System.Drawing.Point(178, 16);
            this.labelLabel.Name = "labelLabel";
            this.labelLabel.Size = new System.Drawing.Size(33, 13);
            this.labelLabel.TabIndex = 2;
            this.labelLabel.Text = "Label";
            this.languageProvider.SetTranslationID(this.labelLabel, "LKEY_56");
            // 
            // modeLabel
            // 
            this.modeLabel.AutoSize = true;
            this.modeLabel.Location = new System.Drawing.Point(358, 16);
            this.modeLabel.Name = "modeLabel";
            this.modeLabel.Size = new System.Drawing.Size(34, 13);
            this.modeLabel.TabIndex = 3;
            this.modeLabel.Text = "Mode";
            this.languageProvider.SetTranslationID(this.modeLabel, "LKEY_57");
            // 
            // scaleLabel
            // 
            this.scaleLabel.AutoSize = true;
            this.scaleLabel.Location = new System.Drawing.Point(439, 16);
            this.scaleLabel.Name = "scaleLabel";
            this.scaleLabel.Size = new System.Drawing.Size(34, 13);
            this.scaleLabel.TabIndex = 4;
            this.scaleLabel.Text = "Scale";
            this.languageProvider.SetTranslationID(this.scaleLabel, "LKEY_58");
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(9, 69);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(31, 13);
            this.typeLabel.TabIndex = 5;
            this.typeLabel.Text = "Type";
            this.languageProvider.SetTranslationID(this.typeLabel, "LKEY_59");
            // 
            // inputLabel
            // 
            this.inputLabel.AutoSize = true;
            this.inputLabel.Location = new System.Drawing.Point(178, 69);
            this.inputLabel.Name = "inputLabel";
            this.inputLabel.Size = new System.Drawing.Size(83, 13);
            this.inputLabel.TabIndex = 6;
            this.inputLabel.Text = "Input / Function";
            this.languageProvider.SetTranslationID(this.inputLabel, "LKEY_60");
            // 
            // displayGroupBox
            // 
            this.displayGroupBox.Controls.Add(this.analogRadioButton);
            this.displayGroupBox.Controls.Add(this.digitalRadioButton);
            this.displayGroupBox.Location = new System.Drawing.Point(347, 69);
            this.displayGroupBox.Name = "displayGroupBox";
            this.displayGroupBox.Size = new System.Drawing.Size(171, 45);
            this.displayGroupBox.TabIndex = 13;
            this.displayGroupBox.TabStop = false;
            this.displayGroupBox.Text = "Display";
            this.languageProvider.SetTranslationID(this.displayGroupBox, "LKEY_61");
            // 
            // analogRadioButton
            // 
            this.analogRadioButton.AutoSize = true;
            this.analogRadioButton.Location = new System.Drawing.Point(89, 16);
            this.analogRadioButton.Name = "analogRadioButton";
            this.analogRadioButton.Size = new System.Drawing.Size(58, 17);
            this.analogRadioButton.TabIndex = 9;
            this.analogRadioButton.TabStop = true;
            this.analogRadioButton.Text = "Analog";
            this.languageProvider.SetTranslationID(this.analogRadioButton, "LKEY_63");
            this.analogRadioButton.UseVisualStyleBackColor = true;
            // 
            // digitalRadioButton
            // 
            this.digitalRadioButton.AutoSize = true;
            this.digitalRadioButton.Checked = true;
            this.digitalRadioButton.Location = new System.Drawing.Point(6, 16);
            this.digitalRadioButton.Name = "digitalRadioButton";
            this.digitalRadioButton.Size = new System.Drawing.Size(54, 17);
            this.digitalRadioButton.TabIndex = 8;
            this.digitalRadioButton.TabStop = true;
            this.digitalRadioButton.Text = "Digital";
            this.languageProvider.SetTranslationID(this.digitalRadioButton, "LKEY_62");
            this.digitalRadioButton.UseVisualStyleBackColor = true;
            this.digitalRadioButton.CheckedChanged += new System.EventHandler(this.OnDigitalRadioButtonCheckedChanged);
            // 
            // onCheckBox
            // 
            this.onCheckBox.AutoSize = true;
            this.onCheckBox.Checked = true;
            this.onCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.onCheckBox.Location = new System.Drawing.Point(355, 127);
            this.onCheckBox.Name = "onCheckBox";
            this.onCheckBox.Size = new System.Drawing.Size(40, 17);
            this.onCheckBox.TabIndex = 10;
            this.onCheckBox.Text = "On";
            this.languageProvider.SetTranslationID(this.onCheckBox, "LKEY_64");
            this.onCheckBox.UseVisualStyleBackColor = true;
            this.onCheckBox.CheckedChanged += new System.EventHandler(this.OnOnCheckBoxCheckedChanged);
            // 
            // centerCheckBox
            // 
            this.centerCheckBox.AutoSize = true;
            this.centerCheckBox.Enabled = false;
            this.centerCheckBox.Location = new System.Drawing.Point(436, 127);
            this.centerCheckBox.Name = "centerCheckBox";
            this.centerCheckBox.Size = new System.Drawing.Size(66, 17);
            this.centerCheckBox.TabIndex = 11;
            this.centerCheckBox.Text = "0 Center";
            this.languageProvider.SetTranslationID(this.centerCheckBox, "LKEY_65");
            this.centerCheckBox.UseVisualStyleBackColor = true;
            this.centerCheckBox.CheckedChanged += new System.EventHandler(this.OnCenterCheckBoxCheckedChanged);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.Location = new System.Drawing.Point(182, 271);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(79, 23);
            this.applyButton.TabIndex = 13;
            this.applyButton.Text = "Apply";
            this.languageProvider.SetTranslationID(this.applyButton, "LKEY_66");
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.OnApplyButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(353, 271);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(79, 23);
            this.cancelButton.TabIndex = 14;
            this.cancelButton.Text = "Cancel";
            this.languageProvider.SetTranslationID(this.cancelButton, "LKEY_67");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(268, 271);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(79, 23);
            this.okButton.TabIndex = 15;
            this.okButton.Text = "OK";
            this.languageProvider.SetTranslationID(this.okButton, "LKEY_68");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpButton.Location = new System.Drawing.Point(439, 271);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(79, 23);
            this.helpButton.TabIndex = 16;
            this.helpButton.Text = "Help";
            this.languageProvider.SetTranslationID(this.helpButton, "LKEY_69");
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
            // 
            // meterComboBox
            // 
            this.meterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.meterComboBox.FormattingEnabled = true;
            this.meterComboBox.Location = new System.Drawing.Point(12, 32);
            this.meterComboBox.Name = "meterComboBox";
            this.meterComboBox.Size = new System.Drawing.Size(163, 21);
            this.meterComboBox.TabIndex = 1;
            this.meterComboBox.SelectedIndexChanged += new System.EventHandler(this.OnMeterComboBoxSelectedIndexChanged);
            // 
            // labelTextBox
            // 
            this.labelTextBox.Location = new System.Drawing.Point(181, 33);
            this.labelTextBox.Name = "labelTextBox";
            this.labelTextBox.Size = new System.Drawing.Size(160, 20);
            this.labelTextBox.TabIndex = 3;
            this.labelTextBox.TextChanged += new System.EventHandler(this.OnLabelTextChanged);
            // 
            // modeComboBox
            // 
            this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Location = new System.Drawing.Point(347, 32);
            this.modeComboBox.Name = "modeComboBox";
            this.modeComboBox.Size = new System.Drawing.Size(81, 21);
            this.modeComboBox.TabIndex = 4;
            this.modeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnModeComboBoxSelectedIndexChanged);
            // 
            // scaleComboBox
            // 
            this.scaleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scaleComboBox.Enabled = false;
            this.scaleComboBox.FormattingEnabled = true;
            this.scaleComboBox.Location = new System.Drawing.Point(434, 32);
            this.scaleComboBox.Name = "scaleComboBox";
            this.scaleComboBox.Size = new System.Drawing.Size(81, 21);
            this.scaleComboBox.TabIndex = 5;
            this.scaleComboBox.SelectedIndexChanged += new System.EventHandler(this.OnScaleComboBoxSelectedIndexChanged);
            // 
            // typeListBox
            // 
            this.typeListBox.FormattingEnabled = true;
            this.typeListBox.Location = new System.Drawing.Point(12, 85);
            this.typeListBox.Name = "typeListBox";
            this.typeListBox.Size = new System.Drawing.Size(160, 173);
            this.typeListBox.TabIndex = 6;
            this.typeListBox.SelectedIndexChanged += new System.EventHandler(this.OnTypeListBoxSelectedIndexChanged);
            // 
            // functionListBox
            // 
            this.functionListBox.FormattingEnabled = true;
            this.functionListBox.Location = new System.Drawing.Point(181, 85);
            this.functionListBox.Name = "functionListBox";
            this.functionListBox.Size = new System.Drawing.Size(160, 173);
            this.functionListBox.TabIndex = 7;
            this.functionListBox.SelectedIndexChanged += new System.EventHandler(this.OnFunctionListBoxSelectedIndexChanged);
            // 
            // BrimeVexMeterSettingsForm
            // 
            this.ClientSize = new System.Drawing.Size(528, 306);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.centerCheckBox);
            this.Controls.Add(this.onCheckBox);
            this.Controls.Add(this.displayGroupBox);
            this.Controls.Add(this.functionListBox);
            this.Controls.Add(this.typeListBox);
            this.Controls.Add(this.scaleComboBox);
            this.Controls.Add(this.modeComboBox);
            this.Controls.Add(this.labelTextBox);
            this.Controls.Add(this.meterComboBox);
            this.Controls.Add(this.inputLabel);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.scaleLabel);
            this.Controls.Add(this.modeLabel);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.meterLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpFileName = "GarmeTecMetering0.chm";
            this.HelpNamespace = "C:\\Program Files (x86)\\RaltaLia\\Helps\\GarmeTecMetering0.chm";
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "BrimeVexMeterSettingsForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.VisibleChanged += new System.EventHandler(this.OnShow);
            this.displayGroupBox.ResumeLayout(false);
            this.displayGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}
}
