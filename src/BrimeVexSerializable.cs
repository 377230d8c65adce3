using System;
using System.Drawing;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// The window's state as BrimeVexHelper saves and restores it, handed to the host by value.
    /// The per-meter arrays hold 18 entries in the helper's meter order, the layout arrays 4.
    /// </summary>
    [Serializable]
    public class BrimeVexSerializable : IEmsSerializable
    {
        public int[] MeterName = new int[18];
        public int[] MeterType = new int[18];
        public bool[] MeterOn = new bool[18];
        public bool[] MeterCenter0 = new bool[18];
        public int[] MeterFunctionIndex = new int[18];
        public int[] MeterFunctionID = new int[18];
        public int[] MeterModeIndex = new int[18];
        public int[] MeterUnitsIndex = new int[18];
        public int[] MeterFunctionType = new int[18];
        public string[] MeterDescription = new string[18];
        public Point[] MeterPosition = new Point[18];

        public int[] NbColsLayout = new int[4];
        public int[] NbRowsLayout = new int[4];
        public int[][][] MeterPositionLayout = new int[4][][];
        public int LastLayoutOK;

        public int NbColumns;
        public int NbRows;
        public int[][] CurrentLayout;
        public LVEmsGlobal.SamplingWindow SamplingWindow;
        public float FundFreq;
        public Point WindowLocation;
    }
}
