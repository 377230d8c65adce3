using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsRotSpeed

    /// <summary>
    /// Class MeterUnitsRotSpeed
    /// </summary>
    public class MeterUnitsRotSpeed : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsRotSpeed
        /// </summary>
        public MeterUnitsRotSpeed()
            : base()
        {
            // The speed unit text is translated and shared by all entries; the ranges are 2500 and
            // 5000.
            AddUnit("", Resources.Translation.Strings.LKEY_21, DeviceType.Numeric, true);
            AddUnit("2500", Resources.Translation.Strings.LKEY_21, DeviceType.Analogic, true);
            AddUnit("5000", Resources.Translation.Strings.LKEY_21, DeviceType.Analogic, false);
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
    #region Class MeterUnitsRotSpeed_AI

    /// <summary>
    /// Class MeterUnitsRotSpeed_AI
    /// </summary>
    public class MeterUnitsRotSpeed_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsRotSpeed_AI
        /// </summary>
        public MeterUnitsRotSpeed_AI()
            : base()
        {
            // The _AI ranges go from largest to smallest, 5000 then 1000 then 200, and the largest
            // starts as selected.
            AddUnit("", Resources.Translation.Strings.LKEY_21, DeviceType.Numeric, true);
            AddUnit("5000", Resources.Translation.Strings.LKEY_21, DeviceType.Analogic, true);
            AddUnit("1000", Resources.Translation.Strings.LKEY_21, DeviceType.Analogic, false);
            AddUnit("200", Resources.Translation.Strings.LKEY_21, DeviceType.Analogic, false);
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
