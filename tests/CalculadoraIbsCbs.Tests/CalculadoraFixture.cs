/*
 * Binding to port 0 lets the OS pick a free port, which is read and then released. The
 * CalculadoraConsumo entry point then runs on its own thread with that URL, and the constructor
 * returns once the port accepts a connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace CalculadoraIbsCbs.Tests
{
    // Starts the calculator's stand-in (stubs/CalculadoraConsumo) on a free loopback port and points CALCULADORA_URL at it.
    public class CalculadoraFixture
    {
        public CalculadoraFixture()
        {
            var ouvinte = new TcpListener(IPAddress.Loopback, 0);
            ouvinte.Start();
            var porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
            ouvinte.Stop();

            var url = $"http://127.0.0.1:{porta}/";
            Environment.SetEnvironmentVariable("CALCULADORA_URL", url);
            var inicio = Assembly.Load("CalculadoraConsumo").EntryPoint;
            // A background thread, so the blocking app.Run does not keep the test process alive.
            new Thread(() => inicio.Invoke(null, new object[] { new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" } })) { IsBackground = true }.Start();

            // Tries every 100 ms. Once tentativa reaches 100 the catch filter is false, so the
            // next SocketException escapes and fails the fixture after about ten seconds.
            for (var tentativa = 0; ; tentativa++)
            {
                try
                {
                    new TcpClient("127.0.0.1", porta).Dispose();
                    return;
                }
                catch (SocketException) when (tentativa < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
