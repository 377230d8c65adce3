using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsEfficiency

    /// <summary>
    /// Class MeterUnitsEfficiency
    /// </summary>
    public class MeterUnitsEfficiency : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsEfficiency
        /// </summary>
        public MeterUnitsEfficiency()
            : base()
        {
            // There is only one analogic scale, 100 %, so there is no other range to switch to.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("100", "%", DeviceType.Analogic, true);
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
    #region Class MeterUnitsEfficiencyPm

    /// <summary>
    /// Class MeterUnitsEfficiencyPm
    /// </summary>
    public class MeterUnitsEfficiencyPm : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsEfficiencyPm
        /// </summary>
        public MeterUnitsEfficiencyPm()
            : base()
        {
            // Same single 100 % scale as MeterUnitsEfficiency; the two classes must be edited
            // together to stay alike.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("100", "%", DeviceType.Analogic, true);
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
