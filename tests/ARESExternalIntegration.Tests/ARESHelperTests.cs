using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AlneDex.ExternalIntegration.ARESExternalIntegration.Tests
{
    // Starts the ARES stand-in on a free loopback port, with a registry of its own, and points
    // ARES_URL at it.
    public class AresServerFixture : IDisposable
    {
        private readonly string registryFile = Path.GetTempFileName();
        private readonly HttpListener listener;

        public AresServerFixture()
        {
            File.WriteAllText(registryFile, "27074358;Pekařství Žilka s.r.o.;Náměstí Míru;12/3;12000\n");

            // Port 0 makes the OS choose a free loopback port. It is read back and released so the
            // HttpListener can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener = AresServer.Program.Start(string.Format("http://127.0.0.1:{0}/", port), registryFile);
            Environment.SetEnvironmentVariable("ARES_URL", string.Format("http://127.0.0.1:{0}/cgi-bin/ares/xar.cgi", port));
        }

        public void Dispose()
        {
            listener.Close();
            File.Delete(registryFile);
        }
    }

    public class ARESHelperTests : IClassFixture<AresServerFixture>
    {
        [Fact]
        public void RegisteredFiscalIDGivesTheCompany()
        {
            ARESCompanyInfo info = ARESHelper.GetARESCompanyInfoByFiscalID("27074358");

            Assert.Equal("27074358", info.FiscalID);
            Assert.Equal("Pekařství Žilka s.r.o.", info.Name);
            Assert.Equal("Náměstí Míru 12/3", info.Address);
            Assert.Equal("12000", info.ZipCode);
        }

        [Fact]
        public void UnknownFiscalIDGivesNull()
        {
            Assert.Null(ARESHelper.GetARESCompanyInfoByFiscalID("99999999"));
        }

        [Fact]
        public void BlankFiscalIDIsRejected()
        {
            Assert.Throws<ArgumentException>(() => ARESHelper.GetARESCompanyInfoByFiscalID("   "));
        }
    }
}
