/*
 * COM-visible interface with its own fixed Guid. It lists the session and utility operations that
 * AppServerClient exposes; the AS_ data operations are not declared here.
 */
using System.Runtime.InteropServices;

namespace AppServerProxy
{
    /// <summary>
    /// Interfaz de la clase AppServerClient
    /// </summary>
    [Guid("7494CB9B-7B68-48C8-A2E4-C31A66A730CE")]
    [ComVisibleAttribute(true)]
    public interface IAppServerClient
    {
        /// <summary>
        /// Must be called before any other member, since it creates the channel they all use.
        /// </summary>
        void Set_Appserver(string servidor, string servicio);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }


}
