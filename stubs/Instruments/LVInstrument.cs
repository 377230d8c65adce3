// Stand-in for the maker's instruments library (RaltaLia.Instruments): the instrument base, its events and their arguments.
using System;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Instruments
{
	public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);
	public delegate void InstrumentAskingAI(LVInstrumentEventArgs e);
	public delegate void InstrumentSavingStateHandler(LVSavedStateEventArgs e);
	public delegate void InstrumentSettingsForDataTableChangedHandler();

	/// <summary>An instrument the host drives: it tells when its window is loaded and when it closes.</summary>
	public interface IInstrument
	{
		event InstrumentLoadedHandler Loaded;
		event InstrumentClosingHandler Closing;
	}

	/// <summary>An instrument that hands its state to the host when it closes.</summary>
	public interface ISavingStateInstrument
	{
		event InstrumentSavingStateHandler SavingState;
	}

	[Serializable]
	public class LVInstrumentEventArgs : EventArgs
	{
		private IInstrument mInstrument;
		private int mIndex;

		public LVInstrumentEventArgs(IInstrument instrument)
		{
			mInstrument = instrument;
		}

		/// <param name="index">The instance number the host gave the instrument.</param>
		public LVInstrumentEventArgs(IInstrument instrument, int index)
		{
			mInstrument = instrument;
			mIndex = index;
		}

		public IInstrument Instrument
		{
			get { return mInstrument; }
		}

		public int Index
		{
			get { return mIndex; }
		}
	}

	[Serializable]
	public class LVSavedStateEventArgs : EventArgs
	{
		private object mSavedState;
		private Type mSavedStateType;

		public LVSavedStateEventArgs(object savedState, Type savedStateType)
		{
			mSavedState = savedState;
			mSavedStateType = savedStateType;
		}

		public object SavedState
		{
			get { return mSavedState; }
		}

		public Type SavedStateType
		{
			get { return mSavedStateType; }
		}
	}

	/// <summary>An application that the acquisition service feeds and a host may drive.</summary>
	public abstract class LVInstrument : LVApp
	{
		/// <param name="hMainWnd">The host's window handle as decimal text, or "" when there is none.</param>
		protected LVInstrument(IFactory acqFactory, string hMainWnd)
		{
			mAcqFactory = acqFactory;
			mWndParent = hMainWnd == "" ? IntPtr.Zero : new IntPtr(Convert.ToInt64(hMainWnd));
		}
	}
}
