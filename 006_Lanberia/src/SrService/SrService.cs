/*
 * Starts, stops and queries an ETW trace session by exchanging messages over an SrPipe. Each call
 * builds an SrMessage for the "traces" module. SendMessage then opens a fresh pipe, sends the
 * message length as four big-endian bytes followed by the message bytes, and wraps any reply in an
 * SrResponse. Starting a session first serializes the chosen providers, log file path and log type
 * into XML. Failures while building or sending come out as SrServiceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lanberia;
using Lanberia.TraceManager;

namespace Lanberia.SrService
{
    class SrService
    {
        private enum TracesLogType
        {
            Unknown = -1,
            Standard = 0,
            Circular = 1,
            StartAtBoot = 2,
            ContinueAtBoot = 3
        }

        private const string _pipeNameWrite = "sr_servicer";
        private const string _pipeNameRead = "sr_servicew";
        private const string _moduleName = "traces";
        private const string _functionStartSession = "start_etw_trace";
        private const string _functionStopSession = "stop_etw_trace";
        private const string _functionIsSessionStarted = "is_etw_trace_started";
        private const string _tmpTraceFileName = "trace.etl";

        public SrResponse StartEtwTrace(SessionProperties properties)
        {
            string szXmlConfig = GenerateXmlConfigString(properties, SrModule.ModuleParameters);
            var xmlConfigSize = (UInt32)szXmlConfig.Length;
            // The XML is sent as ASCII bytes; its length in characters also serves as the byte
            // count, which holds because ASCII encoding yields one byte per char.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(szXmlConfig.ToCharArray(), 0, (int)xmlConfigSize);

            return SendMessage(new SrMessage(_moduleName, _functionStartSession, data, xmlConfigSize, false));
        }

        public SrResponse StopEtwTrace()
        {
            return SendMessage(new SrMessage(_moduleName, _functionStopSession, null, 0, false));
        }

        public SrResponse IsSessionStarted()
        {
            return SendMessage(new SrMessage(_moduleName, _functionIsSessionStarted, null, 0, false));
        }

        private SrResponse SendMessage(SrMessage message)
        {
            // After the swap, GetBytes yields the length most significant byte first on any host,
            // e.g. a size of 300 goes out as 00 00 01 2C.
            byte[] dataToSend = BitConverter.GetBytes(Utils.SwapBytes(message.Size));

            byte[] buffer = message.GetBytes();

            const int iSyncDataSize = 4;

            try
            {
                using (var pipe = new SrPipe(_pipeNameWrite, _pipeNameRead))
                {
                    pipe.Connect();
                    pipe.Send(dataToSend, iSyncDataSize);
                    pipe.Send(buffer, message.Size);
                    var response = pipe.Recv();

                    // No reply yields null rather than an exception, so callers have to check for
                    // it.
                    if (response == null)
                    {
                        return null;
                    }

                    return new SrResponse(response);
                }
            }
            catch (Exception exception)
            {
                // Any failure, including connect and send errors, is rethrown with the method tag
                // and the original as inner exception.
                throw new SrServiceException("SrService!SendMessage()", exception);
            }
        }

        private string GenerateXmlConfigString(SessionProperties properties, PairNameGuid[] moduleParameters)
        {
            TracesLogType logType;

            // Values not listed fall to default and are treated like Now.
            switch (properties.SessionStart)
            {
                default:
                case SessionProperties.SessionStartEnum.Now:
                    logType = TracesLogType.Standard;
                    break;
                case SessionProperties.SessionStartEnum.Boot:
                    logType = TracesLogType.StartAtBoot;
                    break;
                case SessionProperties.SessionStartEnum.BootAndNow:
                    logType = TracesLogType.ContinueAtBoot;
                    break;
            }
            try
            {
                var config = new SrConfig
                {
                    maxFileSize = 0,
                    logFilename = Path.Combine(TraceResultController.ResultSesDirPath, _tmpTraceFileName),
                    logType = (int)logType,
                    modules = new List<SrConfig.Module>()
                };

                // Each chosen category sets one bit: system 1, network 2, encryption 4, device 8;
                // e.g. network plus device gives 10, binary 1010.
                uint userAskedFlagMask = 0;
                if (properties.SesProp.TraceDevice)
                    userAskedFlagMask |= 8;
                if (properties.SesProp.TraceEncryption)
                    userAskedFlagMask |= 4;
                if (properties.SesProp.TraceNetwork)
                    userAskedFlagMask |= 2;
                if (properties.SesProp.TraceSystem)
                    userAskedFlagMask |= 1;

                // A module is included when any of its flag bits overlaps the mask, so one with
                // Flags 3 is sent if system or network is chosen; this list replaces the empty one
                // set above, and every module is requested at level 5.
                config.modules = moduleParameters.Where(m => ((m.Flags & userAskedFlagMask) != 0)).
                    Select(m => new SrConfig.Module {Name = m.Name, Guid = m.Guid, Level = 5}).
                    ToList();

                var serializer = new XmlSerializer(typeof (SrConfig));
                using (TextWriter textWriter = new StringWriter())
                {
                    serializer.Serialize(textWriter, config);
                    return textWriter.ToString();
                }
            }
            catch (Exception exception)
            {
                throw new SrServiceException("SrService!GenerateXmlConfigString()", exception);
            }
        }
    }
}
