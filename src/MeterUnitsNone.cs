using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsNone

    /// <summary>
    /// Class MeterUnitsNone
    /// </summary>
    public class MeterUnitsNone : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsNone
        /// </summary>
        public MeterUnitsNone()
            : base()
        {
            // One empty entry of each kind, so the scale lists of either display are never empty.
            AddUnit("", "", DeviceType.Numeric, true);
            AddUnit("", "", DeviceType.Analogic, true);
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
