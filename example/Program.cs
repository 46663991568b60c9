/*
 * Logs in to the application server named by HOST:PORT (args[0]) and service (args[1]) as the user
 * in args[2], and prints the ProgramLogin code, which also becomes the exit code. On a 0 result it
 * prints the server date, stores a UTF-8 package for provider Empleados with AS_ApplyUpdates and
 * reads it back with AS_GetRecords.
 */
using System;
using System.Text;
using AppServerProxy;

namespace Example
{
    /// <summary>
    /// Ejemplo de uso: hace la parte del programa cliente que llama a KNmNomdcBD.KNmNomdc por COM.
    /// Uso: Example.exe HOST:PUERTO SERVICIO USUARIO
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var cliente = new AppServerClient();
            // Set_Appserver has to come before ProgramLogin, because it gives the client the
            // server and service to connect to.
            cliente.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            int resultado = cliente.ProgramLogin(new object[] { args[2] }, out datos, out error);
            Console.WriteLine("ProgramLogin: " + resultado);
            if (resultado == 0)
            {
                Console.WriteLine("Fecha del servidor: " + cliente.BuscarFechaServidor());
                object dueno = null;
                object parametros = DBNull.Value;
                int errores;
                int registros;
                cliente.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("1;ANA PEREZ"), 0, out errores, ref dueno);
                var paquete = (byte[])cliente.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref dueno);
                Console.WriteLine("AS_GetRecords(Empleados): " + Encoding.UTF8.GetString(paquete));
            }
            else
            {
                Console.WriteLine("Error: " + error);
            }
            cliente.Dispose();
            return resultado;
        }
    }
}
