using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsFrequency

    /// <summary>
    /// Class MeterUnitsFrequency
    /// </summary>
    public class MeterUnitsFrequency : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsFrequency
        /// </summary>

        public MeterUnitsFrequency()
            : base()
        {
            // The ranges are 100 and 1000 Hz, a factor of ten apart.
            AddUnit("", "Hz", DeviceType.Numeric, true);
            AddUnit("100", "Hz", DeviceType.Analogic, true);
            AddUnit("1000", "Hz", DeviceType.Analogic, false);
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

    #region Class MeterUnitsFrequency_AI

    /// <summary>
    /// Class MeterUnitsFrequency_AI
    /// </summary>
    public class MeterUnitsFrequency_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsFrequency_AI
        /// </summary>
        public MeterUnitsFrequency_AI()
            : base()
        {
            // The ranges go down, 100, 20 and 5 Hz, and the largest starts as selected.
            AddUnit("", "Hz", DeviceType.Numeric, true);
            AddUnit("100", "Hz", DeviceType.Analogic, true);
            AddUnit("20", "Hz", DeviceType.Analogic, false);
            AddUnit("5", "Hz", DeviceType.Analogic, false);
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
