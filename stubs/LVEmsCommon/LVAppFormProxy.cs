// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): what the host reaches of an instrument (form proxy, saved state, data-table records).
using System;
using System.Collections;
using System.Windows.Forms;
using RaltaLia.Instruments;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>Saved state of an instrument, handed to the host by value.</summary>
	public interface IEmsSerializable
	{
	}

	/// <summary>An instrument that feeds the host's data table.</summary>
	public interface IDataTableEms
	{
		event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged;
	}

	/// <summary>A metering instrument: it asks the host for the analog input types.</summary>
	public interface IMetering
	{
		event InstrumentAskingAI AskingAI;
	}

	/// <summary>What the host may ask of an instrument's main form.</summary>
	public interface IWindowsFormProxy
	{
		void Close();
		void SetLanguage(string language);
		void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
		void GetTableData(ref ArrayList data);
		IEmsSerializable GetSettings();
		void SetSettings(IEmsSerializable settings, string daiVersion);
		void AIChanged(int[] types);
		void UnitsChanged(int unitsType);
		void SetACNetwork(LVEmsGlobal.ACNetwork network);
		void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
		LVEmsGlobal.ConnectionState GetConnectionState();
	}

	/// <summary>Base of an instrument's form proxy, served to the host for as long as it runs.</summary>
	public abstract class LVAppFormProxy : MarshalByRefObject, IWindowsFormProxy
	{
		public delegate void SetLanguageGoodThread(string language);
		public delegate void GetTableSettingThreadSafe(ref string instrument, ref string instrumentName, ref ArrayList setting);
		public delegate void GetTableDataThreadSafe(ref ArrayList data);
		public delegate void AIChangedThreadSafe(int[] types);
		public delegate void UnitsChangedThreadSafe(int unitsType);

		protected Form mInstrumentMainForm;
		/// <summary>Set once the form starts closing.</summary>
		protected bool mInstrumentIsClosing;

		public LVAppFormProxy(Form f)
		{
			mInstrumentMainForm = f;
			f.FormClosing += delegate { mInstrumentIsClosing = true; };
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public abstract void Close();
		public abstract void SetLanguage(string language);
		public abstract void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
		public abstract void GetTableData(ref ArrayList data);
		public abstract IEmsSerializable GetSettings();
		public abstract void SetSettings(IEmsSerializable settings, string daiVersion);
		public abstract void AIChanged(int[] types);
		public abstract void UnitsChanged(int unitsType);
		public abstract void SetACNetwork(LVEmsGlobal.ACNetwork network);
		public abstract void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
		public abstract LVEmsGlobal.ConnectionState GetConnectionState();
	}

	/// <summary>Data-table description of one meter.</summary>
	[Serializable]
	public class LVRecordSetting
	{
		public string Instrument;
		public string Label;
		public string Mode;
		public string Units;
		public string Channel;
		public string FunctionName;
		public bool On;

		public LVRecordSetting()
		{
		}

		public LVRecordSetting(string instrument, string label, string mode, string units, string channel, string functionName, bool on)
		{
			Instrument = instrument;
			Label = label;
			Mode = mode;
			Units = units;
			Channel = channel;
			FunctionName = functionName;
			On = on;
		}
	}

	/// <summary>Data-table value of one meter.</summary>
	[Serializable]
	public class LVRecordData
	{
		public string Instrument;
		public string Label;
		public float Value;

		public LVRecordData()
		{
		}

		public LVRecordData(string instrument, string label, float value)
		{
			Instrument = instrument;
			Label = label;
			Value = value;
		}
	}
}
