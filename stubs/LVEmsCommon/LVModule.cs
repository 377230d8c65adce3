// Stand-in for the maker's EMS common library (RaltaLia.GarmeTec.LVEmsCommon): the module base that holds an instrument's form, settings and acquisition factory.
using System;
using System.Collections;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
	/// <summary>Something that is set up after it is built.</summary>
	public interface IInitializable
	{
		int Initialize();
	}

	/// <summary>Receives the events of the module's instrument.</summary>
	public class LVInstrumentEventSink
	{
		/// <summary>The module takes no action of its own: the host answers with the analog input types.</summary>
		public void OnAskingAI(LVInstrumentEventArgs e)
		{
		}
	}

	/// <summary>Non-visual part of an instrument: its form, its settings and the acquisition factory.</summary>
	public abstract class LVModule
	{
		protected LVCommonSettings mSettings;
		protected IFactory mAcqFactory;
		protected LVInstrumentEventSink mInstrumentEventSink = new LVInstrumentEventSink();
		private ArrayList mControls = new ArrayList();

		public LVCommonSettings Settings
		{
			get { return mSettings; }
		}

		public IFactory AcqFactory
		{
			get { return mAcqFactory; }
		}

		/// <summary>The module's forms; the first one is its main form.</summary>
		public ArrayList Controls
		{
			get { return mControls; }
		}

		public LVModuleForm ModuleForm
		{
			get { return mControls.Count > 0 ? (LVModuleForm)mControls[0] : null; }
		}

		/// <summary>Port of the instrument's own remoting channel; 0 takes any free port.</summary>
		public int ClientPort { get; set; }

		public virtual void Dispose()
		{
		}

		public abstract void StartInstrument(Type instrument);
		protected abstract void InitializeAcq();
		protected abstract void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri);
		protected abstract void OnInstrumentClosing(LVInstrumentEventArgs e);
		protected abstract void OnInstrumentLoaded(LVInstrumentEventArgs e);
	}
}
