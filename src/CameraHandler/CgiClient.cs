/*
 * Queries a device over HTTP for inquiry data. CreateUri turns each CgiCommands value into a URL
 * by joining a script path from GetCgiPath and an inqjs query value from GetCgiParam to the
 * address and port fixed at construction. ExecuteJsCommand sends that URL with the stored
 * credentials and reads the whole reply as text. Any failure becomes a false flag rather than an
 * exception. The instance holds only read-only settings, so calls share no mutable state.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using VirtualWebcamDriverForRemote.Properties;
using System.Web;
using VirtualWebcamDriverForRemote.Model;

namespace VirtualWebcamDriverForRemote.CameraHandler
{
    class CgiClient
    {
        readonly string _IPAddress = string.Empty;

        /// <summary>
        /// The initializer runs before the constructor body, which replaces this resource default
        /// with the caller's port. int.Parse throws on a non-numeric string, so a bad port fails
        /// construction, not a later request.
        /// </summary>
        readonly int _HttpPort = int.Parse(Resources.DEFAULT_HTTPPORT_VALUE);
        readonly string _UserName = string.Empty;
        readonly string _Password = string.Empty;
        /// <summary>
        /// Each value selects both the inqjs value and the script path. A new member needs a case
        /// in both switches, or it maps to empty strings.
        /// </summary>
        public enum CgiCommands
        {
            System = 0,
            Camera,
            Network,
            Stream,
            Streaming,
            StreamConfig,
            Status,
            AllStatus,
            BaseBand,
            SysInfo,
            CodecConfig,
            RtspConfig
        }

        public CgiClient(string address, string httpPort, string user, string password)
        {
            _IPAddress = address;
            _HttpPort = int.Parse(httpPort);
            _UserName = user;
            _Password = password;
        }

        /// <summary>
        /// Returns (true, body) when the reply is read in full. Any exception instead gives (false,
        /// message), including timeouts and HTTP error statuses that HttpWebRequest raises as
        /// WebException. The message stays empty when the failure comes before the body is read.
        /// </summary>
        public async Task<Tuple<bool, string>> ExecuteJsCommand(CgiCommands command)
        {
            var ret = false;
            var resultMessage = string.Empty;

            try
            {
                var uri = CreateUri(command);
                var httpReq = (HttpWebRequest)WebRequest.Create(uri.Uri);

                // Both values are in milliseconds, so each limit is five seconds.
                httpReq.Timeout = 5000;
                httpReq.ReadWriteTimeout = 5000;

                httpReq.Credentials = new NetworkCredential(_UserName, _Password);
                UriBuilder uriBuilder = new UriBuilder(_IPAddress) { Port = _HttpPort };
                httpReq.Referer = uriBuilder.Uri.ToString();

                using (var response = await httpReq.GetResponseAsync())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var stRead = new System.IO.StreamReader(stream))
                        {
                            resultMessage = await stRead.ReadToEndAsync();
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Info(string.Format("{0}, {1}", command, e.StackTrace));
                (e as WebException)?.Response?.Dispose();
                ret = false;
            }

            return new Tuple<bool, string>(ret, resultMessage);
        }


        /// <summary>
        /// Maps a command to the inqjs query value. A cast value outside the enum falls to default
        /// and yields an empty string, and a request is still sent.
        /// </summary>
        private string GetCgiParam(CgiCommands command)
        {
            var retValue = string.Empty;

            switch (command)
            {
                case CgiCommands.System:
                    retValue = "system";
                    break;

                case CgiCommands.Camera:
                    retValue = "camera";
                    break;

                case CgiCommands.Network:
                    retValue = "network";
                    break;

                case CgiCommands.Stream:
                    retValue = "stream";
                    break;
                case CgiCommands.Streaming:
                    retValue = "streaming";
                    break;
                case CgiCommands.StreamConfig:
                    retValue = "stream-config";
                    break;
                case CgiCommands.Status:
                    retValue = "status";
                    break;
                case CgiCommands.AllStatus:
                    retValue = "allstatus";
                    break;
                case CgiCommands.BaseBand:
                    retValue = "baseband";
                    break;
                case CgiCommands.SysInfo:
                    retValue = "sysinfo";
                    break;
                case CgiCommands.CodecConfig:
                    retValue = "codecconfig";
                    break;
                case CgiCommands.RtspConfig:
                    retValue = "rtspconfig";
                    break;

                default:
                    retValue = string.Empty;
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Streaming, StreamConfig, Status, AllStatus and BaseBand use analytics/inquiry.cgi, and
        /// the other defined values use command/inquiry.cgi. Undefined values get an empty path.
        /// </summary>
        private string GetCgiPath(CgiCommands command)
        {
            var retValue = string.Empty;

            switch (command)
            {
                case CgiCommands.System:
                    retValue = "command/inquiry.cgi";
                    break;

                case CgiCommands.Camera:
                    retValue = "command/inquiry.cgi";
                    break;

                case CgiCommands.Network:
                    retValue = "command/inquiry.cgi";
                    break;

                case CgiCommands.Stream:
                    retValue = "command/inquiry.cgi";
                    break;
                case CgiCommands.Streaming:
                    retValue = "analytics/inquiry.cgi";
                    break;
                case CgiCommands.StreamConfig:
                    retValue = "analytics/inquiry.cgi";
                    break;
                case CgiCommands.Status:
                    retValue = "analytics/inquiry.cgi";
                    break;
                case CgiCommands.AllStatus:
                    retValue = "analytics/inquiry.cgi";
                    break;
                case CgiCommands.BaseBand:
                    retValue = "analytics/inquiry.cgi";
                    break;
                case CgiCommands.SysInfo:
                    retValue = "command/inquiry.cgi";
                    break;
                case CgiCommands.CodecConfig:
                    retValue = "command/inquiry.cgi";
                    break;
                case CgiCommands.RtspConfig:
                    retValue = "command/inquiry.cgi";
                    break;

                default:
                    retValue = string.Empty;
                    break;
            }

            return retValue;
        }

        private UriBuilder CreateUri(CgiCommands command)
        {
            var queryDictionary = HttpUtility.ParseQueryString(string.Empty);
            queryDictionary.Add("inqjs", GetCgiParam(command));
            UriBuilder uriBuilder = new UriBuilder(_IPAddress);
            uriBuilder.Port = _HttpPort;
            uriBuilder.Query = queryDictionary.ToString();
            uriBuilder.Path = GetCgiPath(command);

            return uriBuilder;
        }
    }
}
