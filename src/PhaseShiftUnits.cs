using System;
using RaltaLia.Windows.Forms;

namespace RaltaLia.GarmeTec.BrimeVex
{
    #region Class MeterUnitsPhaseShift

    /// <summary>
    /// Class MeterUnitsPhaseShift
    /// </summary>
    public class MeterUnitsPhaseShift : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPhaseShift
        /// </summary>
        public MeterUnitsPhaseShift()
            : base()
        {
            // The full scale values are 180.0 and 360.0 degrees.
            AddUnit("", "°", DeviceType.Numeric, true);
            AddUnit("180.0", "°", DeviceType.Analogic, true);
            AddUnit("360.0", "°", DeviceType.Analogic, false);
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

    #region Class MeterUnitsPhaseAngle_AI

    /// <summary>
    /// Class MeterUnitsPhaseAngle_AI
    /// </summary>
    public class MeterUnitsPhaseAngle_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsPhaseAngle_AI
        /// </summary>
        public MeterUnitsPhaseAngle_AI()
            : base()
        {
            // The ranges go down, 100, 20 and 5 degrees, the same values as
            // MeterUnitsFrequency_AI.
            AddUnit("", "°", DeviceType.Numeric, true);
            AddUnit("100", "°", DeviceType.Analogic, true);
            AddUnit("20", "°", DeviceType.Analogic, false);
            AddUnit("5", "°", DeviceType.Analogic, false);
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
    #region Class MeterUnitsRatio_AI

    /// <summary>
    /// Class MeterUnitsRatio_AI
    /// </summary>
    public class MeterUnitsRatio_AI : MeterUnits
    {
        /// <summary>
        /// Constructor of class MeterUnitsRatio_AI
        /// </summary>
        public MeterUnitsRatio_AI()
            : base()
        {
            // The ranges go down, 100, 20 and 5, shown as a percentage.
            AddUnit("", "%", DeviceType.Numeric, true);
            AddUnit("100", "%", DeviceType.Analogic, true);
            AddUnit("20", "%", DeviceType.Analogic, false);
            AddUnit("5", "%", DeviceType.Analogic, false);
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
