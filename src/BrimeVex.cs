namespace RaltaLia.GarmeTec.BrimeVex
{
    using RaltaLia;
    using RaltaLia.AcqInterfaces;
    using RaltaLia.Instruments;
    using RaltaLia.Localization;
    using RaltaLia.GarmeTec.LVEmsCommon;
    using RaltaLia.Windows.Forms;
    using System;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;
    using System.Threading;
    using System.Windows.Forms;

    public class BrimeVex : LVInstrument, IInstrument, IDataTableEms, IDisposable, IMetering, ISavingStateInstrument
    {
        private InstrumentClosingHandler Closing_Event;
        private InstrumentLoadedHandler Loaded_Event;
        private InstrumentAskingAI AskingAI_Event;
        private InstrumentSavingStateHandler SavingState_Event;
        private InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged_Event;
        protected BrimeVexModule module;
        protected static Type MeteringType;
        protected BrimeVexAppSettings appSettings;
        private int instance;

        public event InstrumentClosingHandler Closing
        {
            add
            {
                InstrumentClosingHandler handler2;
                InstrumentClosingHandler closingEvent = this.Closing_Event;
                do
                {
                    handler2 = closingEvent;
                    InstrumentClosingHandler handler3 = (InstrumentClosingHandler) Delegate.Combine(handler2, value);
                    closingEvent = Interlocked.CompareExchange<InstrumentClosingHandler>(ref this.Closing_Event, handler3, handler2);
                }
                while (closingEvent != handler2);
            }
            remove
            {
                InstrumentClosingHandler handler2;
                InstrumentClosingHandler closingEvent = this.Closing_Event;
                do
                {
                    handler2 = closingEvent;
                    InstrumentClosingHandler handler3 = (InstrumentClosingHandler) Delegate.Remove(handler2, value);
                    closingEvent = Interlocked.CompareExchange<InstrumentClosingHandler>(ref this.Closing_Event, handler3, handler2);
                }
                while (closingEvent != handler2);
            }
        }

        public event InstrumentLoadedHandler Loaded
        {
            add
            {
                InstrumentLoadedHandler handler2;
                InstrumentLoadedHandler loadedEvent = this.Loaded_Event;
                do
                {
                    handler2 = loadedEvent;
                    InstrumentLoadedHandler handler3 = (InstrumentLoadedHandler) Delegate.Combine(handler2, value);
                    loadedEvent = Interlocked.CompareExchange<InstrumentLoadedHandler>(ref this.Loaded_Event, handler3, handler2);
                }
                while (loadedEvent != handler2);
            }
            remove
            {
                InstrumentLoadedHandler handler2;
                InstrumentLoadedHandler loadedEvent = this.Loaded_Event;
                do
                {
                    handler2 = loadedEvent;
                    InstrumentLoadedHandler handler3 = (InstrumentLoadedHandler) Delegate.Remove(handler2, value);
                    loadedEvent = Interlocked.CompareExchange<InstrumentLoadedHandler>(ref this.Loaded_Event, handler3, handler2);
                }
                while (loadedEvent != handler2);
            }
        }

        public event InstrumentAskingAI AskingAI
        {
            add
            {
                InstrumentAskingAI iai;
                InstrumentAskingAI askingAIEvent = this.AskingAI_Event;
                do
                {
                    iai = askingAIEvent;
                    InstrumentAskingAI iai3 = (InstrumentAskingAI) Delegate.Combine(iai, value);
                    askingAIEvent = Interlocked.CompareExchange<InstrumentAskingAI>(ref this.AskingAI_Event, iai3, iai);
                }
                while (askingAIEvent != iai);
            }
            remove
            {
                InstrumentAskingAI iai;
                InstrumentAskingAI askingAIEvent = this.AskingAI_Event;
                do
                {
                    iai = askingAIEvent;
                    InstrumentAskingAI iai3 = (InstrumentAskingAI) Delegate.Remove(iai, value);
                    askingAIEvent = Interlocked.CompareExchange<InstrumentAskingAI>(ref this.AskingAI_Event, iai3, iai);
                }
                while (askingAIEvent != iai);
            }
        }

        public event InstrumentSavingStateHandler SavingState
        {
            add
            {
                InstrumentSavingStateHandler handler2;
                InstrumentSavingStateHandler savingStateEvent = this.SavingState_Event;
                do
                {
                    handler2 = savingStateEvent;
                    InstrumentSavingStateHandler handler3 = (InstrumentSavingStateHandler) Delegate.Combine(handler2, value);
                    savingStateEvent = Interlocked.CompareExchange<InstrumentSavingStateHandler>(ref this.SavingState_Event, handler3, handler2);
                }
                while (savingStateEvent != handler2);
            }
            remove
            {
                InstrumentSavingStateHandler handler2;
                InstrumentSavingStateHandler savingStateEvent = this.SavingState_Event;
                do
                {
                    handler2 = savingStateEvent;
                    InstrumentSavingStateHandler handler3 = (InstrumentSavingStateHandler) Delegate.Remove(handler2, value);
                    savingStateEvent = Interlocked.CompareExchange<InstrumentSavingStateHandler>(ref this.SavingState_Event, handler3, handler2);
                }
                while (savingStateEvent != handler2);
            }
        }

        public event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged
        {
            add
            {
                InstrumentSettingsForDataTableChangedHandler ihandler;
                InstrumentSettingsForDataTableChangedHandler settingsForDataTableChangedEvent = this.SettingsForDataTableChanged_Event;
                do
                {
                    ihandler = settingsForDataTableChangedEvent;
                    InstrumentSettingsForDataTableChangedHandler ihandler3 = (InstrumentSettingsForDataTableChangedHandler) Delegate.Combine(ihandler, value);
                    settingsForDataTableChangedEvent = Interlocked.CompareExchange<InstrumentSettingsForDataTableChangedHandler>(ref this.SettingsForDataTableChanged_Event, ihandler3, ihandler);
                }
                while (settingsForDataTableChangedEvent != ihandler);
            }
            remove
            {
                InstrumentSettingsForDataTableChangedHandler ihandler;
                InstrumentSettingsForDataTableChangedHandler settingsForDataTableChangedEvent = this.SettingsForDataTableChanged_Event;
                do
                {
                    ihandler = settingsForDataTableChangedEvent;
                    InstrumentSettingsForDataTableChangedHandler ihandler3 = (InstrumentSettingsForDataTableChangedHandler) Delegate.Remove(ihandler, value);
                    settingsForDataTableChangedEvent = Interlocked.CompareExchange<InstrumentSettingsForDataTableChangedHandler>(ref this.SettingsForDataTableChanged_Event, ihandler3, ihandler);
                }
                while (settingsForDataTableChangedEvent != ihandler);
            }
        }

        public BrimeVex(BrimeVexModule MeteringModule, string uri, string ahMainWnd, int index) : base((IFactory) Activator.GetObject(typeof(IFactory), uri), ahMainWnd)
        {
            Type instrumentFactoryType = typeof(BrimeVexFactory);
            InitRemoteService(typeof(BrimeVex), instrumentFactoryType, MeteringModule.ClientPort);
            this.instance = index;
            this.mMainForm = (Form) MeteringModule.ModuleForm;
            this.module = MeteringModule;
            MeteringType = base.GetType();
            this.mSettings = new BrimeVexAppSettings();
            this.mMainForm.Closed += new EventHandler(this.OnMainFormClosing);
            this.module.SetRemoting();
        }

        public override void Dispose()
        {
            this.mMainForm.Closed -= new EventHandler(this.OnMainFormClosing);
            this.Module.Dispose();
            base.Dispose();
        }

        public void AskAI()
        {
            if (this.AskingAI_Event != null)
            {
                this.AskingAI_Event.Invoke(new LVInstrumentEventArgs(this));
            }
        }

        public void OnMainFormLoaded()
        {
            for (int i = 0; (this.Loaded_Event == null) && (i < 10); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            if (this.Loaded_Event != null)
            {
                this.Loaded_Event.Invoke(new LVInstrumentEventArgs(this, this.instance));
            }
        }

        private static void InitRemoteService(Type instrumentType, Type instrumentFactoryType, int portNumber)
        {
            string name = instrumentType.FullName + ".Channel";
            System.Collections.IDictionary properties = new System.Collections.Hashtable {
                ["name"] = name,
                ["port"] = portNumber,
                ["rejectRemoteRequests"] = true
            };
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider {
                TypeFilterLevel = TypeFilterLevel.Full
            };
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverSinkProvider), false);
            RemotingConfiguration.RegisterWellKnownServiceType(instrumentFactoryType, instrumentFactoryType.Name + ".rem", WellKnownObjectMode.Singleton);
        }

        public void OnSettingsChanged(object sender, EventArgs e)
        {
        }

        private void OnMainFormClosing(object sender, EventArgs e)
        {
            this.SaveState();
            if (this.Closing_Event != null)
            {
                this.Closing_Event.Invoke(new LVInstrumentEventArgs(this, this.instance));
            }
            this.Dispose();
        }

        public void run()
        {
            System.Windows.Forms.Application.Run((Form) this.mMainForm);
        }

        private void SaveState()
        {
            if (this.SavingState_Event != null)
            {
                BrimeVexModule module = GetApp().Module;
                LVMeteringGraphicPanel meteringGraphicPanel = ((LVMeteringModuleForm) module.ModuleForm).MeteringGraphicPanel;
                BrimeVexSerializable serializable = new BrimeVexSerializable();
                module.GetSettings(ref serializable, meteringGraphicPanel);
                this.SavingState_Event.Invoke(new LVSavedStateEventArgs(serializable, serializable.GetType()));
            }
        }

        public void SendSettingsForDataTableChanged()
        {
            if (this.SettingsForDataTableChanged_Event != null)
            {
                this.SettingsForDataTableChanged_Event.Invoke();
            }
        }

        public static BrimeVex GetApp()
        {
            return (BrimeVex) LVApp.GetApp(MeteringType);
        }

        public IFactory AcqFactory
        {
            get
            {
                return (IFactory) this.mAcqFactory;
            }
        }

        public BrimeVexModule Module
        {
            get
            {
                return this.module;
            }
        }
    }
}
