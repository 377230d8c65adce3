// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the EMS-wide enums.
namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>
	/// Enums shared by the EMS instruments. The code uses several spellings of some members; each
	/// extra spelling is an alias of the same value.
	/// </summary>
	public static class LVEmsGlobal
	{
		/// <summary>Length of the acquisition window (setting 4).</summary>
		public enum SamplingWindow
		{
			/// <summary>16 cycles, 2048 samples per input.</summary>
			Extended = 0,
			/// <summary>8 cycles, 1024 samples per input.</summary>
			_8Cycles = 1,
			/// <summary>2 cycles, 256 samples per input.</summary>
			_2Cycles = 2,
			EntireWindow = Extended,
			Length_1 = Extended,
			Length_8 = _8Cycles,
			Length_2 = _2Cycles,
			SAMPLE_WINDOW_50Hz = Extended,
			SAMPLE_WINDOW_200Hz = _8Cycles,
			SAMPLE_WINDOW_3200Hz = _2Cycles
		}

		/// <summary>Mains network of the device; the 60 Hz members give a 60 Hz fundamental.</summary>
		public enum ACNetwork
		{
			Freq_50 = 0,
			Freq_60 = 1,
			FreqMulti_50 = 2,
			FreqMulti_60 = 3,
			Network_60Hz = Freq_60,
			Network_60Hz_2 = FreqMulti_60
		}

		/// <summary>Connection state of the device reported by the host.</summary>
		public enum ConnectionState
		{
			Connected = 0,
			Unconnected = 1
		}

		/// <summary>Result of an acquisition request.</summary>
		public enum ErrorType
		{
			NoError = 0,
			ErrorNotEnoughInputs,
			ErrorTooManyInputs,
			ErrorChopperE2, ErrorChopperI2, ErrorChopperE3, ErrorChopperI3, ErrorChopperE4, ErrorChopperI4,
			ErrorFeedbackE4, ErrorFeedbackI4, ErrorFeedbackAI2, ErrorFeedbackE4I4,
			ErrorRefInputAI1, ErrorChopperAI1AI2AI3,
			ErrorThyristorE4, ErrorThyristorE3I4, ErrorThyristorAI1, ErrorThyristorE3, ErrorThyristorI4, ErrorThyristorAI2,
			ErrorPWMRectE1, ErrorPWMRectE2, ErrorPWMRectE3, ErrorPWMRectE4,
			ErrorPWMRectI1, ErrorPWMRectI2, ErrorPWMRectI3, ErrorPWMRectI4,
			ErrorHomeE2, ErrorHomeE3, ErrorHomeE4, ErrorHomeI2, ErrorHomeI3, ErrorHomeI4,
			ErrorSyncE3, ErrorSyncE4,
			ErrorStatComE1, ErrorStatComE2, ErrorStatComE3, ErrorStatComE4,
			ErrorStatComI1, ErrorStatComI2, ErrorStatComI3, ErrorStatComI4,
			ErrorSvcE3, ErrorSvcE4, ErrorSvcI3, ErrorSvcI4,
			ErrorPmsmAI1, ErrorPmsmAI2, ErrorPmsmAI3, ErrorPmsmAI4, ErrorPmsmE4, ErrorPmsmI3, ErrorPmsmI4,
			ErrorGeneratorE2, ErrorGeneratorE3, ErrorGeneratorE4, ErrorGeneratorI3, ErrorGeneratorI4
		}

		/// <summary>
		/// The 18 meters; the value is the meter block (setting id 6 + 5 * value). The Ia/Ib names
		/// are aliases of M1..M18. Mono's ToString picks one of the names of a value by a binary
		/// search over the members in declaration order, so the pairs are ordered (checked under
		/// Mono 6.8) for it to give "M1".."M18": keep this order.
		/// </summary>
		public enum MeterName
		{
			IaL1 = 0, M1 = 0, IaL2 = 1, M2 = 1, IaL3 = 2, M3 = 2,
			M4 = 3, IaI1AI = 3, M5 = 4, IaDC = 4, M6 = 5, IaI2AI = 5,
			M7 = 6, IbL1 = 6, M8 = 7, IbL2 = 7, IbL3 = 8, M9 = 8,
			IbV1AI = 9, M10 = 9, IbIn = 10, M11 = 10, IbIr = 11, M12 = 11,
			M13 = 12, IbVdc = 12, M14 = 13, IbTorque = 13, M15 = 14, IbSpeed = 14,
			IbAvailable1 = 15, M16 = 15, IbAvailable2 = 16, M17 = 16, M18 = 17, IbAvailable3 = 17
		}

		/// <summary>Meter types; the value is LVMeterEmsType.MeterTypeID.</summary>
		public enum MeterType
		{
			NONE = 0,
			VOLTAGE = 1,
			CURRENT = 2,
			POWER = 3,
			EFFICIENCY = 4,
			IMPEDANCE = 5,
			POWERFACTOR = 6,
			FREQUENCY = 7,
			ENERGY = 8,
			REACTIVEPOWERINTEGRAL = 9,
			TORQUE = 10,
			SPEED = 11,
			RATIO = 12,
			PHASEANGLE = 13,
			PHASESHIFT = 14,
			Voltage = VOLTAGE,
			Current = CURRENT,
			Frequency = FREQUENCY,
			Torque = TORQUE,
			RotationSpeed = SPEED,
			Ratio = RATIO,
			PhaseAngle = PHASEANGLE
		}

		/// <summary>
		/// What each analog input carries, as the host sends it in AIChanged. The AI_* and the
		/// VOLTAGE/CURRENT spellings are aliases: the torque sensor (CH7) and speed (CH8) codes are
		/// what the panel's Pm gate tests.
		/// </summary>
		public enum AITypeEnum
		{
			voltageAI = 0,
			currentAI = 1,
			rotatingSpeedAI = 2,
			rotatingSpeedAI_DC = 3,
			torqueCWSensorAI = 4,
			torqueCCWSensorAI = 5,
			frequencyAI = 6,
			ratioAI = 7,
			phaseAngleAI = 8,
			AI_VOLTAGE = voltageAI,
			AI_CURRENT = currentAI,
			AI_SPEED = rotatingSpeedAI,
			AI_SPEEDMODULUS = rotatingSpeedAI_DC,
			AI_TORQUEMODULUS = torqueCWSensorAI,
			AI_TORQUE = torqueCCWSensorAI,
			AI_FREQUENCY = frequencyAI,
			AI_RATIO = ratioAI,
			AI_ANGLE_CYCLIC = phaseAngleAI,
			VOLTAGE = rotatingSpeedAI,
			VOLTAGE10 = rotatingSpeedAI_DC,
			CURRENT = torqueCWSensorAI,
			CURRENT10 = torqueCCWSensorAI
		}
	}
}
