// Stand-in for the maker's EMS common library (RaltaLia): the data acquisition interface controller contract.
using System.Collections;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>Controller of one data acquisition interface (the device), reached through remoting.</summary>
	public interface IEmsDaiController
	{
		LVEmsGlobal.ErrorType SetStartMeteringAcq(bool start);
		void SetMeteringInputs(int meterIndex, ArrayList inputs);
		void SetNbSamplePerInput(int nbSamples);
		int GetNbSamplePerInput();
		void SetNbCycles(int nbCycles);
		void SetBaseFrequency(int channel, float frequency);
		float GetSampleFrequency();
		float GetSampleFrequency(int channel);
		void SetSampleFrequency(float frequency);
		LVEmsGlobal.ACNetwork GetACNetwork();
		string GetModuleSerialNumber();
		bool Clipping(int channel);
	}
}
