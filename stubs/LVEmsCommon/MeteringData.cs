// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the metering data packet,
// which carries the samples of one acquisition and computes every meter value from them.
using System;
using System.Numerics;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>
	/// One metering acquisition: channels 0 to 3 = E1 to E4, 4 to 7 = I1 to I4, 8 to 15 = AI1 to AI8,
	/// 16 = speed input, NbrPoints samples each, 128 samples per cycle of the fundamental. AI and speed
	/// samples are in engineering units (N·m, r/min, %, °, A, V, Hz).
	/// </summary>
	[Serializable]
	public class MeteringData : RaltaLia.Acq.LVAcqData
	{
		#region Fields
		const int SamplesPerCycle = 128;
		// Inputs summed by voltage/current IDs 0 to 14, one bit per input (bit 0 = E1/I1).
		static readonly int[] mSumInputs = { 1, 2, 4, 8, 3, 5, 9, 6, 10, 12, 7, 11, 13, 14, 15 };
		// (E, I) input numbers of power, power factor, energy and ΣQ indexes 0 to 9.
		static readonly int[] mPairE = { 0, 1, 2, 3, 0, 0, 0, 1, 2, 3 };
		static readonly int[] mPairI = { 0, 1, 2, 3, 1, 2, 3, 0, 0, 0 };
		// (a, b) channels of phase-shift indexes 0 to 9.
		static readonly int[] mShiftA = { 0, 1, 2, 3, 0, 0, 0, 1, 1, 2 };
		static readonly int[] mShiftB = { 4, 5, 6, 7, 1, 2, 3, 2, 3, 3 };
		static readonly Complex[] mTurn = new Complex[SamplesPerCycle];
		// Energy and ΣQ accumulation of meters 0 to 17, kept across acquisitions.
		static double[] mAccum = new double[18];
		static long[] mLastTicks = new long[18];
		static int[] mAccumKey = new int[18];
		static bool[] mReset = new bool[18];

		double[][] mChannels;
		int mNbrPoints;
		#endregion

		static MeteringData()
		{
			for (int k = 0; k < SamplesPerCycle; k++)
				mTurn[k] = Complex.FromPolarCoordinates(1, -2 * Math.PI * k / SamplesPerCycle);
		}

		public MeteringData(double[][] channels)
		{
			mChannels = channels;
			NbrPoints = channels[0].Length;
		}

		public int SamplingWindow { get; set; }

		/// <summary>Samples per input to use; at most those this acquisition holds (the interface may have
		/// been set to more since).</summary>
		public int NbrPoints
		{
			get { return mNbrPoints; }
			set { mNbrPoints = Math.Min(value, mChannels[0].Length); }
		}

		/// <summary>Restarts the energy or ΣQ accumulation of meter meterIndex at its next value.</summary>
		public static void SetTimeReset(int meterIndex, bool reset)
		{
			mReset[meterIndex] = reset;
		}

		#region Helpers
		double Mean(double[] x)
		{
			double s = 0;
			for (int k = 0; k < NbrPoints; k++)
				s += x[k];
			return s / NbrPoints;
		}

		double Rms(double[] x, double offset)
		{
			double s = 0;
			for (int k = 0; k < NbrPoints; k++)
				s += (x[k] - offset) * (x[k] - offset);
			return Math.Sqrt(s / NbrPoints);
		}

		/// <summary>RMS phasor of harmonic h over the whole window (|X| = RMS, arg X = phase of the cosine).</summary>
		Complex Phasor(double[] x, int h)
		{
			Complex s = Complex.Zero;
			for (int k = 0; k < NbrPoints; k++)
				s += x[k] * mTurn[h * k % SamplesPerCycle];
			return s * (Math.Sqrt(2) / NbrPoints);
		}

		/// <summary>RMS of harmonics 2 up to the highest one the window holds.</summary>
		double HarmonicContent(double[] x)
		{
			double s = 0;
			for (int h = 2; h < SamplesPerCycle / 2; h++)
				s += Math.Pow(Phasor(x, h).Magnitude, 2);
			return Math.Sqrt(s);
		}

		static double Ratio(double num, double den)
		{
			return Math.Abs(den) < 1e-12 ? 0 : num / den;
		}
		#endregion

		#region Voltage and current
		public double CalculVoltage(int functionId, int mode)
		{
			return CalculCoupling(0, functionId, mode);
		}

		public double CalculCurrent(int functionId, int mode)
		{
			return CalculCoupling(4, functionId, mode);
		}

		/// <summary>IDs 0 to 14 sum inputs sample by sample; 15 = mean of the three inputs' values; 16 = sequence
		/// components; 17 to 24 = AI1 to AI8, whose mode classes send CF as 2.</summary>
		double CalculCoupling(int first, int id, int mode)
		{
			if (id >= 17)
				return Coupling(mChannels[id - 9], mode == 2 ? 20 : mode);
			if (id == 16)
				return Sequence(first, mode);
			if (id == 15)
				return (Coupling(mChannels[first], mode) + Coupling(mChannels[first + 1], mode) + Coupling(mChannels[first + 2], mode)) / 3;
			double[] x = new double[NbrPoints];
			for (int c = 0; c < 4; c++)
				if ((mSumInputs[id] & 1 << c) != 0)
					for (int k = 0; k < NbrPoints; k++)
						x[k] += mChannels[first + c][k];
			return Coupling(x, mode);
		}

		/// <summary>Mode 0 AC (RMS of the AC part), 1 DC (mean), 2 to 16 RMS of harmonics 1 to 15, 17 harmonic
		/// content, 18 THD against the fundamental in %, 19 THD against the AC RMS in %, 20 crest factor (peak of
		/// the AC part over its RMS).</summary>
		double Coupling(double[] x, int mode)
		{
			double dc = Mean(x);
			double ac = Rms(x, dc);
			switch (mode)
			{
				case 0:
					return ac;
				case 1:
					return dc;
				case 17:
					return HarmonicContent(x);
				case 18:
					return 100 * Ratio(HarmonicContent(x), Phasor(x, 1).Magnitude);
				case 19:
					return 100 * Ratio(HarmonicContent(x), ac);
				case 20:
					double peak = 0;
					for (int k = 0; k < NbrPoints; k++)
						peak = Math.Max(peak, Math.Abs(x[k] - dc));
					return Ratio(peak, ac);
				default:
					return Phasor(x, mode - 1).Magnitude;
			}
		}

		/// <summary>Mode 0 positive, 1 negative, 2 zero sequence RMS of the fundamentals of inputs 1 to 3.</summary>
		double Sequence(int first, int mode)
		{
			Complex a = Complex.FromPolarCoordinates(1, 2 * Math.PI / 3);
			Complex x1 = Phasor(mChannels[first], 1), x2 = Phasor(mChannels[first + 1], 1), x3 = Phasor(mChannels[first + 2], 1);
			if (mode == 0)
				return ((x1 + a * x2 + a * a * x3) / 3).Magnitude;
			if (mode == 1)
				return ((x1 + a * a * x2 + a * x3) / 3).Magnitude;
			return ((x1 + x2 + x3) / 3).Magnitude;
		}
		#endregion

		#region Power
		/// <summary>q = 0 P = mean(v·i); 1 Q = V1·I1·sin(φV1 − φI1) of the fundamentals, positive when the current
		/// lags (inductive); 2 S = Vrms·Irms (true RMS).</summary>
		double PairPower(int e, int i, int q)
		{
			double[] v = mChannels[e], c = mChannels[4 + i];
			if (q == 1)
				return (Phasor(v, 1) * Complex.Conjugate(Phasor(c, 1))).Imaginary;
			if (q == 2)
				return Rms(v, 0) * Rms(c, 0);
			double p = 0;
			for (int k = 0; k < NbrPoints; k++)
				p += v[k] * c[k];
			return p / NbrPoints;
		}

		/// <summary>Index 0 to 9 one pair, 10 pairs 1+2, 11 pairs 1+2+3, 12 to 15 three times pair 1 to 4.</summary>
		double IndexPower(int index, int q)
		{
			if (index == 10 || index == 11)
				return PairPower(0, 0, q) + PairPower(1, 1, q) + (index == 11 ? PairPower(2, 2, q) : 0);
			if (index >= 12)
				return 3 * PairPower(index - 12, index - 12, q);
			return PairPower(mPairE[index], mPairI[index], q);
		}

		/// <summary>Mechanical power in W from the AI7 torque (N·m) and the AI8 speed (r/min).</summary>
		double Pm()
		{
			return Mean(mChannels[14]) * Mean(mChannels[15]) * 2 * Math.PI / 60;
		}

		/// <summary>Index 16 = Pm, in W, or in hp when bit 0 of unitsType is set; modes 0 P, 1 Q, 2 S.</summary>
		public double CalculPower(int functionIndex, int mode, int unitsType)
		{
			if (functionIndex == 16)
				return Pm() / ((unitsType & 1) != 0 ? 745.7 : 1);
			return IndexPower(functionIndex, mode);
		}

		/// <summary>Mode 0 = P/S, mode 1 = cos(φV1 − φI1); the sign is that of Q: positive lagging (inductive),
		/// negative leading (capacitive).</summary>
		public double CalculPowerFactor(int functionIndex, int mode)
		{
			int i = functionIndex >= 12 ? functionIndex - 12 : functionIndex;
			double pf;
			if (mode == 1)
			{
				Complex z = Phasor(mChannels[mPairE[i]], 1) * Complex.Conjugate(Phasor(mChannels[4 + mPairI[i]], 1));
				pf = Ratio(Math.Abs(z.Real), z.Magnitude);
			}
			else
				pf = Ratio(Math.Abs(IndexPower(i, 0)), IndexPower(i, 2));
			return IndexPower(i, 1) < 0 ? -pf : pf;
		}

		/// <summary>Index 0 to 6 as named by the efficiency function, in %.</summary>
		public double CalculEfficiency(int functionIndex, int mode, int unitsType)
		{
			int pairs = functionIndex == 3 ? 1 : functionIndex % 4 + 1;
			double p = 0;
			for (int n = 0; n < pairs; n++)
				p += PairPower(n, n, 0);
			if (functionIndex == 3)
				return 100 * Ratio(PairPower(1, 1, 0), p);
			return 100 * (functionIndex < 3 ? Ratio(Pm(), p) : Ratio(p, Pm()));
		}

		/// <summary>Energy (J) of IndexPower P, accumulated over wall-clock time while refreshing continuously.</summary>
		public double CalculEnergy(int functionIndex, int mode, int meterIndex, bool continuous)
		{
			return Accumulate(0, functionIndex, meterIndex, continuous);
		}

		/// <summary>Integral of IndexPower Q (var·s), like CalculEnergy.</summary>
		public double CalculReactivePowerIntegral(int functionIndex, int mode, int meterIndex, bool continuous)
		{
			return Accumulate(1, functionIndex, meterIndex, continuous);
		}

		/// <summary>Adds the power times the time since this meter's previous value. It starts again from 0 on
		/// SetTimeReset or when the meter changes quantity or function; a single refresh shows the held value.</summary>
		double Accumulate(int q, int functionIndex, int m, bool continuous)
		{
			int key = q * 16 + functionIndex + 1;
			if (mReset[m] || mAccumKey[m] != key)
			{
				mAccum[m] = 0;
				mLastTicks[m] = 0;
				mAccumKey[m] = key;
				mReset[m] = false;
			}
			if (!continuous)
			{
				mLastTicks[m] = 0;
				return mAccum[m];
			}
			long now = DateTime.UtcNow.Ticks;
			if (mLastTicks[m] != 0)
				mAccum[m] += IndexPower(functionIndex, q) * (now - mLastTicks[m]) / TimeSpan.TicksPerSecond;
			mLastTicks[m] = now;
			return mAccum[m];
		}
		#endregion

		#region Impedance, phase shift, frequency
		/// <summary>Z = E1/I1 of the pair index mod 4: 0 to 3 series R, X, Z; 4 to 7 parallel R, X, Z;
		/// 8 to 11 DC resistance.</summary>
		public double CalculImpedance(int functionIndex, int mode)
		{
			double[] v = mChannels[functionIndex % 4], c = mChannels[4 + functionIndex % 4];
			if (functionIndex >= 8)
				return Ratio(Mean(v), Mean(c));
			Complex i1 = Phasor(c, 1);
			if (i1.Magnitude < 1e-12)
				return 0;
			Complex z = Phasor(v, 1) / i1;
			if (mode == 2)
				return z.Magnitude;
			double part = mode == 0 ? z.Real : z.Imaginary;
			return functionIndex < 4 ? part : Ratio(z.Magnitude * z.Magnitude, part);
		}

		/// <summary>φ(a) − φ(b) of the fundamentals in degrees, in (−180, 180]; positive when b lags a.</summary>
		public double CalculPhaseShift(int functionIndex, int mode)
		{
			Complex r = Phasor(mChannels[mShiftA[functionIndex]], 1) * Complex.Conjugate(Phasor(mChannels[mShiftB[functionIndex]], 1));
			return r.Phase * 180 / Math.PI;
		}

		/// <summary>IDs 0 to 15 read channels 0 to 15: periods between the first and last rising zero crossing
		/// of the AC part (with 10 % hysteresis), over their interpolated time.</summary>
		public double CalculFrequency(int functionId, int mode, float sampleFrequency)
		{
			double[] x = mChannels[functionId];
			double dc = Mean(x), band = 0.1 * Rms(x, dc), first = -1, last = -1;
			int periods = -1;
			bool armed = false;
			for (int k = 1; k < NbrPoints; k++)
			{
				double a = x[k - 1] - dc, b = x[k] - dc;
				if (b < -band)
					armed = true;
				else if (armed && a < 0 && b >= 0)
				{
					last = k - 1 + a / (a - b);
					if (++periods == 0)
						first = last;
					armed = false;
				}
			}
			return periods > 0 ? periods * sampleFrequency / (last - first) : 0;
		}
		#endregion

		#region AI inputs
		/// <summary>ID 1 to 8 = AI1 to AI8 (channels 8 to 15); ID 0 = none.</summary>
		double AIMean(int functionId)
		{
			return functionId == 0 ? 0 : Mean(mChannels[7 + functionId]);
		}

		/// <summary>N·m, or lbf·in when bit 1 of unitsType is set; the torque error compensation mode is done by
		/// the torque controller, so both modes read the same.</summary>
		public double CalculTorque(int functionId, int mode, int unitsType)
		{
			return AIMean(functionId) * ((unitsType & 2) != 0 ? 8.850746 : 1);
		}

		/// <summary>ID 0 = the speed input (channel 16), 1 to 8 = AI1 to AI8, in r/min.</summary>
		public double CalculSpeed(int functionId, int mode)
		{
			return functionId == 0 ? Mean(mChannels[16]) : AIMean(functionId);
		}

		public double CalculRatio(int functionId, int mode)
		{
			return AIMean(functionId);
		}

		public double CalculPhaseAngle(int functionId, int mode)
		{
			return AIMean(functionId);
		}
		#endregion
	}
}
