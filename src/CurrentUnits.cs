using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsCurrent_AI_CF

    /// <summary>
    /// Class MeterUnitsCurrent_AI_CF
    /// </summary>
    public class MeterUnitsCurrent_AI_CF : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrent_AI_CF
        /// </summary>
        public MeterUnitsCurrent_AI_CF()
            : base()
        {
            // The first entry is the numeric display and has no scale value; the analogic entries
            // after it give the full-scale values a meter can use. The last argument marks the
            // entry that starts as selected.
            AddUnit("", "", DeviceType.Numeric, true);
            // Analogic scales here run from largest to smallest, 10.0 then 2.0 then 0.5, so the
            // index of an entry grows as the range narrows.
            AddUnit("10.0", "", DeviceType.Analogic, true);
            AddUnit("2.0", "", DeviceType.Analogic, false);
            AddUnit("0.5", "", DeviceType.Analogic, false);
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
            // Conversion between scales is not supported for this class; any caller gets an
            // exception, so scale changes must not go through Convert.
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion
    #region Class MeterUnitsCurrentDC

    /// <summary>
    /// Class MeterUnitsCurrentDC
    /// </summary>
    public class MeterUnitsCurrentDC : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrentDC
        /// </summary>
        public MeterUnitsCurrentDC()
            : base()
        {
            // The unit text is added to every entry, the numeric one included, so both kinds of
            // display show the same unit.
            AddUnit("", "A", DeviceType.Numeric, true);
            // Here the scales grow with the index, 0.5 then 2.5 then 5.0 A, the reverse of the
            // order used by the _AI classes.
            AddUnit("0.5", "A", DeviceType.Analogic, true);
            AddUnit("2.5", "A", DeviceType.Analogic, false);
            AddUnit("5.0", "A", DeviceType.Analogic, false);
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
            // Every Convert in these unit classes throws, so a scale is picked by index and never
            // converted.
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion
    #region Class MeterUnitsCurrentCF

    /// <summary>
    /// Class MeterUnitsCurrentCF
    /// </summary>
    public class MeterUnitsCurrentCF : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrentCF
        /// </summary>
        public MeterUnitsCurrentCF()
            : base()
        {
            // The unit text is empty for every entry, so these readings show no unit at all.
            AddUnit("", "", DeviceType.Numeric, true);
            AddUnit("0.5", "", DeviceType.Analogic, true);
            AddUnit("2.5", "", DeviceType.Analogic, false);
            AddUnit("8.0", "", DeviceType.Analogic, false);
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
    #region Class MeterUnitsCurrentTHD

    /// <summary>
    /// Class MeterUnitsCurrentTHD
    /// </summary>
    public class MeterUnitsCurrentTHD : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrentTHD
        /// </summary>
        public MeterUnitsCurrentTHD()
            : base()
        {
            // The percent sign goes with every entry, the numeric one included.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("0.5", "%", DeviceType.Analogic, true);
            AddUnit("2.5", "%", DeviceType.Analogic, false);
            AddUnit("8", "%", DeviceType.Analogic, false);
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
    #region Class MeterUnitsCurrentAC

    /// <summary>
    /// Class MeterUnitsCurrentAC
    /// </summary>
    public class MeterUnitsCurrentAC : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrentAC
        /// </summary>
        public MeterUnitsCurrentAC()
            : base()
        {
            // The CF and THD current classes use these same 0.5, 2.5 and 8.0 ranges.
            AddUnit("", "A", DeviceType.Numeric, true);
            AddUnit("0.5", "A", DeviceType.Analogic, true);
            AddUnit("2.5", "A", DeviceType.Analogic, false);
            AddUnit("8.0", "A", DeviceType.Analogic, false);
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
    #region Class MeterUnitsCurrent_AI

    /// <summary>
    /// Class MeterUnitsCurrent_AI
    /// </summary>
    public class MeterUnitsCurrent_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsCurrent_AI
        /// </summary>
        public MeterUnitsCurrent_AI()
            : base()
        {
            // The same 10.0, 2.0 and 0.5 ranges as MeterUnitsCurrent_AI_CF, with the unit text.
            AddUnit("", "A", DeviceType.Numeric, true);
            AddUnit("10.0", "A", DeviceType.Analogic, true);
            AddUnit("2.0", "A", DeviceType.Analogic, false);
            AddUnit("0.5", "A", DeviceType.Analogic, false);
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
