using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsVoltAC

    /// <summary>
    /// Class MeterUnitsVoltAC
    /// </summary>
    public class MeterUnitsVoltAC : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVoltAC
        /// </summary>
        public MeterUnitsVoltAC()
            : base()
        {
            // There are two AC voltage ranges, 100.0 and 250.0 V; the smaller one starts as
            // selected.
            AddUnit("", "V", DeviceType.Numeric, true);
            AddUnit("100.0", "V", DeviceType.Analogic, true);
            AddUnit("250.0", "V", DeviceType.Analogic, false);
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

    #region Class MeterUnitsVolt_AI

    /// <summary>
    /// Class MeterUnitsVolt_AI
    /// </summary>
    public class MeterUnitsVolt_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVolt_AI
        /// </summary>
        public MeterUnitsVolt_AI()
            : base()
        {
            // Ranges go from largest to smallest, 10.0, 2.0 and 0.5 V, the same values as the
            // other _AI classes.
            AddUnit("", "V", DeviceType.Numeric, true);
            AddUnit("10.0", "V", DeviceType.Analogic, true);
            AddUnit("2.0", "V", DeviceType.Analogic, false);
            AddUnit("0.5", "V", DeviceType.Analogic, false);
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
    #region Class MeterUnitsVolt_AI_THD

    /// <summary>
    /// Class MeterUnitsVolt_AI_THD
    /// </summary>
    public class MeterUnitsVolt_AI_THD : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVolt_AI_THD
        /// </summary>
        public MeterUnitsVolt_AI_THD()
            : base()
        {
            // This class uses the same 10.0, 2.0 and 0.5 values as MeterUnitsVolt_AI, but shown
            // with a percent sign.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("10.0", "%", DeviceType.Analogic, true);
            AddUnit("2.0", "%", DeviceType.Analogic, false);
            AddUnit("0.5", "%", DeviceType.Analogic, false);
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
    #region Class MeterUnitsVolt_AI_CF

    /// <summary>
    /// Class MeterUnitsVolt_AI_CF
    /// </summary>
    public class MeterUnitsVolt_AI_CF : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVolt_AI_CF
        /// </summary>
        public MeterUnitsVolt_AI_CF()
            : base()
        {
            // Every entry has an empty unit text, so these readings show no unit.
            AddUnit("", "", DeviceType.Numeric, true);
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
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion

    #region Class MeterUnitsVoltDC

    /// <summary>
    /// Class MeterUnitsVoltDC
    /// </summary>
    public class MeterUnitsVoltDC : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVoltDC
        /// </summary>
        public MeterUnitsVoltDC()
            : base()
        {
            // There are two DC voltage ranges, 20.0 and 200.0 V, a factor of ten apart.
            AddUnit("", "V", DeviceType.Numeric, true);
            AddUnit("20.0", "V", DeviceType.Analogic, true);
            AddUnit("200.0", "V", DeviceType.Analogic, false);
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
    #region Class MeterUnitsVoltCF

    /// <summary>
    /// Class MeterUnitsVoltCF
    /// </summary>
    public class MeterUnitsVoltCF : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVoltCF
        /// </summary>
        public MeterUnitsVoltCF()
            : base()
        {
            // This class uses the same 100 and 250 ranges as MeterUnitsVoltAC, but with no unit
            // text.
            AddUnit("", "", DeviceType.Numeric, true);
            AddUnit("100", "", DeviceType.Analogic, true);
            AddUnit("250", "", DeviceType.Analogic, false);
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
    #region Class MeterUnitsVoltTHD

    /// <summary>
    /// Class MeterUnitsVoltTHD
    /// </summary>
    public class MeterUnitsVoltTHD : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsVoltTHD
        /// </summary>
        public MeterUnitsVoltTHD()
            : base()
        {
            // This class uses the same 100 and 250 ranges as MeterUnitsVoltAC, but shown as a
            // percentage.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("100", "%", DeviceType.Analogic, true);
            AddUnit("250", "%", DeviceType.Analogic, false);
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
