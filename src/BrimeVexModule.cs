using System;

using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;

using RaltaLia;
using RaltaLia.Net;
using RaltaLia.Settings;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.DataDefinitions;
using RaltaLia.Devices;
using RaltaLia.Instruments;
using RaltaLia.Constants;
using RaltaLia.Localization;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
    ///--------------------------------------------------------------------------
    /// <summary>Provides access to the Metering EMS module.</summary>
    ///--------------------------------------------------------------------------
    public class BrimeVexModule : LVModule, IInitializable
    {
        #region Attributs privés
        private int module9063Index = -1 ; 

        #endregion
        private IAcqClient acqClient ;
        private IntPtr mParentWindow;

        ///--------------------------------------------------------------------------
        /// <summary>Point d'entrée principal de l'application MeteringCap.</summary>
        /// <param name="args">Arguments transmis à l'application.</param>
        ///--------------------------------------------------------------------------
        [STAThread]
        static void Main(string[] args )
        {
            // initialise les parametres de fenetre
            Application.EnableVisualStyles();
            Application.DoEvents();

            // initialise le resource manager
            LVLanguage.InitializeResourceManager();

            // partie jouee lorsque l'instrument capture est appele
            // par le LVEms (toute les infos sont passees en parametres)
            BrimeVexModule module ; 
            BrimeVex app ; 
            // Three or more arguments means the host EMS launched this module: args[0] is the
            // acquisition service URI, args[1] the parent window handle and args[2] the client
            // port.
            if (args.Length >= 3)
            {
                // The factory proxy below is built from this port so that it reaches the same
                // acquisition service as the URI in args[0].
                int acqPort= LVTcpBase.ParseURIPort(args[0]); 
                int clientPort =  int.Parse(args[2]); 

                // The window handle arrives as decimal text and is converted to an int before
                // becoming an IntPtr.
                module = new BrimeVexModule(  (IntPtr)Convert.ToInt32(args[1]), acqPort) ; 
                module.ClientPort = clientPort ; 
                module.Initialize();
                app = new BrimeVex(module, args[0], args[1], args.Length > 4 ? Convert.ToInt32(args[4]) : 0);
            }
            // partie jouee lorsque l'instrument capture est appele
            // manuellement par l'utilisateur (rien ne communique
            // avec le LVEms)
            else
            {
                // Launched by hand, with no host: there is no parent window and the acquisition
                // service is reached on its fixed local port, by the module as by the app.
                module = new BrimeVexModule( (IntPtr) 0, 9165) ; 
                module.Initialize();
                app = new BrimeVex(module, "tcp://localhost:" + 9165.ToString() + "/GarmeTecAcq.rem", "", 0);
            }

            // Without arguments the index is 0, the default of the form and the settings.
            int index9063 = args.Length > 3 ? Convert.ToInt32(args[3]) : 0;
            // Fenetre : gestion de l'index 9063
            ((LVMeteringModuleForm)module.ModuleForm).SetModule9063Index( index9063 ) ; 
            // The index is set on both the form and the module. InitializeData reads the module's
            // copy to choose its data provider, so this must run before StartThreads.
            module.SetModule9063Index( index9063  )  ;

            // The interface controller is looked up by the same index, so it matches the device
            // whose data is displayed.
            LVEmsDaiController daiController = (LVEmsDaiController) module.AcqFactory.GetMultiInstanceOf(
                typeof(IEmsDaiController), index9063) ; 

            // In standalone mode no host window owns the form, so it needs its own taskbar entry.
            if (daiController.GetConnectionMode() == ModuleConnectionMode.Standalone)
            {
                module.ModuleForm.ShowInTaskbar = true ; 
            }

            // The acquisition thread calls InitializeData and then UpdateData. It is started only
            // after the index is set, and just before the message loop begins.
            module.StartThreads();

            // démarre la boucle de message
            app.run();
        }

        public BrimeVexModule(IntPtr hParent, int port)
        {
            mSettings = new BrimeVexSettings();

            mParentWindow = hParent;
            // Activator.GetObject only creates a proxy; nothing is contacted until the first call
            // on mAcqFactory.
            mAcqFactory = (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:" +  port + "/GarmeTecAcq.rem");
        }

        ~BrimeVexModule()
        {
        }

        public override void Dispose()
        {
            //Fermer le thread
            (acqClient as LVAcqClient).StopThread();

            base.Dispose();
        }

        public void OnSettingsChanged(object sender, EventArgs e)
        {
        }

        public void GetSettings(ref BrimeVexSerializable meteringSerialize,
            LVMeteringGraphicPanel meterGraphic)
        {
            // The helper's constructor does the whole copy into meteringSerialize; the instance is
            // not kept.
            BrimeVexHelper helper = new BrimeVexHelper(ref meteringSerialize, meterGraphic);
            return;
        }

        public void SetSettings(BrimeVexSerializable meteringDeserialize,
            LVMeteringGraphicPanel meterGraphic, String daiVersion)
        {
            // The helper's constructor applies the stored settings to meterGraphic; the instance
            // is not kept.
            BrimeVexHelper helper = new BrimeVexHelper(meteringDeserialize, meterGraphic, daiVersion);
            return;
        }

        public override void StartInstrument(Type instrument)
        {
        }

        public int Initialize()
        {
            // ModuleForm is later cast to LVMeteringModuleForm, so the control added here must
            // stay that type.
            this.Controls.Add(new LVMeteringModuleForm(mParentWindow));
            return 0;
        }

        public void StartThreads()
        {
            //A partir des paramètres transmis au module, on peut démarrer le thread
            acqClient = new LVAcqClient(new InitializeAcq(InitializeData), new UpdateData(UpdateData));
            ((LVAcqClient)acqClient).ResumeThread();
        }

        public void SetMWGain(int port, int gain)
        {
        }

        public void SetRemoting()
        {
            BrimeVex.GetApp().AskingAI += new InstrumentAskingAI(mInstrumentEventSink.OnAskingAI);
        }

        public void SetModule9063Index(int index)
        {
            module9063Index = index ; 
        }

        #region Redefinitions methodes abstraites LVModule
        protected override void InitializeAcq()
        {
        }

        protected IAcqDataProvider InitializeData()
        {
            BrimeVex app = (BrimeVex)LVApp.GetApp(typeof(BrimeVex));
            LVBasicAcqDataProvider acqDataProvider = null;

            IFactory factory = app.AcqFactory;
            // One data provider instance exists per interface index, so module9063Index chooses
            // which device's data is received.
            acqDataProvider = (LVBasicAcqDataProvider)factory.CreateMultiInstance(
                typeof(LVBasicAcqDataProvider), module9063Index, null ) ; // Port IDx
            
                 
            // The receiver is set up for MeteringData from the same index, with a count of 1.
            acqDataProvider.InitDataReception( typeof( MeteringData ) , module9063Index , 1 ) ; 
        
            return acqDataProvider;
        }

        protected void UpdateData(LVAcqData[] aData)
        {
            LVMeteringSettings settings = (LVMeteringSettings)BrimeVex.GetApp().Module.Settings;
            MeteringData data = null;

            // copy the acq data to a local variable
            if (aData == null || aData.Length == 0)
                return;

            data = (MeteringData ) aData[0];
            
            // Protect refreshing of data
            // Needed when a hot deconnexion occurs
            try
            {
                ((LVMeteringModuleForm)base.ModuleForm).UpdateData( data );
            }
            catch
            {
                Trace.Write("Erreur dans le refresh des données");
            }
        }

        protected override void InitRemotingRelationship(Type[] types, String knownInstrumentName, String channelUri)
        {
            // no communications between modules and their instrument
        }

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
            // no communications between modules and their instrument
        }

        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
            // no communications between modules and their instrument
        }
        #endregion
    }
}
