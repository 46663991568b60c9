// Stand-in for the Kactus application server (service KNmNomdcWCF), which can't be had here.
// A plain host of IAppServerService over net.tcp that answers from what it receives.
// It listens on 127.0.0.1 only: Mono binds every address for "localhost".
using System;
using System.Collections.Generic;
using System.ServiceModel;
using AppServerProxy.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        private readonly Dictionary<string, object> proveedores = new Dictionary<string, object>();
        private bool conectado;

        private void ValidarLogin()
        {
            if (!conectado)
            {
                throw new FaultException("La sesión no ha ingresado al servidor (ProgramLogin)");
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            var usuario = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(usuario))
            {
                pDataOUT = new object[0];
                pStError = "Falta el usuario";
                return 1;
            }
            conectado = true;
            pDataOUT = new object[] { usuario, DateTime.Now };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ValidarLogin();
            proveedores[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            ValidarLogin();
            object datos;
            if (!proveedores.TryGetValue(ProviderName, out datos))
            {
                throw new FaultException("El proveedor " + ProviderName + " no tiene datos");
            }
            RecsOut = 1;
            return datos;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ValidarLogin();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            ValidarLogin();
            return string.Join(",", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            ValidarLogin();
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ValidarLogin();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            ValidarLogin();
            OwnerData = CommandText;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ValidarLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            ValidarLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ValidarLogin();
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ValidarLogin();
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ValidarLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ValidarLogin();
            Console.WriteLine("AsignaEmpresa " + string.Join(",", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ValidarLogin();
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.Transport), "net.tcp://127.0.0.1:" + args[0] + "/KNmNomdcWCF");
            host.Open();
            Console.WriteLine("Servidor escuchando en el puerto " + args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
