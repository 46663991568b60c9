/*
 * Runs AppServer.exe from the test output folder under mono, on a loopback port that the system
 * picks free once in the constructor. The port is kept across Detener and Iniciar, so a restarted
 * server is reached at the same Direccion.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace AppServerProxy.Tests
{
    /// <summary>
    /// Arranca el servidor sustituto (stubs/AppServer) en un puerto libre de loopback
    /// </summary>
    public class ServidorPrueba : IDisposable
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe");
        private Process proceso;

        public int Puerto { get; private set; }

        public string Direccion { get { return "localhost:" + Puerto; } }

        public ServidorPrueba()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Iniciar();
        }

        public void Iniciar()
        {
            proceso = Process.Start(new ProcessStartInfo("mono", "\"" + Exe + "\" " + Puerto)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            proceso.StandardOutput.ReadLine();
        }

        public void Detener()
        {
            proceso.Kill();
            proceso.WaitForExit();
        }

        public void Dispose()
        {
            Detener();
        }
    }
}
