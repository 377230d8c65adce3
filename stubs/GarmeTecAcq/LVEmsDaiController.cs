// Stand-in for the maker's acquisition service library (RaltaLia): the controller of one data acquisition interface.
using System;
using System.Collections;
using RaltaLia.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>How the interface module is connected.</summary>
	public enum ModuleConnectionMode { Standalone, Host }

	/// <summary>
	/// Plays the data acquisition interface of one index: it keeps the settings the window sends
	/// and samples the signals it was given into MeteringData for the providers of its index.
	/// </summary>
	public class LVEmsDaiController : MarshalByRefObject, IEmsDaiController
	{
		/// <summary>Samples the acquisition memory holds for all inputs of one window: 17 inputs at 1024.</summary>
		const int MemorySize = 17 * 1024;
		/// <summary>Samples per cycle of the fundamental in every sampling window (2048/16, 1024/8, 256/2).</summary>
		const int SamplesPerCycle = 128;
		const int NbChannels = 17;

		int mIndex;
		string mSerialNumber;
		// Per channel: DC offset, peak range (0 = none), then RMS and phase in degrees of harmonic 1, 2, ...
		double[][] mSignals;
		// Frequency of the signals' fundamental; 0 makes them follow the base frequency.
		float mSignalFrequency;
		ArrayList[] mInputs = new ArrayList[18];
		int mNbSamples = 2048;
		int mNbCycles = 16;
		float mBaseFrequency = 60;
		float mSampleFrequency;
		LVEmsGlobal.ACNetwork mACNetwork;
		ModuleConnectionMode mConnectionMode = ModuleConnectionMode.Standalone;
		bool[] mClipping = new bool[NbChannels];
		bool mLastInputsError;
		ArrayList mProviders = new ArrayList();

		public LVEmsDaiController(int index, string serialNumber, double[][] signals, float signalFrequency, LVEmsGlobal.ACNetwork network)
		{
			mIndex = index;
			mSerialNumber = serialNumber;
			mSignals = signals;
			mSignalFrequency = signalFrequency;
			mACNetwork = network;
			mSampleFrequency = mNbSamples * mBaseFrequency / mNbCycles;
			for (int i = 0; i < mInputs.Length; i++)
				mInputs[i] = new ArrayList();
		}

		public override object InitializeLifetimeService() { return null; }

		/// <summary>Adds a provider that receives each acquisition of this index (latest only).</summary>
		public void AddProvider(LVBasicAcqDataProvider provider) { lock (mProviders) mProviders.Add(provider); }

		void Log(string call, params object[] args)
		{
			string[] a = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
				a[i] = args[i] is ArrayList ? "[" + string.Join(",", ((ArrayList)args[i]).ToArray()) + "]" : Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture);
			Console.WriteLine("[" + mIndex + "] " + call + "(" + string.Join(", ", a) + ")");
		}

		public ModuleConnectionMode GetConnectionMode() { Log("GetConnectionMode"); return mConnectionMode; }
		public string GetModuleSerialNumber() { Log("GetModuleSerialNumber"); return mSerialNumber; }
		public LVEmsGlobal.ACNetwork GetACNetwork() { Log("GetACNetwork"); return mACNetwork; }
		public bool Clipping(int channel) { Log("Clipping", channel); return mClipping[channel]; }
		public int GetNbSamplePerInput() { Log("GetNbSamplePerInput"); return mNbSamples; }
		public float GetSampleFrequency() { Log("GetSampleFrequency"); return mSampleFrequency; }
		public float GetSampleFrequency(int channel) { Log("GetSampleFrequency", channel); return mSampleFrequency; }
		public void SetSampleFrequency(float frequency) { Log("SetSampleFrequency", frequency); mSampleFrequency = frequency; }

		/// <summary>The rate follows the window only when the cycles or the base frequency change.</summary>
		public void SetNbSamplePerInput(int nbSamples) { Log("SetNbSamplePerInput", nbSamples); mNbSamples = nbSamples; }

		public void SetNbCycles(int nbCycles)
		{
			Log("SetNbCycles", nbCycles);
			mNbCycles = nbCycles;
			mSampleFrequency = mNbSamples * mBaseFrequency / mNbCycles;
		}

		public void SetBaseFrequency(int channel, float frequency)
		{
			Log("SetBaseFrequency", channel, frequency);
			mBaseFrequency = frequency;
			mSampleFrequency = mNbSamples * mBaseFrequency / mNbCycles;
		}

		public void SetMeteringInputs(int meterIndex, ArrayList inputs)
		{
			Log("SetMeteringInputs", meterIndex, inputs);
			lock (mInputs) mInputs[meterIndex] = new ArrayList(inputs);
		}

		/// <summary>
		/// Samples every input a meter slot asks for and hands the data to the providers. The inputs
		/// must fit the acquisition memory; a window reduced to fewer samples per cycle must return
		/// to full size once they fit again. The window retries on both, so neither is answered
		/// twice in a row.
		/// </summary>
		public LVEmsGlobal.ErrorType SetStartMeteringAcq(bool start)
		{
			Log("SetStartMeteringAcq", start);
			if (!start)
				return LVEmsGlobal.ErrorType.NoError;
			ArrayList used = new ArrayList();
			lock (mInputs)
				foreach (ArrayList slot in mInputs)
					foreach (int ch in slot)
						if (!used.Contains(ch))
							used.Add(ch);
			LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NoError;
			if (!mLastInputsError && used.Count * mNbSamples > MemorySize)
				error = LVEmsGlobal.ErrorType.ErrorTooManyInputs;
			else if (!mLastInputsError && mNbSamples < SamplesPerCycle * mNbCycles && used.Count * 2 * mNbSamples <= MemorySize)
				error = LVEmsGlobal.ErrorType.ErrorNotEnoughInputs;
			mLastInputsError = error != LVEmsGlobal.ErrorType.NoError;
			if (mLastInputsError)
			{
				Console.WriteLine("[" + mIndex + "]   -> " + error + " (" + used.Count + " inputs x " + mNbSamples + " samples)");
				return error;
			}

			double[][] channels = new double[NbChannels][];
			double f = mSignalFrequency > 0 ? mSignalFrequency : mBaseFrequency;
			for (int ch = 0; ch < NbChannels; ch++)
			{
				channels[ch] = new double[mNbSamples];
				mClipping[ch] = false;
				double[] s = mSignals[ch];
				if (s == null || !used.Contains(ch))
					continue;
				for (int k = 0; k < mNbSamples; k++)
				{
					double t = k / (double)mSampleFrequency, v = s[0];
					for (int h = 1; 2 * h + 1 < s.Length; h++)
						v += Math.Sqrt(2) * s[2 * h] * Math.Sin(2 * Math.PI * h * f * t + s[2 * h + 1] * Math.PI / 180);
					if (s[1] > 0 && Math.Abs(v) > s[1])
					{
						v = Math.Sign(v) * s[1];
						mClipping[ch] = true;
					}
					channels[ch][k] = v;
				}
			}
			MeteringData data = new MeteringData(channels);
			lock (mProviders)
				foreach (LVBasicAcqDataProvider provider in mProviders)
					provider.Put(data);
			Console.WriteLine("[" + mIndex + "]   -> NoError: inputs [" + string.Join(",", used.ToArray()) + "], " + mNbSamples + " samples at " + mSampleFrequency + " Hz to " + mProviders.Count + " provider(s)");
			return error;
		}
	}
}
