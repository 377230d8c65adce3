using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsImpedance

    /// <summary>
    /// Class MeterUnitsImpedance
    /// </summary>
    public class MeterUnitsImpedance : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsImpedance
        /// </summary>
        public MeterUnitsImpedance()
            : base()
        {
            // There are three ranges going up, 300.0, 750.0 and 1500.0 ohms; the smallest starts
            // as selected.
            AddUnit("", "Ω", DeviceType.Numeric, true);
            AddUnit("300.0", "Ω", DeviceType.Analogic, true);
            AddUnit("750.0", "Ω", DeviceType.Analogic, false);
            AddUnit("1500.0", "Ω", DeviceType.Analogic, false);
        }

        /// <summary>
        /// Convert a value in another value
        /// </summary>
        /// <param name="val">The value to convert</param>
        /// <param name="unitFrom">Units used by the value</param>
        /// <param name="unitTo">Units expected by the result</param>
        /// <returns>The converted value</returns>
        public override double Convert(double val, int unitFrom, int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion
}
