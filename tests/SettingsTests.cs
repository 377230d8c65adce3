using System;
using System.Collections.Generic;
using System.Drawing;
using RaltaLia.GarmeTec.LVEmsCommon;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>The settings rules: lookup by id, every change reaching Write, rejected values kept out.</summary>
	public class SettingsTests
	{
		/// <summary>The window's settings (BrimeVexSettings is internal to the program).</summary>
		static LVMeteringSettings WindowSettings()
		{
			return (LVMeteringSettings)Activator.CreateInstance(typeof(LVMeteringSettings).Assembly.GetType("RaltaLia.GarmeTec.BrimeVex.BrimeVexSettings"));
		}

		/// <summary>Records what reaches Write.</summary>
		class RecordingSettings : LVMeteringSettings
		{
			public List<LVSetting> Written = new List<LVSetting>();
			public override void Write() { }
			public override void Write(LVSetting setting) { Written.Add(setting); }
			public override void Translate() { }
		}

		[Fact]
		public void SettingsAreFoundByIdWhereverTheyWereAdded()
		{
			LVMeteringSettings s = WindowSettings();
			// The meter blocks are added in grid order (M13 fourth), yet block k starts at id 6 + 5k.
			for (int k = 0; k < 18; k++)
				Assert.Equal((LVEmsGlobal.MeterName)k, s[6 + 5 * k].Value);
			Assert.Equal(60f, s[LVMeteringSettings.Setting.FundamentalFreq].Value);
			Func<Point, object> meterAt = p => s.GetType().GetMethod("GetMeterIDFromPosition").Invoke(s, new object[] { p });
			Assert.Equal(LVEmsGlobal.MeterName.M13, meterAt(new Point(3, 0)));
			Assert.Equal(LVEmsGlobal.MeterName.M4, meterAt(new Point(4, 0)));
			Assert.Equal("en", new BrimeVexAppSettings()["Language"].Value);
		}

		[Fact]
		public void EveryAssignmentReachesWrite()
		{
			RecordingSettings s = new RecordingSettings();
			LVSetting layout = s[LVMeteringSettings.Setting.MeterPosition];
			// The restore assigns the same layout twice; both must reach Write.
			layout.Value = layout.Value;
			layout.Value = layout.Value;
			s[LVMeteringSettings.Setting.NbVisibleRow].Value = 2;
			Assert.Equal(new[] { layout, layout, s[0] }, s.Written);
			Assert.Equal(2, s[0].Value);
		}

		[Fact]
		public void RejectedFundamentalFrequencyIsKept()
		{
			LVMeteringSettings s = WindowSettings();
			LVSetting freq = s[LVMeteringSettings.Setting.FundamentalFreq];
			// Out of 9.77..175 Hz, or not a float: kept out (an accepted value would go on to Write).
			freq.Value = 200f;
			freq.Value = 50;
			Assert.Equal(60f, freq.Value);
		}
	}
}
