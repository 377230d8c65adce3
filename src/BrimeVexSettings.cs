/*
 * Defines the setting set for an EMS metering module and applies individual changes to its
 * acquisition hardware. The constructor registers a sampling window, a fundamental frequency and
 * 18 meters placed on a 6-by-3 grid. Each meter owns five consecutive setting ids laid out by
 * MeterSetting. Write turns one changed setting into calls on an IEmsDaiController taken from the
 * running app's module, and reads related values from that module's own settings object rather
 * than from this instance. SaveSettings copies all values into a second instance held in
 * tempSettings and ReloadSettings copies them back, so SaveSettings must run first for a reload to
 * have any effect.
 */
using System; 
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.BrimeVex.Resources.Translation;
using RaltaLia.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

namespace RaltaLia.GarmeTec.BrimeVex
{
	class BrimeVexSettings : LVMeteringSettings
	{
		/// <summary>
		/// Ids of the two acquisition settings. Numbering starts at 4 because this class adds
		/// nothing for ids 0 to 3. The first meter block follows directly after FundamentalFreq,
		/// which is implicitly 5.
		/// </summary>
		public enum EmsSetting
		{

			SamplingWindow = 4,
			FundamentalFreq

		};

		/// <summary>
		/// Offsets inside a meter's five-id block. A meter's setting id is its base id plus one of
		/// these, so the name setting sits at the base itself and Center_0 at base + 4.
		/// </summary>
		public enum MeterSetting
		{

			MeterName = 0,
			Position,
			Type,
			On,
			Center_0

		};

		/// <summary>
		/// Base id of each meter's block. Bases rise by 5 from 6, so Mn's base is 6 + 5 * (n - 1);
		/// for example M13 is 6 + 60 = 66 and its On flag is 66 + 3 = 69. GetMeterIDFromPosition
		/// and Translate recompute these same values as 6 + 5 * i instead of reading the constants.
		/// </summary>
		public const int BASE_METER_M1_SETTING			= 6;
		public const int BASE_METER_M2_SETTING			= 11;
		public const int BASE_METER_M3_SETTING			= 16;
		public const int BASE_METER_M4_SETTING			= 21;
		public const int BASE_METER_M5_SETTING	= 26;
		public const int BASE_METER_M6_SETTING		= 31;
		public const int BASE_METER_M7_SETTING		= 36;
		public const int BASE_METER_M8_SETTING			= 41;
		public const int BASE_METER_M9_SETTING	= 46;
		public const int BASE_METER_M10_SETTING			= 51;
		public const int BASE_METER_M11_SETTING		= 56;
		public const int BASE_METER_M12_SETTING		= 61;
		public const int BASE_METER_M13_SETTING			= 66;
		public const int BASE_METER_M14_SETTING	= 71;
		public const int BASE_METER_M15_SETTING			= 76;
		public const int BASE_METER_M16_SETTING	= 81;
		public const int BASE_METER_M17_SETTING	= 86;
		public const int BASE_METER_M18_SETTING		= 91;
		/// <summary>
		/// Count of ids covered by the save and reload loops. The last block starts at 91 and ends
		/// at 95, so ids 0 to 95 give 96.
		/// </summary>
		public const int SETTINGS_SIZE					= 96;
	
		/// <summary>
		/// Snapshot of all values made by SaveSettings. It is null until the first save, and
		/// ReloadSettings does nothing while it is null.
		/// </summary>
		protected BrimeVexSettings tempSettings = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public BrimeVexSettings()
			: base()
		{
			// EMS SETTINGS
			mSettings.Add(
				new LVSetting(LVEmsGlobal.SamplingWindow.SAMPLE_WINDOW_50Hz,
							(int)EmsSetting.SamplingWindow, typeof(LVEmsGlobal.SamplingWindow)));
			// Default fundamental frequency of 60. A new value must be a float within the 9.77 to
			// 175 domain checked by LVDomainValidater.
			mSettings.Add(
				new LVSetting(60f,
							(int)EmsSetting.FundamentalFreq, typeof(float),
							new IValidater[]
								{
									new LVTypeValidater(typeof(float)),
									new LVDomainValidater(9.77f, 175f)
								}));
			
			// METER SETTINGS
			// METER M1
			// Function
			LVMeterEmsType type = new LVMeterEmsType(
							Strings.LKEY_72,
							1,
							new LVMeterVoltageFunction(0));
			// Meter blocks below are added in grid order rather than id order. Row 0 holds M1, M2,
			// M3, M13, M4, M16 at x 0 to 5, row 1 holds M5, M6, M7, M14, M8, M17, and row 2 holds
			// M9, M10, M11, M15, M12, M18. In columns 0 to 3 each row shares one function family,
			// and the meter in column c selects function index c.
			type.Functions.CurrentFunctionIndex = 0;

			int settingId = (int)EmsSetting.FundamentalFreq + 1;	//Always 6
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M1,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(0, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			// Defaults for On: the voltage and current meters in columns 0 to 3 of rows 0 and 1
			// start on, while every None-type meter and every row 2 meter starts off.
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M2
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_72,
							1,
							new LVMeterVoltageFunction(0));
			type.Functions.CurrentFunctionIndex = 1;

			settingId = BASE_METER_M2_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M2,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(1, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M3
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_72,
							1,
							new LVMeterVoltageFunction(0));
			type.Functions.CurrentFunctionIndex = 2;

			settingId = BASE_METER_M3_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M3,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(2, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M13
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_72,
							1,
							new LVMeterVoltageFunction(0));
			type.Functions.CurrentFunctionIndex = 3;

			settingId = BASE_METER_M13_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M13,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(3, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			// Center_0 defaults on for the column 3 meters M13 and M14 and for every row 2 meter
			// except M18; all others default off.
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M4
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_71,
							0,
							new LVMeterNoneFunction());
			// Columns 4 and 5 of rows 0 and 1, and M12 in row 2, use the single-function None type
			// with function index 0.
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M4_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M4,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(4, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M16
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_71,
							0,
							new LVMeterNoneFunction());
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M16_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M16,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(5, 0),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M5
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_73,
							2,
							new LVMeterCurrentFunction(0));
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M5_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M5,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(0, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M6
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_73,
							2,
							new LVMeterCurrentFunction(0));
			type.Functions.CurrentFunctionIndex = 1;

			settingId = BASE_METER_M6_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M6,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(1, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M7
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_73,
							2,
							new LVMeterCurrentFunction(0));
			type.Functions.CurrentFunctionIndex = 2;

			settingId = BASE_METER_M7_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M7,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(2, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M14
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_73,
							2,
							new LVMeterCurrentFunction(0));
			type.Functions.CurrentFunctionIndex = 3;

			settingId = BASE_METER_M14_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M14,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(3, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M8
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_71,
							0,
							new LVMeterNoneFunction());
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M8_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M8,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(4, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M17
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_71,
							0,
							new LVMeterNoneFunction());
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M17_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M17,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(5, 1),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M9
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_74,
							3,
							new LVMeterPowerFunction());
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M9_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M9,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(0, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M10
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_74,
							3,
							new LVMeterPowerFunction());
			type.Functions.CurrentFunctionIndex = 1;

			settingId = BASE_METER_M10_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M10,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(1, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M11
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_74,
							3,
							new LVMeterPowerFunction());
			type.Functions.CurrentFunctionIndex = 2;

			settingId = BASE_METER_M11_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M11,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(2, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M15
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_74,
							3,
							new LVMeterPowerFunction());
			type.Functions.CurrentFunctionIndex = 3;

			settingId = BASE_METER_M15_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M15,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(3, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M12
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_71,
							0,
							new LVMeterNoneFunction());
			type.Functions.CurrentFunctionIndex = 0;

			settingId = BASE_METER_M12_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M12,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(4, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(true,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));

			// METER M18
			// Function
			type = new LVMeterEmsType(
							Strings.LKEY_74,
							3,
							new LVMeterPowerFunction());
			// M18 does not follow the column rule: it keeps the power family but selects function
			// index 16.
			type.Functions.CurrentFunctionIndex = 16;

			settingId = BASE_METER_M18_SETTING;
			mSettings.Add(
				new LVSetting(LVEmsGlobal.MeterName.M18,
							settingId,
							typeof(LVEmsGlobal.MeterName)));
			mSettings.Add(
				new LVSetting(new Point(5, 2),	
							settingId + (int)MeterSetting.Position ,
							typeof(Point)));
			mSettings.Add(
				new LVSetting(type,
							settingId + (int)MeterSetting.Type,
							typeof(LVMeterEmsType)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.On,
							typeof(bool)));
			mSettings.Add(
				new LVSetting(false,
							settingId + (int)MeterSetting.Center_0,
							typeof(bool)));
		}

		/// <summary>
		/// Applies one changed setting to the acquisition controller. Only a meter's On flag, the
		/// sampling window and the fundamental frequency lead to controller calls. Every other id
		/// matches no case and returns without effect.
		/// </summary>
		public override void Write(LVSetting setting)
		{
			// Without a running LVModule there is no controller to reach, so the call returns
			// before doing anything.
			LVModule module = BrimeVex.GetApp().Module as LVModule;
			if (module == null)
			{
				return;
			}

			// Related values such as a meter's type are read from the module's settings object,
			// not from this instance. The type used below is therefore whatever the module's
			// settings hold at that id.
			LVMeteringSettings settings = module.Settings as LVMeteringSettings;
			IFactory factory = module.AcqFactory as IFactory;
			// The factory and controller lookups sit outside the try block, so a failure here
			// reaches the caller instead of being traced. module9063Index selects which controller
			// instance is used.
			IEmsDaiController daiController = factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index) as IEmsDaiController;
			ArrayList inputs= new ArrayList();
			LVMeterType meterType;

			try
			{
				switch ((LVMeteringSettings.Setting)setting.Id)
				{
					case (LVMeteringSettings.Setting)(BASE_METER_M1_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M2_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M3_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M4_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M5_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M6_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M7_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M8_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M9_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M10_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M11_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M12_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M13_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M14_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M15_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M16_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M17_SETTING + (int)MeterSetting.On):
					case (LVMeteringSettings.Setting)(BASE_METER_M18_SETTING + (int)MeterSetting.On):
						// Maps an On id back to a zero-based meter index by integer division. M1's
						// On id 9 gives 9 / 5 - 1 = 0, M13's 69 gives 13 - 1 = 12, and M18's 94
						// gives 17.
						int meterIndex = setting.Id / 5 - 1;
						if ((bool)setting.Value)
						{
							// The Type setting sits one id below On in the same block, e.g. 69 - 1
							// = 68 for M13.
							int typeId = setting.Id - 1;
							if(typeId <= 3)
							{
								break;
							}

							meterType = (LVMeterType)settings[typeId].Value;
							// The inputs sent for a meter are those its configured type reports as
							// required. Changing a meter's Type alone does not update the
							// controller until its On flag is written again.
							inputs = meterType.GetRequiredInputs();
							daiController.SetMeteringInputs(meterIndex, inputs);
						}
						else
						{
							// Turning a meter off sends the still-empty list created above as that
							// meter's inputs.
							daiController.SetMeteringInputs(meterIndex, inputs);
						}
						break;
					case (LVMeteringSettings.Setting)EmsSetting.SamplingWindow:
						// The stored value is unboxed to int and then cast to the enum. A window
						// value that matches none of the three cases leaves the controller
						// unchanged.
						switch ((LVEmsGlobal.SamplingWindow)(int)setting.Value)
						{
							case LVEmsGlobal.SamplingWindow.SAMPLE_WINDOW_50Hz:
								// Each window keeps 128 samples per cycle: 2048 / 16, 1024 / 8 and
								// 256 / 2 all give 128, trading total samples for fewer cycles.
								daiController.SetNbSamplePerInput(2048);
								daiController.SetNbCycles(16);
								break;
							case LVEmsGlobal.SamplingWindow.SAMPLE_WINDOW_200Hz:
								daiController.SetNbSamplePerInput(1024);
								daiController.SetNbCycles(8);
								break;
							case LVEmsGlobal.SamplingWindow.SAMPLE_WINDOW_3200Hz:
								daiController.SetNbSamplePerInput(256);
								daiController.SetNbCycles(2);
								break;
						}
						break;
					case (LVMeteringSettings.Setting)EmsSetting.FundamentalFreq:
						// The passed setting is replaced by the module's stored FundamentalFreq
						// setting. The value sent is the one held there, not necessarily the one
						// in the argument.
						setting = settings[(int)EmsSetting.FundamentalFreq];
						daiController.SetBaseFrequency(0, (float)setting.Value);
						break;
				}
			}
			catch (Exception e)
			{
				// Failures inside the switch, such as a null controller or a value of the wrong
				// type, are written to the trace output and not rethrown.
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// The parameterless overload does nothing; controller updates happen only through
		/// Write(LVSetting).
		/// </summary>
		public override void Write() {	}

		/// <summary>
		/// Snapshots every value from id 0 to 95 into tempSettings so ReloadSettings can roll back
		/// later edits. Each save overwrites the previous snapshot.
		/// </summary>
		public override void SaveSettings()
		{
			if (tempSettings == null)
			{
				// Created on first save as a full BrimeVexSettings, so its defaults are built once
				// and then overwritten by the copy loop.
				tempSettings = new BrimeVexSettings();
			}

			for (int i = 0; i < SETTINGS_SIZE; i++)
			{
				// Matching is on the simple type name, so only values whose runtime type is named
				// exactly LVMeterEmsType are cloned.
				if (mSettings[i].Value.GetType().Name == typeof(LVMeterEmsType).Name)
				{
					// Translate changes meter types in place, so the snapshot gets its own clone
					// of each one; other values are stored as they are.
					tempSettings[i].SetValue(((LVMeterEmsType)mSettings[i].Value).Clone());
				}
				else
				{
					tempSettings[i].SetValue(mSettings[i].Value);
				}
			}
		}

		public override void ReloadSettings()
		{
			if (tempSettings != null)
			{
				for (int i = 0; i < SETTINGS_SIZE; i++)
				{
					// Values are handed back as stored, without cloning, so the reloaded meter
					// types are the snapshot's own instances.
					mSettings[i].SetValue(tempSettings[i].Value);
				}
			}
		}

		/// <summary>
		/// Returns the name of the meter placed at a grid position, or MeterName value 0 when no
		/// meter sits there. With the constructor defaults, (3, 0) is the position given to M13.
		/// </summary>
		public LVEmsGlobal.MeterName GetMeterIDFromPosition(Point position)
		{
			int index = -1;

			for (int i = 0; i < 18; i++)
			{
				// A meter's base id is also the id of its name setting.
				int baseId = BASE_METER_M1_SETTING + 5 * i;
				// Point equality compares X and Y. If two meters share a position, the first of
				// the 18 blocks that matches wins.
				if (position == (Point)mSettings[baseId + (int)MeterSetting.Position].Value)
				{
					index = baseId;
					break;
				}
			}

			return (index != -1) ? (LVEmsGlobal.MeterName)mSettings[index].Value : 0;
		}

		/// <summary>
		/// Refreshes the translated labels of all 18 meter types. It calls Translate on each type's
		/// function set and stores the same object back through SetValue.
		/// </summary>
		public override void Translate()
		{
			int settingId;
			LVMeterEmsType type;

			for (int i = 0; i < 18; i++)
			{
				settingId = BASE_METER_M1_SETTING + 5 * i;
				// The cast assumes every Type setting holds an LVMeterEmsType, as the constructor
				// sets up; any other value throws InvalidCastException here.
				type = (LVMeterEmsType)mSettings[settingId + (int)MeterSetting.Type].Value;
				type.Functions.Translate();
				mSettings[settingId + (int)MeterSetting.Type].SetValue(type);
			}
		}
	}
}
