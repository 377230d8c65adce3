// Stand-in for the maker's settings library (RaltaLia): settings, their validators and the settings container.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaLia
{
	/// <summary>Checks a value before a setting takes it.</summary>
	public interface IValidater
	{
		bool Validate(object value);
	}

	/// <summary>Accepts only values of one exact type.</summary>
	public class LVTypeValidater : IValidater
	{
		private Type mType;

		public LVTypeValidater(Type type)
		{
			mType = type;
		}

		public bool Validate(object value)
		{
			return value != null && value.GetType() == mType;
		}
	}

	/// <summary>Accepts only numbers between min and max, both included.</summary>
	public class LVDomainValidater : IValidater
	{
		private float mMin;
		private float mMax;

		public LVDomainValidater(float min, float max)
		{
			mMin = min;
			mMax = max;
		}

		public bool Validate(object value)
		{
			double d = Convert.ToDouble(value);
			return d >= mMin && d <= mMax;
		}
	}

	/// <summary>One setting: a value known by its id.</summary>
	public class LVSetting
	{
		private object mValue;
		private int mId;
		private IValidater[] mValidaters;

		/// <summary>Raised on every assignment, even of the same value; the sender is the setting.</summary>
		public event EventHandler SettingChanged;

		public LVSetting(object value, int id, Type type, params IValidater[] validaters)
		{
			mValue = value;
			mId = id;
			mValidaters = validaters;
		}

		public int Id
		{
			get { return mId; }
		}

		/// <summary>A value one of the validaters rejects is traced and not taken.</summary>
		public object Value
		{
			get { return mValue; }
			set
			{
				if (mValidaters != null)
				{
					foreach (IValidater v in mValidaters)
					{
						if (!v.Validate(value))
						{
							Trace.WriteLine("Setting " + mId + " rejects the value " + value);
							return;
						}
					}
				}
				SetValue(value);
			}
		}

		/// <summary>Takes the value without validation and raises SettingChanged.</summary>
		public void SetValue(object value)
		{
			mValue = value;
			EventHandler handler = SettingChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>The settings of a container, found by their id; each one added is hooked to the container.</summary>
	public class LVSettingList
	{
		private Dictionary<int, LVSetting> mSettings = new Dictionary<int, LVSetting>();
		private EventHandler mChanged;

		public LVSettingList(EventHandler changed)
		{
			mChanged = changed;
		}

		public void Add(LVSetting setting)
		{
			mSettings[setting.Id] = setting;
			setting.SettingChanged += mChanged;
		}

		public LVSetting this[int id]
		{
			get { return mSettings[id]; }
		}
	}

	/// <summary>Base of the settings containers: every change of a setting it holds reaches OnSettingsChanged.</summary>
	public class LVCommonSettings
	{
		protected LVSettingList mSettings;

		public LVCommonSettings()
		{
			mSettings = new LVSettingList(OnSettingsChanged);
		}

		/// <summary>The setting whose Id is id, wherever it was added.</summary>
		public LVSetting this[int id]
		{
			get { return mSettings[id]; }
		}

		/// <summary>The setting named by a member of the container's nested Setting enum.</summary>
		public LVSetting this[string name]
		{
			get
			{
				Type t = GetType();
				while (t.GetNestedType("Setting") == null)
				{
					t = t.BaseType;
				}
				return this[(int)Enum.Parse(t.GetNestedType("Setting"), name)];
			}
		}

		protected virtual void OnSettingsChanged(object sender, EventArgs e)
		{
		}

		public virtual void Write()
		{
		}

		public virtual void Write(LVSetting setting)
		{
		}
	}
}
