/*
 * Wraps one IVI VISA message-based session for an instrument. Open records a status, and VisaSend
 * and VisaRecv refuse to work unless that status is Success. Commands get a newline appended,
 * replies are read until the terminating character, and VisaQuery chains a send and a receive.
 * Failures come back as false with text in the ref error, and each step is logged to the main
 * window through the overridable Log.
 */
using DravoRio.UI;
using Ivi.Visa;
using System;

namespace DravoRio.Instruments
{
    abstract class VisaInst
    {
        public IMessageBasedSession visaSession;
        ResourceOpenStatus visaSessionStatus;
        MainWindow mainWindow;

        public VisaInst(MainWindow mainWnd)
        {
            mainWindow = mainWnd;
            visaSession = null;
        }

        protected bool Open(string resourceName, ref string error)
        {
            try
            {
                // Opens with a 10-second open timeout. The as cast yields null for a resource that
                // is not message-based, which makes the next line throw into the catch.
                visaSession = GlobalResourceManager.Open(resourceName, AccessModes.None, 10000, out visaSessionStatus) as IMessageBasedSession;
                visaSession.TimeoutMilliseconds = 10000;
                visaSession.TerminationCharacterEnabled = true;
                // Line feed as the termination character makes each read end at the end of one
                // reply.
                visaSession.TerminationCharacter = 0x0A;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Log(LogType.Debug, "[ERR] " + ex.ToString());
                return false;
            }

            if (visaSessionStatus == ResourceOpenStatus.Success)
            {
                error = "Visa resource opened successfully.";
                Log(LogType.Debug, error);
                return true;
            }
            else
            {
                if (visaSessionStatus == ResourceOpenStatus.DeviceNotResponding)
                    error = "Ivi.Visa.ResourceOpenStatus.DeviceNotResponding returned.";
                else if (visaSessionStatus == ResourceOpenStatus.ConfigurationNotLoaded)
                    error = "Ivi.Visa.ResourceOpenStatus.ConfigurationNotLoaded returned.";
                else
                    error = "Ivi.Visa.ResourceOpenStatus.Unknown returned.";

                Log(LogType.Error, error);
                return false;
            }
        }

        protected void Close()
        {
            if (visaSession != null)
                visaSession.Dispose();

            Log(LogType.Debug, "Close Instrument");
        }


        public bool VisaSend(string cmd, ref string error)
        {
            if (visaSessionStatus != ResourceOpenStatus.Success)
            {
                error = "VISA 세션이 유효하지 않습니다.";
                Log(LogType.Error, error);
                return false;
            }
            try
            {
                // The newline is appended so the instrument receives a complete command; the log
                // line trims it off again.
                cmd += "\n";
                visaSession.RawIO.Write(cmd);

                Log(LogType.Cmd, "[SEND] " + cmd.TrimEnd());
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Log(LogType.Debug, "[ERR] " + error);
                return false;
            }
        }
        public bool VisaRecv(ref string recv, ref string error)
        {
            if (visaSessionStatus != ResourceOpenStatus.Success)
            {
                error = "VISA 세션이 유효하지 않습니다.";

                Log(LogType.Debug, "[ERR] " + error);
                recv = string.Empty;
                return false;
            }
            try
            {
                const int bufSize = 1024 * 10;
                ReadStatus status;
                recv = visaSession.RawIO.ReadString(bufSize, out status);
                // A reply longer than the 10240-character buffer arrives in chunks; reading
                // continues while the buffer fills completely, and the pieces are joined.
                while (status == ReadStatus.MaximumCountReached)
                    recv += visaSession.RawIO.ReadString(bufSize, out status);

                Log(LogType.Result, "[RECV] " + recv.TrimEnd());
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Log(LogType.Error, "[ERR] " + error);
            }

            // Reached only after an exception, whose message is already in error.
            return false;
        }
        public bool VisaQuery(string cmd, ref string recv, ref string error)
        {
            bool result = true;
            // The receive is skipped when the send fails, so a failed query leaves recv unchanged.
            result &= VisaSend(cmd, ref error);
            if (!result)
                return result;
            result &= VisaRecv(ref recv, ref error);
            return result;
        }
        /// <summary>
        /// Virtual, so a subclass such as SMBV100A can replace the empty source tag with its model
        /// name.
        /// </summary>
        public virtual void Log(LogType logType, string msg)
        {
            mainWindow.DisplayLog(logType, "", msg);
        }
    }
}
