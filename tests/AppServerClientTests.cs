using System;
using System.Runtime.InteropServices;
using Xunit;

namespace AppServerProxy.Tests
{
    public class AppServerClientTests : IDisposable
    {
        /// <summary>
        /// Only the end of the message is asserted, with EndsWith, so any prefix the client adds is
        /// accepted.
        /// </summary>
        private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private readonly ServidorPrueba servidor = new ServidorPrueba();
        private readonly AppServerClient cliente = new AppServerClient();
        /// <summary>
        /// datos and error receive the out values of the latest ProgramLogin made through Ingresar.
        /// </summary>
        private object datos;
        private string error;

        public void Dispose()
        {
            servidor.Dispose();
        }

        private int Ingresar(string usuario)
        {
            cliente.Set_Appserver(servidor.Direccion, "KNmNomdcWCF");
            return cliente.ProgramLogin(new object[] { usuario }, out datos, out error);
        }

        [Fact]
        public void ProgramLogin_IngresaAlServidor()
        {
            Assert.Equal(0, Ingresar("ADMIN"));
            Assert.Equal("ADMIN", ((object[])datos)[0]);
            Assert.IsType<DateTime>(((object[])datos)[1]);
        }

        [Fact]
        public void ProgramLogin_SinUsuario_DevuelveUnoConElErrorDelServidor()
        {
            Assert.Equal(1, Ingresar(""));
            Assert.Equal("Falta el usuario", error);
        }

        [Fact]
        public void LeerDatosDelProveedor()
        {
            Ingresar("ADMIN");
            var paquete = new byte[] { 1, 2, 3 };
            object dueno = "ADMIN";
            object parametros = DBNull.Value;
            int errores;
            int registros;
            cliente.AS_ApplyUpdates("Empleados", paquete, -1, out errores, ref dueno);
            Assert.Equal(paquete, cliente.AS_GetRecords("Empleados", -1, out registros, 0, null, ref parametros, ref dueno));
            Assert.Equal(1, registros);
            // Only one provider has been stored, so the comma-joined list is just "Empleados".
            Assert.Equal("Empleados", cliente.AS_GetProviderNames());
            Assert.Equal("ADMIN", cliente.AS_GetParams("Empleados", ref dueno));
            Assert.Equal(7, cliente.AS_RowRequest("Empleados", 7, 0, ref dueno));
            Assert.Equal("A,1", cliente.AS_DataRequest("Empleados", new object[] { "A", 1 }));
        }

        [Fact]
        public void EscribirDatosDelProveedor()
        {
            Ingresar("ADMIN");
            object dueno = null;
            object parametros = null;
            int errores;
            Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("Empleados", new byte[] { 1 }, 0, out errores, ref dueno));
            Assert.Equal(0, errores);
            cliente.AS_Execute("Empleados", "DELETE FROM EMPLEADOS", ref parametros, ref dueno);
            Assert.Equal("DELETE FROM EMPLEADOS", dueno);
        }

        [Fact]
        public void Generic_DevuelveLosDatosDelServidor()
        {
            Ingresar("ADMIN");
            object salida;
            Assert.Equal(2, cliente.Generic(new object[] { "A", "B" }, out salida));
            Assert.Equal(new object[] { "A", "B" }, salida);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            Ingresar("ADMIN");
            // A window of one minute either way allows for the time the calls take on the shared
            // clock.
            Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void BuscarPathProgramaArreglo_ConActualizarSalidas()
        {
            Ingresar("ADMIN");
            object salida;
            cliente.ActualizarSalidas("NMNOMDC");
            cliente.BuscarPathProgramaArreglo(new object[] { "NMNOMDC" }, "", "A", "ADMIN", out salida);
            Assert.Equal(new object[] { "NMNOMDC" }, salida);
        }

        [Fact]
        public void AsignaEmpresa_ConGenerarRMT()
        {
            Ingresar("ADMIN");
            cliente.AsignaEmpresa(new object[] { "001" });
            Assert.Equal(2, cliente.GenerarRMT(new object[] { "001", "2026" }));
        }

        [Fact]
        public void EjecutarSQL_DevuelveElResultado()
        {
            Ingresar("ADMIN");
            object salida;
            string error;
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT 1" }, salida);
            Assert.Equal("", error);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Ingresar("ADMIN");
            cliente.Dispose();
            object salida;
            // After Dispose, a further call fails as a COMException whose message names
            // ObjectDisposedException.
            var ex = Assert.Throws<COMException>(() => cliente.Generic(new object[] { 1 }, out salida));
            Assert.Contains("ObjectDisposedException", ex.Message);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMExceptionConSuMensaje()
        {
            object salida;
            cliente.Set_Appserver(servidor.Direccion, "KNmNomdcWCF");
            var sinIngreso = Assert.Throws<COMException>(() => cliente.Generic(new object[] { 1 }, out salida));
            Assert.Equal("La sesión no ha ingresado al servidor (ProgramLogin)", sinIngreso.Message);

            Ingresar("ADMIN");
            object parametros = "";
            object dueno = null;
            int registros;
            var sinDatos = Assert.Throws<COMException>(() => cliente.AS_GetRecords("Nomina", -1, out registros, 0, "", ref parametros, ref dueno));
            Assert.Equal("El proveedor Nomina no tiene datos", sinDatos.Message);
        }

        [Fact]
        public void ConexionPerdida_ReintentaConElUltimoIngreso()
        {
            Ingresar("ADMIN");
            // The restarted process opens new sessions that have not logged in. For EjecutarSQL to
            // still give 0, the client has to log in again with the last login data ("ADMIN") and
            // then repeat the call.
            servidor.Detener();
            servidor.Iniciar();
            object salida;
            string error;
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT 1" }, salida);
        }

        [Fact]
        public void ConexionPerdida_SinReintento_DaElMensajeDeInactividad()
        {
            // After the same restart, Generic is not repeated, so it fails with the inactivity
            // message.
            Ingresar("ADMIN");
            servidor.Detener();
            servidor.Iniciar();
            object salida;
            var ex = Assert.Throws<COMException>(() => cliente.Generic(new object[] { 1 }, out salida));
            Assert.EndsWith(Inactividad, ex.Message);
        }

        [Fact]
        public void ConexionPerdida_ConIngresoRechazado_DaElErrorDelServidor()
        {
            // The last login was rejected, so logging in again after the restart fails the same
            // way, and the server's "Falta el usuario" becomes the exception message.
            Assert.Equal(1, Ingresar(""));
            servidor.Detener();
            servidor.Iniciar();
            object salida;
            string error;
            var ex = Assert.Throws<COMException>(() => cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal("Falta el usuario", ex.Message);
        }
    }
}
