using System;
using System.Collections;
using RaltaLia.AcqInterfaces;
using RaltaLia.GarmeTec.BrimeVex.Resources;
using RaltaLia.Acq;
using System.Windows.Forms;
using RaltaLia.Instruments;
using RaltaLia.Localization;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.BrimeVex
{
    /// <summary>
    /// Classe BrimeVexFactory
    /// </summary>
    public sealed class BrimeVexFactory : MarshalByRefObject, IFactory
    {
        /// <summary>
        /// This field is not read or written anywhere in the factory methods.
        /// </summary>
        private Hashtable mRemoteObjects = new Hashtable();

        /// <summary>
        /// Constructeur de la classe BrimeVexFactory
        /// </summary>
        public BrimeVexFactory()
        {
            System.Diagnostics.Trace.WriteLine("Création d'une instance de " + GetType().FullName);
        }

        #region IFactory Membres

        #region CreateInstance

        /// <summary>
        /// Méthode CreateInstance
        /// </summary>
        /// <param name="interfaceType">Valeur du paramètre interfaceType</param>
        /// <param name="args">Valeur du paramètre args</param>
        /// <returns>Objet trouvé (Type Object)</returns>
        /// <remarks></remarks>
        public Object CreateInstance(Type interfaceType, Object[] args)
        {
            // Requests are matched only on the short interface name, so two interfaces with the
            // same name in different namespaces are treated alike.
            string interfaceName = interfaceType.Name;
            Object instance = null;
            switch (interfaceName)
            {
                case "IInstrument":
                    // Returns the single application instance that LVApp keeps for this type, not
                    // a new object for each request.
                    instance = (BrimeVex)LVApp.GetApp(typeof(BrimeVex));
                    break;
                case "IWindowsFormProxy":
                    Form mainForm  = BrimeVex.GetApp().MainForm;
                        // If the main form does not exist yet, the proxy result stays null and the
                        // caller gets null, not an exception.
                        if (mainForm == null)
                            break;                
                        instance = new BrimeVexFormProxy(mainForm);
                        break;
                    
                default:
                    // Any other interface name is rejected with an exception that names both the
                    // type asked for and the factory.
                    throw new Exception("Le type " + interfaceType.FullName + " n'est pas connu de " + GetType().FullName);
            }
            return instance;
        }

        #endregion

        #region GetInstanceOf

        /// <summary>
        /// Méthode GetInstanceOf
        /// </summary>
        /// <param name="type">Valeur du paramètre type</param>
        /// <returns>Objet trouvé (Type Object)</returns>
        /// <remarks></remarks>
        public object GetInstanceOf(Type type)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region CreateMultiInstance

        /// <summary>
        /// Méthode CreateMultiInstance
        /// </summary>
        /// <param name="type">Valeur du paramètre type</param>
        /// <param name="index">Valeur du paramètre index</param>
        /// <param name="args">Valeur du paramètre args</param>
        /// <returns>Objet trouvé (Type Object)</returns>
        /// <remarks></remarks>
        public Object CreateMultiInstance(Type type, int index, Object[] args)
        {
            // Multi-instance creation always returns null, whatever the type or index.
            return null;
        }

        #endregion

        #region GetMultiInstanceOf

        /// <summary>
        /// Méthode GetMultiInstanceOf
        /// </summary>
        /// <param name="type">Valeur du paramètre type</param>
        /// <param name="index">Valeur du paramètre index</param>
        /// <returns>Objet trouvé (Type Object)</returns>
        /// <remarks></remarks>
        public object GetMultiInstanceOf(Type type, int index)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region GetNbInstance

        /// <summary>
        /// Méthode GetNbInstance
        /// </summary>
        /// <param name="type">Valeur du paramètre type</param>
        /// <returns>Entier correspondant au nb d'instances</returns>
        /// <remarks></remarks>
        public int GetNbInstance(Type type)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion

        /// <summary>
        /// Empêche le désenregistrement de l’objet du port distant,
        /// en lui attribuant une durée de vie illimitée.
        /// </summary>
        /// <returns>Object</returns>
        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting lease never runs out, so the remote factory object
            // stays alive as long as the process does.
            return null;
        }
    }

    /// <summary>
    /// Classe BrimeVexFormProxy
    /// </summary>
    public class BrimeVexFormProxy : LVAppFormProxy
    {
        #region Ctor

        /// <summary>
        /// Constructeur de la classe BrimeVexFormProxy
        /// </summary>
        /// <param name="f">Valeur du paramètre f</param>
        /// <remarks></remarks>
        public BrimeVexFormProxy(Form f) : base(f)
        {
        }

        #endregion

        #region Close

        /// <summary>
        /// Méthode Close
        /// </summary>
        /// <remarks></remarks>
        public override void Close()
        {
            ((LVMeteringModuleForm)mInstrumentMainForm).releaseParent();
            // The parent link is released before Close, so the form is detached from its host
            // before it shuts down.
            mInstrumentMainForm.Close();
        }

        #endregion

        #region SetLanguage

        /// <summary>
        /// Méthode SetLanguage
        /// </summary>
        /// <param name="language">Valeur du paramètre language</param>
        public override void SetLanguage(String language)
        {
            // Calls that arrive from another thread are sent to the form's UI thread through
            // Invoke, which comes back into this same method.
            if (mInstrumentMainForm.InvokeRequired)
                mInstrumentMainForm.Invoke(new SetLanguageGoodThread(SetLanguage), language);
            else if (!mInstrumentIsClosing)
            {
                // The language is changed only when the form is not closing; the new value is also
                // saved to the "Language" setting.
                LVLanguage.SetLanguage(language);
                BrimeVex.GetApp().Settings["Language"].Value = language;
            }
        }
        #endregion

        #region GetTableSetting
        /// <summary>
        /// Méthode GetTableSetting
        /// </summary>
        /// <param name="instrument">Valeur du paramètre instrument</param>
        /// <param name="instrumentName">Valeur du paramètre instrumentName</param>
        /// <param name="setting">Valeur du paramètre setting</param>
        public override void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
        {
            // Invoke hands back ref values only through the argument array, so the values are
            // packed into the array before the call and read back from it after.
            if (mInstrumentMainForm.InvokeRequired)
            {
                object[] args = new object[3];
                args[0] = instrument;
                args[1] = instrumentName;
                args[2] = setting;
                mInstrumentMainForm.Invoke(new GetTableSettingThreadSafe(this.GetTableSetting), args);
                instrument = (String)args[0];
                instrumentName = (String)args[1];
                setting = (ArrayList)args[2];
            }
            else
            {
                ((LVMeteringModuleForm)mInstrumentMainForm).GetTableSetting(ref instrument, ref instrumentName, ref setting);
            }
        }

        #endregion

        #region GetTableData
        /// <summary>
        /// Méthode GetTableData
        /// </summary>
        /// <param name="data">Valeur du paramètre data</param>
        public override void GetTableData(ref ArrayList data)
        {
            // Same pattern as GetTableSetting: the ref list goes in and out through the Invoke
            // argument array.
            if (mInstrumentMainForm.InvokeRequired)
            {
                object[] args = new object[1];
                args[0] = data;
                mInstrumentMainForm.Invoke(new GetTableDataThreadSafe(this.GetTableData), args);
                data = (ArrayList)args[0];
            }
            else
            {
                ((LVMeteringModuleForm)mInstrumentMainForm).GetTableData(ref data);
            }
        }

        #endregion

        #region GetSettings

        /// <summary>
        /// Méthode GetSettings
        /// </summary>
        /// <returns>IEmsSerializable</returns>
        public override IEmsSerializable GetSettings()
        {
           // This runs on the calling thread with no Invoke, even though it reads a panel owned by
           // the form.
           BrimeVexModule module = BrimeVex.GetApp().Module;
           BrimeVexSerializable meteringSerializable = new BrimeVexSerializable();
           LVMeteringGraphicPanel panel = ((LVMeteringModuleForm)mInstrumentMainForm).MeteringGraphicPanel;
           module.GetSettings(ref meteringSerializable, panel);

            return meteringSerializable;
        }

        #endregion

        #region SetSettings

        /// <summary>
        /// Méthode SetSettings
        /// </summary>
        /// <param name="meteringDeserialize">BrimeVexSerializable</param>
        public override void SetSettings(IEmsSerializable meteringDeserialize, string daiVersion)
        {

            BrimeVexModule module = BrimeVex.GetApp().Module;
            LVMeteringGraphicPanel panel = ((LVMeteringModuleForm)mInstrumentMainForm).MeteringGraphicPanel;
            // The cast throws InvalidCastException if the object passed in is not an
            // BrimeVexSerializable.
            module.SetSettings((BrimeVexSerializable)meteringDeserialize, panel, daiVersion);

        }
        #endregion

        #region AIChanged
        /// <summary>
        /// Méthode AIChanged
        /// </summary>
        /// <param name="types">Valeur du paramètre types</param>
        public override void AIChanged(int[] types)
        {
            // The int array passes through Invoke as a single argument, so it reaches the
            // UI-thread call unchanged.
            if (mInstrumentMainForm.InvokeRequired)
                mInstrumentMainForm.Invoke(new AIChangedThreadSafe(AIChanged), types);
            else
                ((LVMeteringModuleForm)mInstrumentMainForm).AIChanged(types);
        }

        #endregion

        #region UnitsChanged
        /// <summary>
        /// Méthode UnitsChanged
        /// </summary>
        /// <param name="unitsType">Valeur du paramètre unitsType</param>
        public override void UnitsChanged(int unitsType)
        {
            // Calls that arrive from another thread are moved to the UI thread before the form is
            // updated.
            if (mInstrumentMainForm.InvokeRequired)
                mInstrumentMainForm.Invoke(new UnitsChangedThreadSafe(UnitsChanged), unitsType);
            else
                ((LVMeteringModuleForm)mInstrumentMainForm).UnitsChanged(unitsType);
        }

        #endregion

        #region SetACNetwork
        /// <summary>
        /// Méthode SetACNetwork
        /// </summary>
        /// <param name="network">Valeur du paramètre network</param>
        public override void SetACNetwork(LVEmsGlobal.ACNetwork network)
        {
            ((LVMeteringModuleForm)mInstrumentMainForm).SetACNetwork(network);
        }

        #endregion

        #region SetConnectionState
        /// <summary>
        /// Méthode SetConnectionState
        /// </summary>
        /// <param name="serialNumber">Valeur du paramètre serialNumber</param>
        /// <param name="state">Valeur du paramètre state</param>
        public override void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state)
        {
            ((LVMeteringModuleForm)mInstrumentMainForm).SetConnectionState(serialNumber, state);
        }
        #endregion

        #region GetConnectionState
        /// <summary>
        /// Méthode GetConnectionState
        /// </summary>
        public override LVEmsGlobal.ConnectionState GetConnectionState()
        {
            // This calls the form directly, with no thread marshalling.
            return ((LVMeteringModuleForm)mInstrumentMainForm).GetConnectionState();
        }
        #endregion             

    }
}
