// Stand-in for the maker's Windows Forms library (RaltaLia.Windows.Forms): the meter model, i.e.
// units, modes, functions, function lists and meter types.
using System;
using System.Collections;
using System.Globalization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Kind of display; units entries are Numeric/Analogic, meters DigitalPanel/AnalogPanel. In
	/// this order Mono's ToString gives DigitalPanel and AnalogPanel.
	/// </summary>
	public enum DeviceType
	{
		Numeric = 0,
		DigitalPanel = 0,
		AnalogPanel = 1,
		Analogic = 1
	}

	/// <summary>
	/// The scales of one mode. The entries are kept per device type; the current index counts
	/// among the entries of the current device type, and each type keeps its own index.
	/// </summary>
	public abstract class MeterUnits
	{
		private ArrayList mEntries = new ArrayList();
		private int[] mIndex = new int[2];
		private DeviceType mType = DeviceType.Numeric;

		protected void AddUnit(string scale, string unit, DeviceType deviceType, bool selected)
		{
			if (selected)
				mIndex[(int)deviceType] = Entries(deviceType).Count;
			mEntries.Add(new string[] { scale, unit, ((int)deviceType).ToString() });
		}

		public abstract double Convert(double val, int unitFrom, int unitTo);

		private ArrayList Entries(DeviceType deviceType)
		{
			ArrayList list = new ArrayList();
			foreach (string[] entry in mEntries)
				if (entry[2] == ((int)deviceType).ToString())
					list.Add(entry);
			return list;
		}

		private string[] Current
		{
			get
			{
				ArrayList list = Entries(mType);
				int index = mIndex[(int)mType];
				return index >= 0 && index < list.Count ? (string[])list[index] : new string[] { "", "", "" };
			}
		}

		/// <summary>Device type the scales are chosen for (set by the modes).</summary>
		internal DeviceType Type
		{
			get { return mType; }
			set { mType = value; }
		}

		public int CurrentUnitIndex
		{
			get { return mIndex[(int)mType]; }
			set { mIndex[(int)mType] = value; }
		}

		/// <summary>The scale with its unit, e.g. "100.0 V".</summary>
		public string CurrentUnit
		{
			get { return (Current[0] + " " + Current[1]).Trim(); }
		}

		/// <summary>The unit alone, e.g. "V".</summary>
		public string CurrentSingleUnit
		{
			get { return Current[1]; }
		}

		/// <summary>Full scale of the current entry (0 for the numeric entry).</summary>
		public double CurrentScale
		{
			get
			{
				double scale;
				return double.TryParse(Current[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scale) ? scale : 0;
			}
		}

		/// <summary>The scales with their unit for the current device type.</summary>
		internal string[] DeviceUnits
		{
			get
			{
				ArrayList list = Entries(mType);
				string[] units = new string[list.Count];
				for (int i = 0; i < units.Length; i++)
					units[i] = (((string[])list[i])[0] + " " + ((string[])list[i])[1]).Trim();
				return units;
			}
		}

		internal MeterUnits Copy()
		{
			MeterUnits copy = (MeterUnits)MemberwiseClone();
			copy.mIndex = (int[])mIndex.Clone();
			return copy;
		}
	}

	/// <summary>
	/// A list of modes, each with its own units; the position in the list is the mode index.
	/// </summary>
	public abstract class ValueModes
	{
		protected ArrayList mModes = new ArrayList();
		protected ArrayList mUnits = new ArrayList();
		private int mCurrentModeIndex;
		private DeviceType mCurrentType = DeviceType.DigitalPanel;

		public virtual int CurrentModeIndex
		{
			get { return mCurrentModeIndex; }
			set { mCurrentModeIndex = value; }
		}

		/// <summary>The index sent to the module for the current mode.</summary>
		public virtual int GetCurrentModeInt()
		{
			return CurrentModeIndex;
		}

		public DeviceType CurrentType
		{
			get { return mCurrentType; }
			set
			{
				mCurrentType = value;
				foreach (MeterUnits units in mUnits)
					units.Type = value;
			}
		}

		public string[] Modes
		{
			get { return (string[])mModes.ToArray(typeof(string)); }
		}

		public int Count
		{
			get { return mModes.Count; }
		}

		public string CurrentMode
		{
			get { return CurrentModeIndex >= 0 && CurrentModeIndex < mModes.Count ? (string)mModes[CurrentModeIndex] : ""; }
		}

		public MeterUnits CurrentUnits
		{
			get { return CurrentModeIndex >= 0 && CurrentModeIndex < mUnits.Count ? (MeterUnits)mUnits[CurrentModeIndex] : null; }
		}

		public string[] DeviceUnits
		{
			get { return CurrentUnits == null ? new string[0] : CurrentUnits.DeviceUnits; }
		}

		/// <summary>A deep copy of the same class: modes, units and their indexes.</summary>
		public virtual ValueModes Clone()
		{
			ValueModes copy = (ValueModes)MemberwiseClone();
			copy.mModes = (ArrayList)mModes.Clone();
			copy.mUnits = new ArrayList();
			foreach (MeterUnits units in mUnits)
				copy.mUnits.Add(units.Copy());
			return copy;
		}
	}

	/// <summary>
	/// Base of the meter modes. Subclasses call InitMode from their constructor. When a double
	/// mode switch is active (DoubleModeSwitch != -1), the current mode is the slot of
	/// doubleModeSwitchArray that it names.
	/// </summary>
	public abstract class MeterMode : ValueModes
	{
		protected int doubleModeSwitch = -1;
		protected int[] doubleModeSwitchArray = new int[2];

		protected MeterMode()
		{
		}

		protected abstract void InitMode();

		protected void AddMode(string name, MeterUnits units, bool selected)
		{
			units.Type = CurrentType;
			mModes.Add(name);
			mUnits.Add(units);
			if (selected)
				CurrentModeIndex = mModes.Count - 1;
		}

		public override int CurrentModeIndex
		{
			get { return doubleModeSwitch != -1 ? doubleModeSwitchArray[doubleModeSwitch] : base.CurrentModeIndex; }
			set
			{
				if (doubleModeSwitch != -1)
					doubleModeSwitchArray[doubleModeSwitch] = value;
				else
					base.CurrentModeIndex = value;
			}
		}

		public int DoubleModeSwitch
		{
			get { return doubleModeSwitch; }
			set { doubleModeSwitch = value; }
		}

		public int[] DoubleModeSwitchArray
		{
			get { return doubleModeSwitchArray; }
		}

		public override ValueModes Clone()
		{
			MeterMode copy = (MeterMode)base.Clone();
			copy.doubleModeSwitchArray = (int[])doubleModeSwitchArray.Clone();
			return copy;
		}
	}

	/// <summary>One function of a meter function list. ToString gives the fixed Name.</summary>
	public class LVFunction
	{
		private string mName;
		private string mLabel;
		private int mFunctionID;
		private ValueModes mModes;

		public LVFunction(string name, int functionID, ValueModes modes)
		{
			mName = name;
			mLabel = name;
			mFunctionID = functionID;
			mModes = modes;
		}

		public string Name
		{
			get { return mName; }
		}

		public string Label
		{
			get { return mLabel; }
			set { mLabel = value; }
		}

		public int FunctionID
		{
			get { return mFunctionID; }
			set { mFunctionID = value; }
		}

		public ValueModes Modes
		{
			get { return mModes; }
			set { mModes = value; }
		}

		public int CurrentModeIndex
		{
			get { return mModes.CurrentModeIndex; }
			set { mModes.CurrentModeIndex = value; }
		}

		public int CurrentUnitsIndex
		{
			get { return mModes.CurrentUnits.CurrentUnitIndex; }
			set { mModes.CurrentUnits.CurrentUnitIndex = value; }
		}

		internal LVFunction Copy()
		{
			LVFunction copy = new LVFunction(mName, mFunctionID, mModes.Clone());
			copy.mLabel = mLabel;
			return copy;
		}

		public override string ToString()
		{
			return mName;
		}
	}

	/// <summary>
	/// An ordered list of functions with a current one. The current function is kept by
	/// position; CurrentFunctionID and CurrentFunctionIndex both select it.
	/// </summary>
	public abstract class LVMeterFunction
	{
		private ArrayList mFunctions = new ArrayList();
		protected int currentFunctionIndex;

		public LVFunction[] Functions
		{
			get { return (LVFunction[])mFunctions.ToArray(typeof(LVFunction)); }
		}

		/// <summary>The labels of the functions, by position.</summary>
		public string[] Labels
		{
			get
			{
				string[] labels = new string[mFunctions.Count];
				for (int i = 0; i < labels.Length; i++)
					labels[i] = ((LVFunction)mFunctions[i]).Label;
				return labels;
			}
			set
			{
				for (int i = 0; i < value.Length && i < mFunctions.Count; i++)
					((LVFunction)mFunctions[i]).Label = value[i];
			}
		}

		public int CurrentFunctionIndex
		{
			get { return currentFunctionIndex; }
			set { currentFunctionIndex = value; }
		}

		/// <summary>ID of the current function (-1 if none); setting an absent ID changes nothing.</summary>
		public int CurrentFunctionID
		{
			get
			{
				LVFunction function = GetFunctionFromIndex(currentFunctionIndex);
				return function == null ? -1 : function.FunctionID;
			}
			set
			{
				int index = IndexOfID(value);
				if (index != -1)
					currentFunctionIndex = index;
			}
		}

		private int IndexOfID(int functionId)
		{
			for (int i = 0; i < mFunctions.Count; i++)
				if (((LVFunction)mFunctions[i]).FunctionID == functionId)
					return i;
			return -1;
		}

		public void AddFunction(string label, int functionId, ValueModes modes)
		{
			mFunctions.Add(new LVFunction(label, functionId, modes));
		}

		/// <summary>Appends a copy of the function (its modes cloned).</summary>
		public void AddFunction(LVFunction function)
		{
			mFunctions.Add(function.Copy());
		}

		/// <summary>Removes the function with this ID, if any; the current function stays current.</summary>
		public void RemoveFunction(int functionId)
		{
			int index = IndexOfID(functionId);
			if (index == -1)
				return;
			mFunctions.RemoveAt(index);
			if (currentFunctionIndex > index)
				currentFunctionIndex--;
			if (currentFunctionIndex >= mFunctions.Count)
				currentFunctionIndex = Math.Max(mFunctions.Count - 1, 0);
		}

		public LVFunction GetFunctionFromIndex(int index)
		{
			return index >= 0 && index < mFunctions.Count ? (LVFunction)mFunctions[index] : null;
		}

		public LVFunction GetFunctionFromID(int functionId)
		{
			return GetFunctionFromIndex(IndexOfID(functionId));
		}

		public virtual LVFunction GetCurrentFunction()
		{
			return GetFunctionFromIndex(currentFunctionIndex);
		}

		public void Translate()
		{
			TranslateLabel();
		}

		public virtual void TranslateLabel()
		{
		}

		public virtual void RemoveAIFunctions()
		{
		}

		/// <summary>The input channels the current function reads.</summary>
		public virtual ArrayList GetRequiredInputs()
		{
			return new ArrayList();
		}

		public abstract LVMeterFunction Clone();

		public virtual LVMeterFunction Clone(int units)
		{
			return Clone();
		}

		public abstract double CalculateCurrentFunction(int meterIndex, object inputData);
	}

	/// <summary>A meter type: a named function list with its type ID.</summary>
	public class LVMeterType
	{
		private string mName;
		private int mMeterTypeID;
		private LVMeterFunction mFunctions;

		public LVMeterType(string name, int meterTypeID, LVMeterFunction functions)
		{
			mName = name;
			mMeterTypeID = meterTypeID;
			mFunctions = functions;
		}

		public string Name
		{
			get { return mName; }
		}

		public int MeterTypeID
		{
			get { return mMeterTypeID; }
		}

		public LVMeterFunction Functions
		{
			get { return mFunctions; }
		}

		public LVFunction GetCurrentFunction()
		{
			return mFunctions.GetCurrentFunction();
		}

		public ArrayList GetRequiredInputs()
		{
			return mFunctions.GetRequiredInputs();
		}

		public double CalculateCurrentFunction(int meterIndex, object inputData)
		{
			return mFunctions.CalculateCurrentFunction(meterIndex, inputData);
		}

		public override string ToString()
		{
			return mName;
		}
	}
}
