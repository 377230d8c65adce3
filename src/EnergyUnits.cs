using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsEnergy

    /// <summary>
    /// Class MeterUnitsEnergy
    /// </summary>
    public class MeterUnitsEnergy : MeterUnits
    {

        /// <summary>
        /// Constructor of class MeterUnitsEnergy
        /// </summary>

        public MeterUnitsEnergy()
            : base()
        {
            // The unit text comes from the translation resources and is shared by the 100.0 and
            // 1000.0 ranges.
            AddUnit("", Resources.Translation.Strings.LKEY_95, DeviceType.Numeric, true);
            AddUnit("100.0", Resources.Translation.Strings.LKEY_95, DeviceType.Analogic, true);
            AddUnit("1000.0", Resources.Translation.Strings.LKEY_95, DeviceType.Analogic, false);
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

    #region Class MeterUnitsReactivePowerIntegral

    /// <summary>
    /// Class MeterUnitsReactivePowerIntegral
    /// </summary>
    public class MeterUnitsReactivePowerIntegral : MeterUnits
    {

        /// <summary>
        /// Constructor of class MeterUnitsReactivePowerIntegral
        /// </summary>

        public MeterUnitsReactivePowerIntegral()
            : base()
        {
            // This class uses the same ranges as MeterUnitsEnergy, but with its own translated
            // unit text.
            AddUnit("", Resources.Translation.Strings.UnitsReactivePowerIntegral, DeviceType.Numeric, true);
            AddUnit("100.0", Resources.Translation.Strings.UnitsReactivePowerIntegral, DeviceType.Analogic, true);
            AddUnit("1000.0", Resources.Translation.Strings.UnitsReactivePowerIntegral, DeviceType.Analogic, false);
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
