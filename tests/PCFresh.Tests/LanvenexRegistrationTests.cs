/*
 * Runs the serial online check twice: once against a local license server stub, and once against a
 * port with nothing listening. The check is steered through the environment variable named by
 * LanvenexRegistration.ServerSetting.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MinoDor.Model.LanvenexRegistration;
using Stubs;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The Lanvenex serial dialog's online check, against the serial server's stand-in on this machine.
    /// </summary>
    public class LanvenexRegistrationTests
    {
        public LanvenexRegistrationTests()
        {
            TestEnvironment.Init();
        }

        private static Task<bool> Check(string server)
        {
            // The variable is process-wide and stays set after the call.
            Environment.SetEnvironmentVariable(LanvenexRegistration.ServerSetting, server);
            return LanvenexRegistration.SerialOnlineCheck("PCFresh", "abcd-1234-efgh", "user@example.com");
        }

        [Fact]
        public async Task SerialIsRefusedByTheServer()
        {
            using (var server = new LicenseServer())
            {
                server.Start();

                Assert.False(await Check(server.Url));
                // The stub records each request, so this checks that the check sent exactly one
                // POST.
                Assert.Equal(new[] { "POST /serial/check" }, server.Requests);
            }
        }

        [Fact]
        public async Task UnreachableServerIsAConnectionError()
        {
            // Binding port 0 lets the system pick a free port, and stopping the listener closes
            // it, so the check connects to a port nothing listens on.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The dialog reports a WebException as a connection error.
            await Assert.ThrowsAsync<WebException>(() => Check("http://127.0.0.1:" + closedPort));
        }
    }
}
