// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the EMS meter type.
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>An EMS meter type; its clones are independent of it.</summary>
	public class LVMeterEmsType : LVMeterType
	{
		public LVMeterEmsType(string name, int meterTypeID, LVMeterFunction functions)
			: base(name, meterTypeID, functions)
		{
		}

		public LVMeterEmsType Clone()
		{
			return new LVMeterEmsType(Name, MeterTypeID, Functions.Clone());
		}

		public LVMeterEmsType Clone(int units)
		{
			return new LVMeterEmsType(Name, MeterTypeID, Functions.Clone(units));
		}

		public void RemoveAIFunctions()
		{
			Functions.RemoveAIFunctions();
		}
	}
}
