using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsTorque

    /// <summary>
    /// Class MeterUnitsTorque
    /// </summary>
    public class MeterUnitsTorque : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsTorque
        /// </summary>
        /// <param name="units">Index of the units to set</param>
        public MeterUnitsTorque(int units)
            : base()
        {
            // The units index picks the torque unit: 0 and 1 give one translated unit with 1.0 and
            // 3.0 ranges, 2 and 3 give another with 10 and 30.
            switch (units)
            {
                case 0:
                case 1:
                    AddUnit("", Resources.Translation.Strings.LKEY_10, DeviceType.Numeric, true);
                    AddUnit("1.0", Resources.Translation.Strings.LKEY_10, DeviceType.Analogic, true);
                    AddUnit("3.0", Resources.Translation.Strings.LKEY_10, DeviceType.Analogic, false);
                    break;
                case 2:
                case 3:
                    AddUnit("", Resources.Translation.Strings.LKEY_110, DeviceType.Numeric, true);
                    AddUnit("10", Resources.Translation.Strings.LKEY_110, DeviceType.Analogic, true);
                    AddUnit("30", Resources.Translation.Strings.LKEY_110, DeviceType.Analogic, false);
                    break;
                // An index outside 0 to 3 adds no entries.
                default:
                    break;
            }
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
    #region Class MeterUnitsTorque_AI

    /// <summary>
    /// Class MeterUnitsTorque_AI
    /// </summary>
    public class MeterUnitsTorque_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsTorque_AI
        /// </summary>
        /// <param name="units">Index of the units to set</param>
        public MeterUnitsTorque_AI(int units)
            : base()
        {
            // Indexes 0 and 1 give three ranges going down, 2.0, 0.5 and 0.1; indexes 2 and 3 give
            // only two, going up, 10 and 30, so the number of entries depends on the index.
            switch (units)
            {
                case 0:
                case 1:
                    AddUnit("", Resources.Translation.Strings.LKEY_10, DeviceType.Numeric, true);
                    AddUnit("2.0", Resources.Translation.Strings.LKEY_10, DeviceType.Analogic, true);
                    AddUnit("0.5", Resources.Translation.Strings.LKEY_10, DeviceType.Analogic, false);
                    AddUnit("0.1", Resources.Translation.Strings.LKEY_10, DeviceType.Analogic, false);
                    break;
                case 2:
                case 3:
                    AddUnit("", Resources.Translation.Strings.LKEY_110, DeviceType.Numeric, true);
                    AddUnit("10", Resources.Translation.Strings.LKEY_110, DeviceType.Analogic, true);
                    AddUnit("30", Resources.Translation.Strings.LKEY_110, DeviceType.Analogic, false);
                    break;
                default:
                    break;
            }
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
