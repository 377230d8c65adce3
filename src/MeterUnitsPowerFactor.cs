using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsPowerFactor

    /// <summary>
    /// Class MeterUnitsPowerFactor
    /// </summary>
    public class MeterUnitsPowerFactor : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerFactor
        /// </summary>
        public MeterUnitsPowerFactor()
            : base()
        {
            // A single full scale of 1 and no unit text give one fixed range.
            AddUnit("", "", DeviceType.Numeric, true);
            AddUnit("1", "", DeviceType.Analogic, true);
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
