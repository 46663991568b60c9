/*
 * Exposes a WCF service to COM clients. Each public call is forwarded to the channel built by
 * Set_Appserver, and service and transport exceptions are turned into COMException so COM callers
 * see an HRESULT error. COM variants such as DBNull or single values are reshaped into the object
 * arrays the contract expects. Set_Appserver must run first, and ProgramLogin should follow,
 * because reconnection reuses the stored server, service and login data. For some operations a
 * communication failure or timeout makes InicializaServer rebuild the channel and log in again,
 * and the call is then repeated once.
 */
using System;
using System.Runtime.InteropServices;
using AppServerProxy.ServiceReference;
using Midas;
using KactusDiscovery;
using System.ServiceModel;

namespace AppServerProxy
{
    /// <summary>
    /// The fixed Guid and ProgId are what COM clients use to create this class. AutoDual has COM
    /// build a dual interface from the public members, so renaming or reordering them changes what
    /// registered clients bind to.
    /// </summary>
    [Guid("959F5160-66FC-411C-9AF4-0F0DFE1F6E2D")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("KNmNomdcBD.KNmNomdc")]
    public class AppServerClient : IAppServerClient, IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service. It is null until Set_Appserver runs and is replaced on every
        /// reconnection.
        /// </summary>
        private IAppServerService com;
        /// <summary>
        /// Login input kept by ProgramLogin so InicializaServer can replay the same login after
        /// rebuilding the channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Output of the replayed login. It is only written by InicializaServer and never returned
        /// to a caller.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text of the replayed login; it becomes the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server name saved by Set_Appserver so a reconnection targets the same endpoint.
        /// </summary>
        private string g_servidor;
        /// <summary>
        /// Service name saved by Set_Appserver, used with g_servidor on reconnection.
        /// </summary>
        private string g_servicio;
        /// <summary>
        /// Fixed inactivity-timeout notice. It is appended to the exception type name where a
        /// timeout, or in some methods a communication failure, is reported instead of retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, [In, MarshalAs(UnmanagedType.Struct)]ref object OwnerData)
        {
            try
            {
                // A null result is replaced by DBNull.Value, so the COM side receives a null
                // variant instead of an empty one.
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (FaultException ex)
            {
                // FaultException carries the service's own error, so only its message is passed on
                // without the type name.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect and repeat once. The repeat runs inside the catch block, so if it
                // fails too, its exception leaves the method as it is and is not wrapped in
                // COMException.
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (Exception ex)
            {
                // Any other exception keeps its type name in front of the message, so the COM
                // caller can tell the cause.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, [In, MarshalAs(UnmanagedType.Struct)] ref object Params, [In, MarshalAs(UnmanagedType.Struct)] ref object OwnerData)
        {
            // The contract needs a string and an object array, so null text and DBNull params are
            // first replaced with empty strings.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }

            // For example, Params of 5 is sent as {5} and DBNull as {""}. An existing object[]
            // such as {1, 2} replaces this wrapper and is sent unchanged.
            var arregloParams = new object[] { Params };

            if (Params is object[])
            {
                arregloParams = (object[])Params;
            }
            try
            {
                object _ReturnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arregloParams, ref OwnerData);
                // The caller's Params comes back as an empty string, not as the array the service
                // may have updated through ref.
                Params = "";
                return _ReturnValue;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same one-time reconnect and repeat as in AS_ApplyUpdates, including the empty
                // Params handed back.
                InicializaServer();
                object _ReturnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arregloParams, ref OwnerData);
                Params = "";
                return _ReturnValue;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object _ReturnValue = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arregloParams, ref OwnerData);
                Params = "";
                return _ReturnValue;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull becomes {""}, and any other value must already be an object[]. This cast runs
            // before the try, so an InvalidCastException reaches the caller unwrapped.
            var objectData = Data is DBNull ? new object[] { "" } : (object[])Data;
            try
            {
                return com.AS_DataRequest(ProviderName, objectData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures reconnect here.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, objectData);
            }
            catch (TimeoutException ex)
            {
                // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout is not retried; the caller
                // gets the inactivity notice.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same pattern as AS_DataRequest: reconnect on communication failure, report the
                // inactivity notice on timeout.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, [In, MarshalAs(UnmanagedType.Struct)] ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, [In, MarshalAs(UnmanagedType.Struct)] ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, [In, MarshalAs(UnmanagedType.Struct)] ref object Params, [In, MarshalAs(UnmanagedType.Struct)] ref object OwnerData)
        {
            try
            {
                // AS_Execute never reconnects. A communication failure is reported with its own
                // message instead of the inactivity notice.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public int ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError)
        {
            try
            {
                object[] Dataout;
                // Stored before the call, so InicializaServer can replay this login even if this
                // attempt fails.
                g_data_in = p_data_in;
                // A p_data_in that is not an object[] throws InvalidCastException inside the try,
                // and the last catch turns it into a COMException without the type name.
                var _Return = com.ProgramLogin((object[])p_data_in, out Dataout, out p_txtError);
                p_data_out = Dataout;
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Transport failures and timeouts do not throw here. The caller gets 0, a data-out
                // of 0 and the exception message, and InicializaServer does not treat 0 as a
                // rejected login.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            // Same DBNull-to-{""} mapping as AS_DataRequest, also done before the try.
            var DataIN = pDataIN is DBNull ? new object[] { "" } : (object[])pDataIN;
            try
            {
                object[] DataOUT;
                int _Return = com.Generic(DataIN, out DataOUT);
                pDataOUT = DataOUT;
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic does not reconnect: both communication failures and timeouts are
                // reported with the inactivity notice.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // From here on, type name and message are joined with two spaces.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] DataOUT;
                // The cast to object[] is inside the try, so a wrong argument type surfaces as a
                // COMException naming InvalidCastException.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out DataOUT);
                pDataOUT = DataOUT;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // A non-array pDataIN fails the cast and is reported the same way as in
                // BuscarPathProgramaArreglo.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] DataOUT;
                int _Return = com.EjecutarSQL((object[])pDataIN, out DataOUT, out pStError);
                pDataOUT = DataOUT;
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // As in AS_ApplyUpdates, communication failures and timeouts both reconnect and
                // repeat once. The cast of pDataIN is repeated, and a failure in the repeat is not
                // wrapped.
                InicializaServer();
                object[] DataOUT;
                int _Return = com.EjecutarSQL((object[])pDataIN, out DataOUT, out pStError);
                pDataOUT = DataOUT;
                return _Return;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] DataOUT;
                int _Return = com.EjecutarSQL((object[])pDataIN, out DataOUT, out pStError);
                pDataOUT = DataOUT;
                return _Return;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the saved names, then replays the stored login. A return of 1
        /// is raised as a COMException carrying the server's error text, and any other value lets
        /// the caller retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_servicio);

            // ProgramLogin stores g_data_in again and writes its outputs into g_data_out and
            // g_Txterror.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public void Set_Appserver(string servidor, string servicio)
        {
            // The names are saved before the channel is created, so a later InicializaServer
            // rebuilds it against the same endpoint.
            g_servidor = servidor;
            g_servicio = servicio;
            com = new KactusDiscovery.ServiceWrapper<IAppServerService>(servidor, servicio).Channel;
        }


        void OnChannelFaulted(object sender, System.EventArgs e)
        {
        }

        public void Dispose()
        {
            if (com != null)
            {
                // The cast expects the channel object to also implement IClientChannel, as WCF
                // channel proxies do. A faulted channel is aborted because Close would throw on
                // it; otherwise Close shuts it down gracefully.
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
    }
}
