using System;
using System.Diagnostics;
using System.Numerics;
using System.Runtime.Remoting;
using System.Threading;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;
using Xunit;

namespace RaltaLia.GarmeTec.BrimeVex.Tests
{
	/// <summary>Meter values computed from the samples of an acquisition, through the meter types as the grid calls them.</summary>
	public class MeteringDataTests
	{
		const double W = 2 * Math.PI / 128;

		/// <summary>17 channels of n samples, 128 per cycle; channel j holds f(j, k).</summary>
		static MeteringData Data(int n, Func<int, int, double> f)
		{
			double[][] c = new double[17][];
			for (int j = 0; j < 17; j++)
			{
				c[j] = new double[n];
				for (int k = 0; k < n; k++)
					c[j][k] = f(j, k);
			}
			return new MeteringData(c);
		}

		/// <summary>A sine of RMS value rms, harmonic h, phase deg (degrees) at sample k.</summary>
		static double Sine(double rms, int h, double deg, int k)
		{
			return rms * Math.Sqrt(2) * Math.Cos(h * W * k + deg * Math.PI / 180);
		}

		static double Value(LVMeterEmsType type, int functionId, int mode, MeteringData data)
		{
			type.Functions.CurrentFunctionID = functionId;
			type.GetCurrentFunction().CurrentModeIndex = mode;
			return type.CalculateCurrentFunction(0, data);
		}

		[Fact]
		public void CouplingModesOfOneInput()
		{
			// E1, I1 and AI2: 5 DC + 100 RMS fundamental + 10 RMS third harmonic, peaking together at a sample.
			MeteringData data = Data(1024, (j, k) => j == 0 || j == 4 || j == 9 ? 5 + Sine(100, 1, 45, k) + Sine(10, 3, 135, k) : 0);
			double ac = Math.Sqrt(100 * 100 + 10 * 10), cf = 110 * Math.Sqrt(2) / ac;
			// Modes: AC, DC, AC 1, AC 3, AC 4, AC h, THD, THD 1, CF.
			int[] modes = { 0, 1, 2, 4, 5, 17, 18, 19, 20 };
			double[] expected = { ac, 5, 100, 10, 0, 10, 10, 1000 / ac, cf };
			LVMeterEmsType voltage = new LVMeterEmsType("E", 1, new LVMeterVoltageFunction(1));
			LVMeterEmsType current = new LVMeterEmsType("I", 2, new LVMeterCurrentFunction(1));
			for (int m = 0; m < modes.Length; m++)
			{
				Assert.Equal(expected[m], Value(voltage, 0, modes[m], data), 6);
				Assert.Equal(expected[m], Value(current, 0, modes[m], data), 6);
			}
			// The extended window lists AC, DC, CF; the AI modes list AC, DC, CF (and THD for voltage).
			Assert.Equal(cf, Value(new LVMeterEmsType("E", 1, new LVMeterVoltageFunction(0)), 0, 2, data), 6);
			voltage.Functions.AddFunction("AI2", 18, new MeterModeCouplingV_AI());
			Assert.Equal(cf, Value(voltage, 18, 2, data), 6);
			Assert.Equal(10, Value(voltage, 18, 3, data), 6);
			current.Functions.AddFunction("AI2", 18, new MeterModeCouplingI_AI());
			Assert.Equal(5, Value(current, 18, 1, data), 6);
		}

		[Fact]
		public void SumsAndSequenceComponentsOfSeveralInputs()
		{
			// E1..E3 (I1..I3): 100, 80 and 60 RMS at 0°, -120°, +120°; E4 (I4): DC 3.
			double[] rms = { 100, 80, 60 }, deg = { 0, -120, 120 };
			MeteringData data = Data(256, (j, k) => j % 4 == 3 ? 3 : j < 8 ? Sine(rms[j % 4], 1, deg[j % 4], k) : 0);
			Complex a = Complex.FromPolarCoordinates(1, 2 * Math.PI / 3);
			Complex e1 = 100, e2 = Complex.FromPolarCoordinates(80, -2 * Math.PI / 3), e3 = Complex.FromPolarCoordinates(60, 2 * Math.PI / 3);
			foreach (LVMeterEmsType type in new[] { new LVMeterEmsType("E", 1, new LVMeterVoltageFunction(1)), new LVMeterEmsType("I", 2, new LVMeterCurrentFunction(1)) })
			{
				Assert.Equal((e1 + e2).Magnitude, Value(type, 4, 0, data), 6);
				Assert.Equal(3, Value(type, 6, 1, data), 6);
				Assert.Equal((e1 + e2 + e3).Magnitude, Value(type, 14, 0, data), 6);
				Assert.Equal(80, Value(type, 15, 0, data), 6);
				Assert.Equal(80, Value(type, 16, 0, data), 6);
				Assert.Equal(((e1 + a * a * e2 + a * e3) / 3).Magnitude, Value(type, 16, 1, data), 6);
				Assert.Equal(((e1 + e2 + e3) / 3).Magnitude, Value(type, 16, 2, data), 6);
			}
		}

		[Fact]
		public void PowerFactorImpedanceAndPhaseShiftOfVoltageCurrentPairs()
		{
			// E1 = 100 V, I1 = 2 A lagging 30° plus 1 A third harmonic; E2 = 100 V at -120°, I2 = 2 A leading it by 60°.
			MeteringData data = Data(2048, (j, k) => j == 0 ? Sine(100, 1, 0, k) : j == 4 ? Sine(2, 1, -30, k) + Sine(1, 3, 0, k)
				: j == 1 ? Sine(100, 1, -120, k) : j == 5 ? Sine(2, 1, -60, k) : 0);
			LVMeterEmsType pf = new LVMeterEmsType("PF", 6, new LVMeterPowerFactorFunction(1));
			double p1 = 200 * Math.Cos(Math.PI / 6), s1 = 100 * Math.Sqrt(5), p2 = 200 * Math.Cos(Math.PI / 3);
			Assert.Equal(p1 / s1, Value(pf, 0, 0, data), 6);
			Assert.Equal(Math.Cos(Math.PI / 6), Value(pf, 0, 1, data), 6);
			Assert.Equal(-0.5, Value(pf, 1, 0, data), 6);
			// Q1 + Q2 < 0: the sum leads.
			Assert.Equal(-(p1 + p2) / (s1 + 200), Value(pf, 10, 0, data), 6);

			LVMeterEmsType z = new LVMeterEmsType("Z", 5, new LVMeterImpedanceFunction());
			Assert.Equal(new[] { 50 * Math.Cos(Math.PI / 6), 25, 50, 50 / Math.Cos(Math.PI / 6), 100 },
				new[] { Value(z, 0, 0, data), Value(z, 0, 1, data), Value(z, 0, 2, data), Value(z, 4, 0, data), Value(z, 4, 1, data) }, new Close());

			LVMeterEmsType shift = new LVMeterEmsType("φ", 14, new LVMeterPhaseShiftFunction());
			Assert.Equal(new[] { 30.0, -60, 120 }, new[] { Value(shift, 0, 0, data), Value(shift, 1, 0, data), Value(shift, 4, 0, data) }, new Close());
		}

		[Fact]
		public void SpeedRatioAndPhaseAngleReadTheirInput()
		{
			// Channel j holds 10·j plus a ripple that averages out.
			MeteringData data = Data(256, (j, k) => 10 * j + Sine(1, 1, 0, k));
			Assert.Equal(160, Value(new LVMeterEmsType("n", 11, new LVMeterSpeedFunction()), 0, 0, data), 6);
			LVMeterEmsType ratio = new LVMeterEmsType("%", 12, new LVMeterRatioFunction());
			ratio.Functions.AddFunction("AI3", 3, new MeterModeRatio_AI());
			Assert.Equal(100, Value(ratio, 3, 0, data), 6);
			LVMeterEmsType angle = new LVMeterEmsType("°", 13, new LVMeterPhaseAngleFunction());
			angle.Functions.AddFunction("AI6", 6, new MeterModePhaseAngle_AI());
			Assert.Equal(130, Value(angle, 6, 0, data), 6);
		}

		[Fact]
		public void PowerOfVoltageCurrentPairsAndMechanicalPower()
		{
			Module();
			// E1 = 100 V, I1 = 2 A lagging 30°; E2 = 50 V at 90°, I2 = 1 A at 90°; AI7 = 2 N·m, AI8 = 1500 r/min.
			MeteringData data = Data(1024, (j, k) => j == 0 ? Sine(100, 1, 0, k) : j == 4 ? Sine(2, 1, -30, k)
				: j == 1 ? Sine(50, 1, 90, k) : j == 5 ? Sine(1, 1, 90, k) : j == 14 ? 2 : j == 15 ? 1500 : 0);
			LVMeterEmsType power = new LVMeterEmsType("P", 3, new LVMeterPowerFunction());
			double p1 = 200 * Math.Cos(Math.PI / 6), pm = 2 * 1500 * 2 * Math.PI / 60;
			Assert.Equal(new[] { p1, 100, 200, -50, 100 * Math.Sin(2 * Math.PI / 3), p1 + 50, 3 * p1, pm },
				new[] { Value(power, 0, 0, data), Value(power, 0, 1, data), Value(power, 0, 2, data), Value(power, 7, 0, data),
				Value(power, 7, 1, data), Value(power, 10, 0, data), Value(power, 12, 0, data), Value(power, 16, 0, data) }, new Close());

			LVMeterEmsType torque = new LVMeterEmsType("T", 10, new LVMeterTorqueFunction());
			torque.Functions.AddFunction("AI7", 7, new MeterModeTorque(0));
			Assert.Equal(2, Value(torque, 7, 0, data), 6);
			LVMeterEmsType efficiency = new LVMeterEmsType("η", 4, new LVMeterEfficiencyFunction());
			Assert.Equal(new[] { 100 * pm / p1, 100 * 50 / p1, 100 * (p1 + 50) / pm },
				new[] { Value(efficiency, 0, 0, data), Value(efficiency, 3, 0, data), Value(efficiency, 5, 0, data) }, new Close());
		}

		[Fact]
		public void FrequencyReadsBackAtTheSampleFrequencyOfTheInterface()
		{
			float fs = ((IEmsDaiController)Module().AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), 0)).GetSampleFrequency(0);
			// E1 at 50 Hz, I2 at 62.5 Hz with DC, AI2 at 8 Hz.
			MeteringData data = Data(2048, (j, k) => Math.Sin(2 * Math.PI * k / fs * (j == 0 ? 50 : j == 5 ? 62.5 : 8)) + (j == 5 ? 3 : 0));
			LVMeterEmsType f = new LVMeterEmsType("f", 7, new LVMeterFrequencyFunction(0));
			f.Functions.AddFunction("AI2", 9, new MeterModeFrequency_AI());
			Assert.Equal(new[] { 50, 62.5, 8 }, new[] { Value(f, 0, 0, data), Value(f, 5, 0, data), Value(f, 9, 0, data) }, new Close());
		}

		[Fact]
		public void EnergyAndReactiveIntegralGrowWithTimeAndRestartOnReset()
		{
			LVCommonSettings settings = Module().Settings;
			// E1 = 100 V, I1 = 2 A lagging 30°: P = 173.2 W, Q = 100 var.
			MeteringData data = Data(256, (j, k) => j == 0 ? Sine(100, 1, 0, k) : j == 4 ? Sine(2, 1, -30, k) : 0);
			LVMeterEmsType w = new LVMeterEmsType("W", 8, new LVMeterEnergyFunction()), q = new LVMeterEmsType("ΣQ", 9, new LVMeterReactivePowerIntegralFunction());
			settings[2].Value = LVMeteringSettings.RefreshMode.ContinuousRefresh;
			MeteringData.SetTimeReset(4, true);
			MeteringData.SetTimeReset(5, true);
			Stopwatch time = Stopwatch.StartNew();
			Assert.Equal(0, w.CalculateCurrentFunction(4, data));
			Assert.Equal(0, q.CalculateCurrentFunction(5, data));
			Thread.Sleep(300);
			double energy = w.CalculateCurrentFunction(4, data), reactive = q.CalculateCurrentFunction(5, data);
			Assert.InRange(energy, 173.2 * 0.3, 173.3 * time.Elapsed.TotalSeconds);
			Assert.InRange(reactive, 100 * 0.3, 100 * time.Elapsed.TotalSeconds);
			// A single refresh shows the held value; after a reset the meter starts again from 0.
			settings[2].Value = LVMeteringSettings.RefreshMode.Stopped;
			Assert.Equal(energy, w.CalculateCurrentFunction(4, data));
			settings[2].Value = LVMeteringSettings.RefreshMode.ContinuousRefresh;
			MeteringData.SetTimeReset(4, true);
			Assert.Equal(0, w.CalculateCurrentFunction(4, data));
			settings[2].Value = LVMeteringSettings.RefreshMode.Stopped;
		}

		/// <summary>The window's module and app, made once per process as BrimeVexModule.Main makes them; the
		/// acquisition service is answered in this process, on localhost, by one interface controller.</summary>
		static BrimeVexModule Module()
		{
			lock (typeof(MeteringDataTests))
			{
				if (BrimeVex.GetApp() == null)
				{
					BrimeVexModule module = new BrimeVexModule(IntPtr.Zero, 9461);
					module.ClientPort = 9461;
					module.Initialize();
					new BrimeVex(module, "tcp://localhost:9461/GarmeTecAcq.rem", "", 0);
					RemotingServices.Marshal(new Service(), "GarmeTecAcq.rem");
				}
				return BrimeVex.GetApp().Module;
			}
		}

		class Service : MarshalByRefObject, IFactory
		{
			LVEmsDaiController mDevice = new LVEmsDaiController(0, "", new double[17][], 0, LVEmsGlobal.ACNetwork.Freq_60);
			public object GetMultiInstanceOf(Type type, int index) { return mDevice; }
			public object GetInstanceOf(Type type) { return mDevice; }
			public object CreateInstance(Type type, object[] args) { return null; }
			public object CreateMultiInstance(Type type, int index, object[] args) { return null; }
			public int GetNbInstance(Type type) { return 1; }
		}

		class Close : System.Collections.Generic.IEqualityComparer<double>
		{
			public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-4; }
			public int GetHashCode(double x) { return 0; }
		}
	}
}
