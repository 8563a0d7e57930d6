using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ivi.Visa;
using Xunit;

namespace DravoRio.Tests
{
    public class VisaReplacementTests : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string resource;

        /// <summary>
        /// An instrument on loopback: *IDN? gets a line, MMEM:DATA? a definite-length block, any
        /// other command no answer.
        /// </summary>
        public VisaReplacementTests()
        {
            listener.Start();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            resource = "TCPIP0::127.0.0.1::" + ((IPEndPoint)listener.LocalEndpoint).Port + "::SOCKET";
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The MMEM reply is an IEEE 488.2 definite-length block: '#', one length
                        // digit, the length 5, then the five bytes "A\nB\0C" and a closing line
                        // feed. Any other command gets zero bytes, so the reader waits in vain.
                        string reply = line == "*IDN?" ? "Rohde&Schwarz,FSV-7,101\n" : line.StartsWith("MMEM:DATA?") ? "#15A\nB\0C\n" : "";
                        client.GetStream().Write(Encoding.ASCII.GetBytes(reply), 0, reply.Length);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        IMessageBasedSession OpenSession()
        {
            var session = GlobalResourceManager.Open(resource, AccessModes.None, 2000, out ResourceOpenStatus status) as IMessageBasedSession;
            Assert.Equal(ResourceOpenStatus.Success, status);
            session.TerminationCharacterEnabled = true;
            session.TerminationCharacter = 0x0A;
            return session;
        }

        [Fact]
        public void FindListsTheResourcesOfTheSetting()
        {
            // Find only splits the variable, so the second entry needs no host behind it. The
            // variable is process-wide and stays set after the test.
            Environment.SetEnvironmentVariable("VISA_RESOURCES", resource + ";TCPIP0::sg.lab::5025::SOCKET");
            Assert.Equal(new[] { resource, "TCPIP0::sg.lab::5025::SOCKET" }, GlobalResourceManager.Find());
        }

        [Fact]
        public void AQueryReturnsTheReplyLine()
        {
            using (var session = OpenSession())
            {
                session.RawIO.Write("*IDN?\n");
                // The reply ends at '\n' long before 10240 bytes, so the read stops on the
                // termination character.
                Assert.Equal("Rohde&Schwarz,FSV-7,101\n", session.RawIO.ReadString(10240, out ReadStatus status));
                Assert.Equal(ReadStatus.TerminationCharacterEncountered, status);
            }
        }

        [Fact]
        public void ABinaryBlockComesBackAsSaveCaptureReadsIt()
        {
            using (var session = OpenSession())
            {
                session.RawIO.Write("MMEM:DATA? 'C:\\bk.png'\n");
                // Termination is off so that the line feed inside the block does not end the read
                // early.
                session.TerminationCharacterEnabled = false;
                var buffer = new byte[100];
                // The first two bytes are "#1"; buffer[1] - 48 turns ASCII '1' into 1, so
                // ReadString(1) returns "5", and reading 5 bytes ends with MaximumCountReached.
                session.RawIO.Read(buffer, 0, 2, out long count, out ReadStatus status);
                int size = Convert.ToInt32(session.RawIO.ReadString(buffer[1] - 48));
                session.RawIO.Read(buffer, 0, size, out count, out status);
                session.TerminationCharacterEnabled = true;

                Assert.Equal(ReadStatus.MaximumCountReached, status);
                Assert.Equal("A\nB\0C", Encoding.ASCII.GetString(buffer, 0, (int)count));
                // The block's closing line feed is still buffered in the session; with termination
                // back on, Read(10000) stops right after it.
                Assert.Equal(new byte[] { 0x0A }, session.RawIO.Read(10000));
            }
        }

        [Fact]
        public void ASilentPeerTimesOut()
        {
            using (var session = OpenSession())
            {
                // SOUR:FREQ gets no reply, so the read waits the 300 ms and throws
                // IOTimeoutException.
                session.TimeoutMilliseconds = 300;
                session.RawIO.Write("SOUR:FREQ 1842.5MHz\n");
                Assert.Throws<IOTimeoutException>(() => session.RawIO.ReadString(10240, out ReadStatus status));
            }
        }

        [Fact]
        public void OpenThrowsWhereNothingListensAndForOtherResourceKinds()
        {
            // With the listener stopped the connect fails and Open throws an IOException.
            // "GPIB0::20::INSTR" splits into three parts, so it is rejected with ArgumentException
            // before any connect is tried.
            listener.Stop();
            Assert.ThrowsAny<IOException>(() => GlobalResourceManager.Open(resource, AccessModes.None, 2000, out ResourceOpenStatus status));
            Assert.Throws<ArgumentException>(() => GlobalResourceManager.Open("GPIB0::20::INSTR", AccessModes.None, 2000, out ResourceOpenStatus status));
        }
    }
}
