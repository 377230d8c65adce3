/*
 * Hosts a metering instrument as a .NET Remoting endpoint and connects it to a host application
 * through instrument events. The constructor gets an `IFactory` proxy from the given URI and opens
 * a local TCP channel that publishes `BrimeVexFactory` as a singleton. It also wires the main
 * form's `Closed` event and records its own runtime type, so the static `GetApp` can find the
 * running instance later. `run` blocks in the form's message loop. Closing the form saves state,
 * raises `Closing` and disposes, in that order. Each event's accessors update the handler field
 * with a lock-free compare-and-swap loop.
 */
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
                // Each pass combines the new handler with the snapshot it read, and publishes the
                // result only if the field still holds that snapshot. If another thread changed
                // the field in between, `CompareExchange` returns the newer value, and the loop
                // retries against it so no subscription is lost.
                InstrumentClosingHandler snapshot;
                InstrumentClosingHandler closingEvent = this.Closing_Event;
                do
                {
                    snapshot = closingEvent;
                    InstrumentClosingHandler updated = (InstrumentClosingHandler) Delegate.Combine(snapshot, value);
                    closingEvent = Interlocked.CompareExchange<InstrumentClosingHandler>(ref this.Closing_Event, updated, snapshot);
                }
                while (closingEvent != snapshot);
            }
            remove
            {
                // Uses the same retry loop as `add`, with `Delegate.Remove`. Removing a handler
                // that is not subscribed leaves the list unchanged.
                InstrumentClosingHandler snapshot;
                InstrumentClosingHandler closingEvent = this.Closing_Event;
                do
                {
                    snapshot = closingEvent;
                    InstrumentClosingHandler updated = (InstrumentClosingHandler) Delegate.Remove(snapshot, value);
                    closingEvent = Interlocked.CompareExchange<InstrumentClosingHandler>(ref this.Closing_Event, updated, snapshot);
                }
                while (closingEvent != snapshot);
            }
        }

        public event InstrumentLoadedHandler Loaded
        {
            add
            {
                InstrumentLoadedHandler snapshot;
                InstrumentLoadedHandler loadedEvent = this.Loaded_Event;
                do
                {
                    snapshot = loadedEvent;
                    InstrumentLoadedHandler updated = (InstrumentLoadedHandler) Delegate.Combine(snapshot, value);
                    loadedEvent = Interlocked.CompareExchange<InstrumentLoadedHandler>(ref this.Loaded_Event, updated, snapshot);
                }
                while (loadedEvent != snapshot);
            }
            remove
            {
                InstrumentLoadedHandler snapshot;
                InstrumentLoadedHandler loadedEvent = this.Loaded_Event;
                do
                {
                    snapshot = loadedEvent;
                    InstrumentLoadedHandler updated = (InstrumentLoadedHandler) Delegate.Remove(snapshot, value);
                    loadedEvent = Interlocked.CompareExchange<InstrumentLoadedHandler>(ref this.Loaded_Event, updated, snapshot);
                }
                while (loadedEvent != snapshot);
            }
        }

        public event InstrumentAskingAI AskingAI
        {
            add
            {
                InstrumentAskingAI snapshot;
                InstrumentAskingAI askingAIEvent = this.AskingAI_Event;
                do
                {
                    snapshot = askingAIEvent;
                    InstrumentAskingAI updated = (InstrumentAskingAI) Delegate.Combine(snapshot, value);
                    askingAIEvent = Interlocked.CompareExchange<InstrumentAskingAI>(ref this.AskingAI_Event, updated, snapshot);
                }
                while (askingAIEvent != snapshot);
            }
            remove
            {
                InstrumentAskingAI snapshot;
                InstrumentAskingAI askingAIEvent = this.AskingAI_Event;
                do
                {
                    snapshot = askingAIEvent;
                    InstrumentAskingAI updated = (InstrumentAskingAI) Delegate.Remove(snapshot, value);
                    askingAIEvent = Interlocked.CompareExchange<InstrumentAskingAI>(ref this.AskingAI_Event, updated, snapshot);
                }
                while (askingAIEvent != snapshot);
            }
        }

        public event InstrumentSavingStateHandler SavingState
        {
            add
            {
                InstrumentSavingStateHandler snapshot;
                InstrumentSavingStateHandler savingStateEvent = this.SavingState_Event;
                do
                {
                    snapshot = savingStateEvent;
                    InstrumentSavingStateHandler updated = (InstrumentSavingStateHandler) Delegate.Combine(snapshot, value);
                    savingStateEvent = Interlocked.CompareExchange<InstrumentSavingStateHandler>(ref this.SavingState_Event, updated, snapshot);
                }
                while (savingStateEvent != snapshot);
            }
            remove
            {
                InstrumentSavingStateHandler snapshot;
                InstrumentSavingStateHandler savingStateEvent = this.SavingState_Event;
                do
                {
                    snapshot = savingStateEvent;
                    InstrumentSavingStateHandler updated = (InstrumentSavingStateHandler) Delegate.Remove(snapshot, value);
                    savingStateEvent = Interlocked.CompareExchange<InstrumentSavingStateHandler>(ref this.SavingState_Event, updated, snapshot);
                }
                while (savingStateEvent != snapshot);
            }
        }

        public event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged
        {
            add
            {
                InstrumentSettingsForDataTableChangedHandler snapshot;
                InstrumentSettingsForDataTableChangedHandler settingsForDataTableChangedEvent = this.SettingsForDataTableChanged_Event;
                do
                {
                    snapshot = settingsForDataTableChangedEvent;
                    InstrumentSettingsForDataTableChangedHandler updated = (InstrumentSettingsForDataTableChangedHandler) Delegate.Combine(snapshot, value);
                    settingsForDataTableChangedEvent = Interlocked.CompareExchange<InstrumentSettingsForDataTableChangedHandler>(ref this.SettingsForDataTableChanged_Event, updated, snapshot);
                }
                while (settingsForDataTableChangedEvent != snapshot);
            }
            remove
            {
                InstrumentSettingsForDataTableChangedHandler snapshot;
                InstrumentSettingsForDataTableChangedHandler settingsForDataTableChangedEvent = this.SettingsForDataTableChanged_Event;
                do
                {
                    snapshot = settingsForDataTableChangedEvent;
                    InstrumentSettingsForDataTableChangedHandler updated = (InstrumentSettingsForDataTableChangedHandler) Delegate.Remove(snapshot, value);
                    settingsForDataTableChangedEvent = Interlocked.CompareExchange<InstrumentSettingsForDataTableChangedHandler>(ref this.SettingsForDataTableChanged_Event, updated, snapshot);
                }
                while (settingsForDataTableChangedEvent != snapshot);
            }
        }

        /// <summary>
        /// The base receives a client proxy for the `IFactory` at `uri` from `Activator.GetObject`.
        /// This creates only a proxy and does not contact the remote end yet.
        /// </summary>
        public BrimeVex(BrimeVexModule meteringModule, string uri, string ahMainWnd, int index) : base((IFactory) Activator.GetObject(typeof(IFactory), uri), ahMainWnd)
        {
            // Opens the server channel on the module's client port before the rest of the setup,
            // so this process can accept calls into `BrimeVexFactory`.
            InitRemoteService(typeof(BrimeVex), typeof(BrimeVexFactory), meteringModule.ClientPort);
            this.instance = index;
            this.mMainForm = meteringModule.ModuleForm;
            this.module = meteringModule;
            // Stores the runtime type (a subclass if one is constructed) in a static field.
            // `GetApp` and `SaveState` depend on it, and it stays null until an instance has been
            // constructed.
            MeteringType = base.GetType();
            this.mSettings = new BrimeVexAppSettings();
            // Closing the main form triggers `OnMainFormClosing`, which saves state, notifies
            // subscribers and then disposes this instance.
            this.mMainForm.Closed += new EventHandler(this.OnMainFormClosing);
            this.module.SetRemoting();
        }

        public override void Dispose()
        {
            // Unhooks the `Closed` handler before disposing the module, so the form no longer
            // holds a reference back to this instance.
            this.mMainForm.Closed -= new EventHandler(this.OnMainFormClosing);
            this.Module.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Raises `AskingAI` with event args that carry only this instance, unlike `Loaded` and
        /// `Closing`, which also pass the instance index. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        public void AskAI()
        {
            if (this.AskingAI_Event != null)
            {
                this.AskingAI_Event.Invoke(new LVInstrumentEventArgs(this));
            }
        }

        public void OnMainFormLoaded()
        {
            // Waits for a subscriber to attach, for at most 10 passes of pumping messages and
            // sleeping 100 ms (about one second). If none has attached by then, `Loaded` is not
            // raised at all.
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

        /// <summary>
        /// Registers one TCP channel and one well-known singleton. For `BrimeVex` the channel is
        /// named "RaltaLia.GarmeTec.BrimeVex.BrimeVex.Channel", and the factory is published under
        /// the object URI "BrimeVexFactory.rem". Remoting rejects a second channel with the same
        /// name in one process, so this can succeed only once per process.
        /// </summary>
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

        /// <summary>
        /// `SaveState` must come first, while the module and its form are still alive. `Dispose` at
        /// the end tears down the module that `SaveState` reads from.
        /// </summary>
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
            // Blocks the calling thread until the main form closes.
            System.Windows.Forms.Application.Run(this.mMainForm);
        }

        private void SaveState()
        {
            // The settings snapshot is built only when a `SavingState` subscriber exists.
            if (this.SavingState_Event != null)
            {
                // Reaches the module through the static `GetApp` lookup rather than the `module`
                // field. The cast below throws if the module's form is not an
                // `LVMeteringModuleForm`.
                BrimeVexModule module = GetApp().Module;
                LVMeteringGraphicPanel meteringGraphicPanel = ((LVMeteringModuleForm) module.ModuleForm).MeteringGraphicPanel;
                BrimeVexSerializable serializable = new BrimeVexSerializable();
                // `GetSettings` fills the serializable object from the module and graphic panel.
                // The event args carry that object together with its runtime type.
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
            // Looks up the application instance registered under `MeteringType`. The cast throws
            // if that instance is not a `BrimeVex`.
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
