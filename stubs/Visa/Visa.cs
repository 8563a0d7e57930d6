// Replacement for the Ivi.Visa API, which no package registry serves here. It holds only the
// members DravoRio calls and does the real I/O for raw-socket resources,
// TCPIP[board]::host::port::SOCKET, the SCPI socket the analyzers and generators listen on.
// Find lists the resources named in the environment variable VISA_RESOURCES, separated by ';'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Ivi.Visa
{
    /// <summary>
    /// Ivi.Visa also has ExclusiveLock, SharedLock and LoadConfig modes; this enum offers only
    /// None, and Open ignores whichever mode it gets.
    /// </summary>
    public enum AccessModes
    {
        None = 0
    }

    public enum ResourceOpenStatus
    {
        Success,
        DeviceNotResponding,
        ConfigurationNotLoaded
    }

    public enum ReadStatus
    {
        Unknown,
        MaximumCountReached,
        TerminationCharacterEncountered,
        EndReceived
    }

    public class IOTimeoutException : IOException
    {
        public IOTimeoutException(string message) : base(message)
        {
        }
    }

    public interface IMessageBasedSession : IDisposable
    {
        int TimeoutMilliseconds { get; set; }
        bool TerminationCharacterEnabled { get; set; }
        byte TerminationCharacter { get; set; }
        IMessageBasedRawIO RawIO { get; }
    }

    public interface IMessageBasedRawIO
    {
        void Write(string buffer);
        string ReadString(long count);
        string ReadString(long count, out ReadStatus readStatus);
        void Read(byte[] buffer, long index, long count, out long actualCount, out ReadStatus readStatus);
        byte[] Read(long count);
    }

    public static class GlobalResourceManager
    {
        /// <summary>
        /// Ivi.Visa's Find takes a search pattern such as "?*" and lists the resources it finds;
        /// this one takes no pattern and returns every ';'-separated entry of VISA_RESOURCES as
        /// written, without checking that anything answers there.
        /// </summary>
        public static IEnumerable<string> Find()
        {
            return (Environment.GetEnvironmentVariable("VISA_RESOURCES") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Connects to a SOCKET resource within the timeout; any other resource, or a host that
        /// does not answer, throws.
        /// </summary>
        public static IMessageBasedSession Open(string resourceName, AccessModes accessModes, int timeoutMilliseconds, out ResourceOpenStatus openStatus)
        {
            string[] parts = resourceName.Split(new[] { "::" }, StringSplitOptions.None);
            if (parts.Length != 4 || !parts[0].StartsWith("TCPIP", StringComparison.OrdinalIgnoreCase) || !parts[3].Equals("SOCKET", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(resourceName + " is not a TCPIP[board]::host::port::SOCKET resource, the only kind this VISA opens.");

            var client = new TcpClient();
            string reason = "no answer within " + timeoutMilliseconds + " ms";
            try
            {
                // In VISA, the open timeout bounds the wait for the resource lock. Here it bounds
                // the TCP connect instead.
                if (client.ConnectAsync(parts[1], int.Parse(parts[2])).Wait(timeoutMilliseconds))
                {
                    openStatus = ResourceOpenStatus.Success;
                    return new SocketSession(client);
                }
            }
            catch (AggregateException ex)
            {
                reason = ex.InnerException.Message;
            }
            client.Close();
            throw new IOException(resourceName + " did not answer: " + reason);
        }
    }

    class SocketSession : IMessageBasedSession, IMessageBasedRawIO
    {
        readonly TcpClient client;
        readonly byte[] received = new byte[64 * 1024];
        int receivedPos, receivedEnd;

        public SocketSession(TcpClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Applies to reads.
        /// </summary>
        public int TimeoutMilliseconds { get; set; } = 2000;
        public bool TerminationCharacterEnabled { get; set; }
        public byte TerminationCharacter { get; set; } = 0x0A;
        public IMessageBasedRawIO RawIO => this;

        public void Dispose()
        {
            client.Close();
        }

        public void Write(string buffer)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(buffer);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        public string ReadString(long count)
        {
            return ReadString(count, out _);
        }

        public string ReadString(long count, out ReadStatus readStatus)
        {
            return Encoding.ASCII.GetString(ReadBytes(count, out readStatus));
        }

        public void Read(byte[] buffer, long index, long count, out long actualCount, out ReadStatus readStatus)
        {
            byte[] data = ReadBytes(count, out readStatus);
            Array.Copy(data, 0, buffer, index, data.Length);
            actualCount = data.Length;
        }

        public byte[] Read(long count)
        {
            return ReadBytes(count, out _);
        }

        /// <summary>
        /// Ends after count bytes, after the termination character when it is enabled, or when the
        /// peer closes the connection.
        /// </summary>
        byte[] ReadBytes(long count, out ReadStatus readStatus)
        {
            var data = new MemoryStream();
            client.ReceiveTimeout = TimeoutMilliseconds;
            while (data.Length < count)
            {
                if (receivedPos == receivedEnd)
                {
                    receivedPos = 0;
                    receivedEnd = Receive();
                    if (receivedEnd == 0)
                    {
                        readStatus = ReadStatus.EndReceived;
                        return data.ToArray();
                    }
                }
                byte b = received[receivedPos++];
                data.WriteByte(b);
                if (TerminationCharacterEnabled && b == TerminationCharacter)
                {
                    readStatus = ReadStatus.TerminationCharacterEncountered;
                    return data.ToArray();
                }
            }
            readStatus = ReadStatus.MaximumCountReached;
            return data.ToArray();
        }

        int Receive()
        {
            try
            {
                return client.GetStream().Read(received, 0, received.Length);
            }
            catch (IOException ex) when (ex.InnerException is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
            {
                throw new IOTimeoutException("No reply within " + TimeoutMilliseconds + " ms.");
            }
        }
    }
}
