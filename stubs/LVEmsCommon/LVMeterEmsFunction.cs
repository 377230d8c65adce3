// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the base of the
// EMS meter function lists.
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>
	/// EMS function list: adds the sampling window it was built for and the channel numbers of
	/// the E and I inputs.
	/// </summary>
	public abstract class LVMeterEmsFunction : LVMeterFunction
	{
		protected const int channelIndex_E1S = 0;
		protected const int channelIndex_E2S = 1;
		protected const int channelIndex_E3S = 2;
		protected const int channelIndex_E4S = 3;
		protected const int channelIndex_I1S = 4;
		protected const int channelIndex_I2S = 5;
		protected const int channelIndex_I3S = 6;
		protected const int channelIndex_I4S = 7;

		private int mSamplingWindow;

		public int SamplingWindow
		{
			get { return mSamplingWindow; }
			set { mSamplingWindow = value; }
		}
	}
}
