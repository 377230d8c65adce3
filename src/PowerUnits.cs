using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsPowerP

    /// <summary>
    /// Class MeterUnitsPowerP
    /// </summary>
    public class MeterUnitsPowerP : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerP
        /// </summary>
        public MeterUnitsPowerP()
            : base()
        {
            // Two analogic ranges, 300.0 and 750.0 W, after the numeric display; the range at
            // index 1 starts as selected.
            AddUnit("", "W", DeviceType.Numeric, true);
            AddUnit("300.0", "W", DeviceType.Analogic, true);
            AddUnit("750.0", "W", DeviceType.Analogic, false);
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
    #region Class MeterUnitsPowerQ

    /// <summary>
    /// Class MeterUnitsPowerQ
    /// </summary>
    public class MeterUnitsPowerQ : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerQ
        /// </summary>
        public MeterUnitsPowerQ()
            : base()
        {
            // The unit text comes from the translation resources, so it follows the language in
            // use when this object is built.
            AddUnit("", Resources.Translation.Strings.LKEY_30, DeviceType.Numeric, true);
            AddUnit("300.0", Resources.Translation.Strings.LKEY_30, DeviceType.Analogic, true);
            AddUnit("750.0", Resources.Translation.Strings.LKEY_30, DeviceType.Analogic, false);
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
    #region Class MeterUnitsPowerS

    /// <summary>
    /// Class MeterUnitsPowerS
    /// </summary>
    public class MeterUnitsPowerS : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerS
        /// </summary>
        public MeterUnitsPowerS()
            : base()
        {
            // Same ranges as MeterUnitsPowerP; only the translated unit text differs.
            AddUnit("", Resources.Translation.Strings.LKEY_33, DeviceType.Numeric, true);
            AddUnit("300.0", Resources.Translation.Strings.LKEY_33, DeviceType.Analogic, true);
            AddUnit("750.0", Resources.Translation.Strings.LKEY_33, DeviceType.Analogic, false);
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

    #region Class MeterUnitsPowerPm

    /// <summary>
    /// Class MeterUnitsPowerPm
    /// </summary>
    public class MeterUnitsPowerPm : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerPm
        /// </summary>
        /// <param name="units">Index of the units to set</param>
        public MeterUnitsPowerPm(int units)
            : base()
        {
            // The units index picks the unit family: 0 and 2 give watts, 1 and 3 give the
            // translated unit with smaller full-scale values.
            switch (units)
            {
                case 0:
                case 2:
                    AddUnit("", "W", DeviceType.Numeric, true);
                    AddUnit("300.0", "W", DeviceType.Analogic, true);
                    AddUnit("750.0", "W", DeviceType.Analogic, false);
                    break;
                case 1:
                case 3:
                    AddUnit("", Resources.Translation.Strings.LKEY_111, DeviceType.Numeric, true);
                    AddUnit("0.25", Resources.Translation.Strings.LKEY_111, DeviceType.Analogic, true);
                    AddUnit("1.00", Resources.Translation.Strings.LKEY_111, DeviceType.Analogic, false);
                    break;
                // Any other index adds no entries, so the object ends up with no scales.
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

    #region Class MeterUnitsPowerPm_AI

    /// <summary>
    /// Class MeterUnitsPowerPm_AI
    /// </summary>
    public class MeterUnitsPowerPm_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPowerPm_AI
        /// </summary>
        /// <param name="units">Index of the units to set</param>
        public MeterUnitsPowerPm_AI(int units)
            : base()
        {
            // Same index mapping as MeterUnitsPowerPm: 0 and 2 give watts, 1 and 3 give the
            // translated unit.
            switch (units)
            {
                case 0:
                case 2:
                    AddUnit("", "W", DeviceType.Numeric, true);
                    AddUnit("300.0", "W", DeviceType.Analogic, true);
                    AddUnit("750.0", "W", DeviceType.Analogic, false);
                    break;
                case 1:
                case 3:
                    AddUnit("", Resources.Translation.Strings.LKEY_111, DeviceType.Numeric, true);
                    AddUnit("0.25", Resources.Translation.Strings.LKEY_111, DeviceType.Analogic, true);
                    AddUnit("1.00", Resources.Translation.Strings.LKEY_111, DeviceType.Analogic, false);
                    break;
                // An index outside 0 to 3 leaves the unit list empty.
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
