/*
 * Talks to a network camera through a CGI client, keeps every key=value pair from successful
 * replies in one shared dictionary, and turns those values into the fields and status text of a
 * DeviceInfo. The model name is read first. The code then branches on the model family to
 * per-family routines that send further commands and check codec, power, RTSP and frame settings.
 * SetRtspPort and CheckDeviceStatus branch on the ModelName that ExecuteSystemCommand stores, so
 * that call comes first; SetDeviceStatus fetches the model itself and also reads a per-device
 * state file. The dictionary is never cleared, so a key read by a later routine may come from any
 * earlier reply on this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using VirtualWebcamDriverForRemote.Model;
using VirtualWebcamDriverForRemote.Properties;

namespace VirtualWebcamDriverForRemote.CameraHandler
{
    class CameraHandler : IDisposable
    {
        /// <summary>
        /// Every command goes through this client; after Dispose it is null, so any later command
        /// throws a NullReferenceException inside ExecuteCommand.
        /// </summary>
        CgiClient _CgiClient;

        /// <summary>
        /// Families returned by GetModelFamily; each has its own command sequence below, and
        /// Unknown leads to the unknown-camera status.
        /// </summary>
        public enum Models
        {
            Unknown,
            PovBox,
            Kiyomasa,
            Raoh,
            Marco,
            Jigen_Lupin
        }

        /// <summary>
        /// Values parsed from every successful reply, keyed by field name and never removed; a
        /// later reply with the same key overwrites the earlier value.
        /// </summary>
        readonly Dictionary<string, string> _ResultMessage = new Dictionary<string, string>();

        /// <summary>
        /// Only builds the CGI client; no request is sent until a command method runs.
        /// </summary>
        public CameraHandler(string address, string httpPort, string user, string password)
        {
            _CgiClient = new CgiClient(address, httpPort, user, password);
        }

        /// <summary>
        /// Only drops the client reference; the parsed dictionary keeps its contents.
        /// </summary>
        public void Dispose()
        {
            _CgiClient = null;
        }

        /// <summary>
        /// Sends the system command to learn the model name, then adjusts CodecNo for the family;
        /// returns the same DeviceInfo it received. If the command fails, only Status changes and
        /// ModelName keeps its old value.
        /// </summary>
        public async Task<DeviceInfo> ExecuteSystemCommand(DeviceInfo deviceInfo)
        {
            if (!await ExecuteCommand(CgiClient.CgiCommands.System))
            {
                deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTION_FAILED;
                return deviceInfo;
            }

            if (_ResultMessage.ContainsKey("ModelName"))
                deviceInfo.ModelName = _ResultMessage["ModelName"];
            else
            {
                // Sets Confirmed to 2 together with the unknown-camera status, the same pair the
                // default case below sets.
                deviceInfo.Confirmed = 2;
                deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_CAMERA;
                return deviceInfo;
            }

            // CodecNo remapping: for Models.PovBox a CodecNo of 1 becomes 2; for Kiyomasa, Marco
            // and Jigen_Lupin a CodecNo of 3 becomes 1; any other value, and every Raoh value, is
            // left as it is.
            switch (GetModelFamily(deviceInfo.ModelName))
            {
                case Models.PovBox:
                    if (deviceInfo.CodecNo == 1)
                        deviceInfo.CodecNo = 2;
                    break;

                case Models.Kiyomasa:
                case Models.Marco:
                case Models.Jigen_Lupin:
                    if (deviceInfo.CodecNo == 3)
                        deviceInfo.CodecNo = 1;
                    break;

                case Models.Raoh:
                    break;    

                // Reached for Models.Unknown; ModelName still keeps the name the camera reported.
                default:
                    deviceInfo.Confirmed = 2;
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_CAMERA;
                    break;
            }
            return deviceInfo;
        }

        /// <summary>
        /// Reads the RTSP port of the stream chosen by CodecNo into deviceInfo.RTSPPort. Returns
        /// (true, empty) on success or (false, resource message) on failure; an Unknown family
        /// sends nothing and returns (false, empty).
        /// </summary>
        public async Task<Tuple<bool, string>> SetRtspPort(DeviceInfo deviceInfo)
        {
            var result = false;
            var errorMessage = string.Empty;
            switch (GetModelFamily(deviceInfo.ModelName))
            {
                case Models.PovBox:
                    // The Network result is not checked; the key test decides, so a port key left
                    // by an earlier reply also counts. Example: CodecNo 2 looks up RTSPPort2.
                    await ExecuteCommand(CgiClient.CgiCommands.Network);
                    if (!_ResultMessage.ContainsKey($"RTSPPort{deviceInfo.CodecNo}"))
                    {
                        errorMessage = Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING;
                        return new Tuple<bool, string>(result, errorMessage);
                    }
                    deviceInfo.RTSPPort = _ResultMessage[$"RTSPPort{deviceInfo.CodecNo}"];
                    result = true;
                    break;

                case Models.Kiyomasa:
                    // When stream config fails, the AllStatus probe separates a camera that still
                    // answers (manual-port message) from one that does not answer at all.
                    if (!await ExecuteCommand(CgiClient.CgiCommands.StreamConfig))
                    {
                        if (await ExecuteCommand(CgiClient.CgiCommands.AllStatus))
                            errorMessage = Resources.ERROR_SET_FAILED_RTSPPORT_MANUAL_STRING;
                        else
                            errorMessage = Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING;
                        return new Tuple<bool, string>(result, errorMessage);
                    }
                    // Indexing assumes the stored replies hold RTSPPort; if the key is absent the
                    // indexer throws KeyNotFoundException, which this method does not catch.
                    deviceInfo.RTSPPort = _ResultMessage["RTSPPort"];
                    result = true;
                    break;

                case Models.Raoh:
                case Models.Marco:
                    if (!await ExecuteCommand(CgiClient.CgiCommands.Camera))
                    {
                        errorMessage = Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING;
                        return new Tuple<bool, string>(result, errorMessage);
                    }
                    deviceInfo.RTSPPort = _ResultMessage["RTSPPort"];
                    result = true;
                    break;

                case Models.Jigen_Lupin:
                    if (!await ExecuteCommand(CgiClient.CgiCommands.RtspConfig))
                    {
                        errorMessage = Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING;
                        return new Tuple<bool, string>(result, errorMessage);
                    }
                    deviceInfo.RTSPPort = _ResultMessage["RTSPPort"];
                    result = true;
                    break;
            }
            return new Tuple<bool, string>(result, errorMessage);
        }

        /// <summary>
        /// Fills in status details for a device whose ModelName is already set, branching on its
        /// family. Returns true only when the family routine reports the camera usable, except that
        /// the Kiyomasa routine also returns true for its not-running state. Any exception,
        /// including a missing dictionary key, ends in the catch below.
        /// </summary>
        public async Task<bool> CheckDeviceStatus(DeviceInfo deviceInfo)
        {
            var result = false;
            try
            {
                // Without a model name there is nothing to branch on, so this is reported as a
                // connection failure.
                if (string.IsNullOrEmpty(deviceInfo.ModelName))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTION_FAILED;
                    return result;
                }

                // Each routine returns the same DeviceInfo it receives, so the deconstruction
                // keeps the same object, now updated.
                switch (GetModelFamily(deviceInfo.ModelName))
                {
                    case Models.PovBox:
                        (result, deviceInfo) = await PovBoxSetTask(deviceInfo);
                        break;

                    case Models.Kiyomasa:
                        (result, deviceInfo) = await KiyomasaSetTask(deviceInfo);
                        break;
                        
                    case Models.Raoh:
                        (result, deviceInfo) = await RaohSetTask(deviceInfo);
                        break;
                        
                    case Models.Marco:
                        (result, deviceInfo) = await MarcoSetTask(deviceInfo);
                        break;

                    case Models.Jigen_Lupin:
                        (result, deviceInfo) = await Jigen_LupinSetTask(deviceInfo);
                        break;

                    default:
                        deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_CAMERA;
                        return result;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the status becomes unknown error and the method
                // returns false.
                Logger.Error(ex.Message);
                deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Models.PovBox set routine. The Network command is sent only when no CameraName is stored
        /// yet. The Camera reply supplies size, frame rate, audio, codec and power. ImageCodec and
        /// Power are indexed directly, so a missing key throws into CheckDeviceStatus's catch. The
        /// codec is tested before power, so a non-h264 stream is reported even on a camera in
        /// standby.
        /// </summary>
        private async Task<Tuple<bool, DeviceInfo> > PovBoxSetTask(
            DeviceInfo deviceInfo)
        {
            if(!_ResultMessage.ContainsKey("CameraName"))
                await ExecuteCommand(CgiClient.CgiCommands.Network);
            if (_ResultMessage.ContainsKey("CameraName"))
                deviceInfo.CameraName = _ResultMessage["CameraName"];

            // The Camera reply must be merged before the size and frame-rate string is built from
            // it.
            await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
            {
                deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                return new Tuple<bool, DeviceInfo>(false, deviceInfo);
            }

            if (!_ResultMessage["Power"].Equals("on"))
            {
                deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                return new Tuple<bool, DeviceInfo>(false, deviceInfo);
            }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return new Tuple<bool, DeviceInfo>(true, deviceInfo);
        }

        /// <summary>
        /// Models.Kiyomasa set routine. CameraName is copied only if an earlier reply stored it,
        /// because no command here fetches it. Streaming supplies size and rate in its own format,
        /// and BaseBand supplies audio. StreamConfig is sent only when its keys are missing. A
        /// BehaviorState of 5, 6, 7, 8 or 12 gives connected; any other value gives not-running but
        /// still returns true.
        /// </summary>
        private async Task<Tuple<bool, DeviceInfo>> KiyomasaSetTask(
            DeviceInfo deviceInfo)
        {
            if (_ResultMessage.ContainsKey("CameraName"))
                deviceInfo.CameraName = _ResultMessage["CameraName"];

            await ExecuteCommand(CgiClient.CgiCommands.Streaming);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateStringForKIYOMASA(Convert.ToString(deviceInfo.CodecNo));

            await ExecuteCommand(CgiClient.CgiCommands.BaseBand);
            if (_ResultMessage.ContainsKey("AudioControl"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioControl"]);

            if (!_ResultMessage.ContainsKey("StreamMode") 
                || !_ResultMessage.ContainsKey("RTSPServer"))
                await ExecuteCommand(CgiClient.CgiCommands.StreamConfig);
            // If the keys are still absent after the fetch, the RTSP check is skipped instead of
            // failing.
            if (_ResultMessage.ContainsKey("StreamMode") 
                && _ResultMessage.ContainsKey("RTSPServer"))
                if (!_ResultMessage["StreamMode"].Equals("rtsp") 
                    || !_ResultMessage["RTSPServer"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (await ExecuteCommand(CgiClient.CgiCommands.Status))
            {
                // Indexing assumes a successful Status reply contained BehaviorState; if it did
                // not, the exception goes to CheckDeviceStatus's catch.
                switch (_ResultMessage["BehaviorState"])
                {
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "12":
                        deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
                        break;
                    default:
                        deviceInfo.Status = Resources.CAMERA_STATUS_NOT_RUNNING;
                        // Returns true even here, unlike the other routines' negative states, so
                        // the caller's bool does not show this case.
                        return new Tuple<bool, DeviceInfo>(true, deviceInfo);
                }
            }
            // Also reached when the Status command fails, so a camera whose status cannot be read
            // still counts as connected.
            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return new Tuple<bool, DeviceInfo>(true, deviceInfo);
        }

        /// <summary>
        /// Models.Raoh set routine. Network is always sent for the camera name. Camera is sent only
        /// when the size or rate key for this CodecNo is missing. The RTSP checks run only when
        /// some reply has stored RTSPServer. The codec and power checks are each skipped when their
        /// key is absent, so missing data yields connected rather than an exception.
        /// </summary>
        private async Task<Tuple<bool, DeviceInfo>> RaohSetTask(
            DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Network);
            if (_ResultMessage.ContainsKey("CameraName"))
                deviceInfo.CameraName = _ResultMessage["CameraName"];

            if (!_ResultMessage.ContainsKey($"ImageSize{deviceInfo.CodecNo}") ||
                !_ResultMessage.ContainsKey($"FrameRate{deviceInfo.CodecNo}"))
                await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (_ResultMessage.ContainsKey("RTSPServer"))
            {
                // If the Stream command fails, the StreamMode test is skipped, but RTSPServer is
                // still checked below.
                if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                    if (_ResultMessage.ContainsKey("StreamMode") &&
                        !_ResultMessage["StreamMode"].Equals("rtsp"))
                    {
                        deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                        return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                    }
                if (!_ResultMessage["RTSPServer"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }
            }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return new Tuple<bool, DeviceInfo>(true, deviceInfo);
        }

        /// <summary>
        /// Models.Marco set routine: the same order as the Raoh routine, plus CodecConfig before
        /// audio. StreamMode is tested without needing RTSPServer.
        /// </summary>
        private async Task<Tuple<bool, DeviceInfo>> MarcoSetTask(
            DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Network);
            if (_ResultMessage.ContainsKey("CameraName"))
                deviceInfo.CameraName = _ResultMessage["CameraName"];

            if (!_ResultMessage.ContainsKey($"ImageSize{deviceInfo.CodecNo}") ||
                !_ResultMessage.ContainsKey($"FrameRate{deviceInfo.CodecNo}"))
                await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            // CodecConfig is merged before AudioIn is read, so an AudioIn in its reply replaces
            // one from the Camera reply.
            await ExecuteCommand(CgiClient.CgiCommands.CodecConfig);
            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                if (_ResultMessage.ContainsKey("StreamMode") &&
                    !_ResultMessage["StreamMode"].Equals("rtsp"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return new Tuple<bool, DeviceInfo>(true, deviceInfo);
        }

        /// <summary>
        /// Models.Jigen_Lupin set routine: SysInfo gives the name under NetworkCameraName.
        /// CodecConfig runs before the size and rate key test, so Camera is sent only when neither
        /// CodecConfig nor an earlier reply stored both keys.
        /// </summary>
        private async Task<Tuple<bool, DeviceInfo>> Jigen_LupinSetTask(
            DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.SysInfo);
            if (_ResultMessage.ContainsKey("NetworkCameraName"))
                deviceInfo.CameraName = _ResultMessage["NetworkCameraName"];

            await ExecuteCommand(CgiClient.CgiCommands.CodecConfig);
            if (!_ResultMessage.ContainsKey($"ImageSize{deviceInfo.CodecNo}") ||
                !_ResultMessage.ContainsKey($"FrameRate{deviceInfo.CodecNo}"))
                await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                if (_ResultMessage.ContainsKey("StreamMode") &&
                    !_ResultMessage["StreamMode"].Equals("rtsp"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return new Tuple<bool, DeviceInfo>(false, deviceInfo);
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return new Tuple<bool, DeviceInfo>(true, deviceInfo);
        }

        /// <summary>
        /// Polling update for one device. The state file is read first; for an even non-negative
        /// value the device is marked on stream without contacting it. Otherwise the model is
        /// fetched and the matching poll routine runs. A null input is ignored.
        /// </summary>
        public async Task SetDeviceStatus(DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
                return;

            // -1 when the file is absent or unreadable; see CheckUsingDevice.
            var usedFileValue = await CheckUsingDevice(deviceInfo.Number);
            try
            {
                // Example: a value of 4 is even, so the device is on stream and the method
                // returns; the finally test is false for even values. A value of -1 skips both
                // tests.
                if (usedFileValue >= 0 && (usedFileValue & 1)  == 0)
                {
                    // The device is on stream
                    deviceInfo.Status = Resources.CAMERA_STATUS_ON_STREAM;

                    return;
                }

                // A failed command or a reply without ModelName means the connection failed.
                if (!await ExecuteCommand(CgiClient.CgiCommands.System)
                    || !_ResultMessage.ContainsKey("ModelName"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTION_FAILED;
                    return;
                }

                deviceInfo.ModelName = _ResultMessage["ModelName"];

                // Unlike CheckDeviceStatus, the family comes from the fresh reply rather than from
                // a stored ModelName.
                switch (GetModelFamily(_ResultMessage["ModelName"]))
                {
                    case Models.PovBox:
                        deviceInfo = await PovBoxPollTask(deviceInfo);
                        break;

                    case Models.Kiyomasa:
                        deviceInfo = await KiyomasaPollTask(deviceInfo);
                        break;
                        
                    case Models.Raoh:
                        deviceInfo = await RaohPollTask(deviceInfo);
                        break;

                    case Models.Marco:
                        deviceInfo = await MarcoPollTask(deviceInfo);
                        break;

                    case Models.Jigen_Lupin:
                        deviceInfo = await Jigen_LupinPollTask(deviceInfo);
                        break;

                    default:
                        deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_CAMERA;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                deviceInfo.Status = Resources.CAMERA_STATUS_UNKNOWN_ERROR;
            }
            finally
            {
                // Runs after every path, including the early returns and the catch. An odd value
                // such as 3 therefore replaces whatever status the poll produced with connection
                // refused, even though the camera was still queried.
                if (usedFileValue >= 0 && (usedFileValue & 1) != 0)
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTION_REFUSED;
                }
            }
        }

        /// <summary>
        /// Models.PovBox poll: only the Camera command is sent. ImageCodec and Power are indexed
        /// directly, so a missing key throws into SetDeviceStatus's catch. Example: CodecNo 2 reads
        /// ImageCodec2. If AudioIn is absent, Audio keeps its earlier value.
        /// </summary>
        private async Task<DeviceInfo> PovBoxPollTask(DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
            {
                deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                return deviceInfo;
            }
            if (!_ResultMessage["Power"].Equals("on"))
            {
                deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                return deviceInfo;
            }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return deviceInfo;
        }

        /// <summary>
        /// Models.Kiyomasa poll: size and rate are replaced only when the Streaming data gives a
        /// non-empty string, otherwise the earlier value stays. Unlike the set routine,
        /// StreamConfig is always sent; on success both StreamMode and RTSPServer are indexed
        /// directly. A listed BehaviorState falls through to connected, and any other value gives
        /// not-running.
        /// </summary>
        private async Task<DeviceInfo> KiyomasaPollTask(DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Streaming);

            // The string is built twice; the first call only tests whether it is empty.
            if (CreateSizeFrameRateStringForKIYOMASA(Convert.ToString(deviceInfo.CodecNo))
                != "")
            {
                deviceInfo.SizeFrameRate =
                    CreateSizeFrameRateStringForKIYOMASA(Convert.ToString(deviceInfo.CodecNo));
            }

            await ExecuteCommand(CgiClient.CgiCommands.BaseBand);
            if (_ResultMessage.ContainsKey("AudioControl"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioControl"]);
            if (await ExecuteCommand(CgiClient.CgiCommands.StreamConfig))
                if (!_ResultMessage["StreamMode"].Equals("rtsp")
                    || !_ResultMessage["RTSPServer"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return deviceInfo;
                }

            if (await ExecuteCommand(CgiClient.CgiCommands.Status))
            {
                switch (_ResultMessage["BehaviorState"])
                {
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "12":
                        break;
                    default:
                        deviceInfo.Status = Resources.CAMERA_STATUS_NOT_RUNNING;
                        return deviceInfo;
                }
            }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return deviceInfo;
        }

        /// <summary>
        /// Models.Raoh poll: no Network command, so the camera name is not refreshed; Camera is
        /// always sent. The RTSP checks run only if RTSPServer is stored from this or an earlier
        /// reply.
        /// </summary>
        private async Task<DeviceInfo> RaohPollTask(DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (_ResultMessage.ContainsKey("RTSPServer"))
            {
                if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                    if (_ResultMessage.ContainsKey("StreamMode") &&
                        !_ResultMessage["StreamMode"].Equals("rtsp"))
                    {
                        deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                        return deviceInfo;
                    }
                if (!_ResultMessage["RTSPServer"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return deviceInfo;
                }
            }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return deviceInfo;
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return deviceInfo;
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return deviceInfo;
        }

        /// <summary>
        /// Models.Marco poll: the set routine's order without Network, and with Camera always sent.
        /// </summary>
        private async Task<DeviceInfo> MarcoPollTask(DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.Camera);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            await ExecuteCommand(CgiClient.CgiCommands.CodecConfig);
            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                if (_ResultMessage.ContainsKey("StreamMode") &&
                    !_ResultMessage["StreamMode"].Equals("rtsp"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return deviceInfo;
                }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return deviceInfo;
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return deviceInfo;
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return deviceInfo;
        }

        /// <summary>
        /// Models.Jigen_Lupin poll: the SysInfo reply is merged, but no field is read from it here.
        /// Size and rate come from CodecConfig or earlier replies, because Camera is not sent.
        /// </summary>
        private async Task<DeviceInfo> Jigen_LupinPollTask(DeviceInfo deviceInfo)
        {
            await ExecuteCommand(CgiClient.CgiCommands.SysInfo);

            await ExecuteCommand(CgiClient.CgiCommands.CodecConfig);
            deviceInfo.SizeFrameRate =
                CreateSizeFrameRateString(Convert.ToString(deviceInfo.CodecNo));

            if (_ResultMessage.ContainsKey("AudioIn"))
                deviceInfo.Audio = CapitalizingFirstLetter(_ResultMessage["AudioIn"]);

            if (await ExecuteCommand(CgiClient.CgiCommands.Stream))
                if (_ResultMessage.ContainsKey("StreamMode") &&
                    !_ResultMessage["StreamMode"].Equals("rtsp"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED;
                    return deviceInfo;
                }

            if (_ResultMessage.ContainsKey($"ImageCodec{deviceInfo.CodecNo}"))
                if (!_ResultMessage[$"ImageCodec{deviceInfo.CodecNo}"].Equals("h264"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_UNSUPPORTED_CODEC;
                    return deviceInfo;
                }

            if (_ResultMessage.ContainsKey("Power"))
                if (!_ResultMessage["Power"].Equals("on"))
                {
                    deviceInfo.Status = Resources.CAMERA_STATUS_STANDBY;
                    return deviceInfo;
                }

            deviceInfo.Status = Resources.CAMERA_STATUS_CONNECTED;
            return deviceInfo;
        }

        /// <summary>
        /// Reads an integer from a per-device state file under the user's roaming application data
        /// folder, named with the index. Returns -1 when the file is absent or when any read or
        /// parse step throws, since every exception is swallowed. int.Parse accepts leading and
        /// trailing whitespace, so a file holding "3" and a newline yields 3.
        /// </summary>
        private async Task<int> CheckUsingDevice(int index)
        {
            int value = -1;
            try
            {
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var filePath = $"{dir}\\AppData\\Roaming\\Sony Corporation\\VirtualWebcamSock\\SVDState{index}";
                if (File.Exists(filePath))
                {
                    using (var sr = new StreamReader(filePath, Encoding.GetEncoding("Shift_JIS")))
                    {
                        value = int.Parse(await sr.ReadToEndAsync());
                        sr.Close();
                    }
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Sends one CGI command and merges the reply into the dictionary only on success. A failed
        /// command leaves earlier values in place, which later key tests may still find.
        /// </summary>
        private async Task<bool> ExecuteCommand(CgiClient.CgiCommands command)
        {
            var (result, resultMessage) =
                await _CgiClient.ExecuteJsCommand(command);

            if (result)
                SetResultJsMessage(resultMessage);

            return result;
        }

        /// <summary>
        /// Exact model names are matched first, then prefixes in a fixed order. Null maps to
        /// Unknown; an empty or unmatched string falls through every prefix test to Unknown.
        /// </summary>
        public Models GetModelFamily(string modelName)
        {
            Models deviceType;
            switch (modelName)
            {
                case null:
                    deviceType = Models.Unknown;
                    break;
                case "REA-C1000":
                    deviceType = Models.Kiyomasa;
                    break;
                case "SRG-XB25":
                case "SRG-XP1":
                    deviceType = Models.PovBox;
                    break;
                case "SRG-A40":
                case "SRG-A12":
                case "SKX-2170":
                    deviceType = Models.Jigen_Lupin;
                    break;
                default:
                    // Because the exact-name cases come first, a listed name that also begins with
                    // one of these prefixes keeps its listed family.
                    if(modelName.StartsWith("ILME"))
                        deviceType = Models.Marco;
                    else if(modelName.StartsWith("SRG"))
                        deviceType = Models.Raoh;
                    else if (modelName.StartsWith("BRC"))
                        deviceType = Models.Raoh;
                    else
                        deviceType = Models.Unknown;
                    break;
            }
            return deviceType;
        }

        /// <summary>
        /// Example: ImageSize1 "1920,1080" and FrameRate1 "30" give "1920×1080/30". Returns empty
        /// if either key is missing. An ImageSize without a comma throws IndexOutOfRangeException,
        /// and parts after the second are ignored.
        /// </summary>
        private string CreateSizeFrameRateString(string codec)
        {
            var result = string.Empty;
            if (_ResultMessage.ContainsKey($"ImageSize{codec}") &&
                _ResultMessage.ContainsKey($"FrameRate{codec}"))
            {
              
                var size = _ResultMessage[$"ImageSize{codec}"].Split(',');
                var frameRate = _ResultMessage[$"FrameRate{codec}"];
                result = $"{size[0]}×{size[1]}/{frameRate}";
            }
            return result;
        }

        /// <summary>
        /// Same format, but it also normalises the frame rate: every underscore becomes a dot and
        /// every "p" is removed, so "59_94p" becomes "59.94".
        /// </summary>
        private string CreateSizeFrameRateStringForKIYOMASA(string codec)
        {
            var result = string.Empty;
            if (_ResultMessage.ContainsKey($"ImageSize{codec}") &&
                _ResultMessage.ContainsKey($"FrameRate{codec}"))
            {
                var size = _ResultMessage[$"ImageSize{codec}"].Split(',');
                var frameRate = _ResultMessage[$"FrameRate{codec}"];

                frameRate = frameRate.Replace("_", ".");
                frameRate = frameRate.Replace("p", "");
                result = $"{size[0]}×{size[1]}/{frameRate}";
            }
            return result;
        }

        /// <summary>
        /// Splits the reply into lines and each line on '='; lines without '=' are skipped. The key
        /// loses "var " and the value loses surrounding double quotes, so var ModelName="X" stores
        /// ModelName = X. Text after a second '=' is dropped. An exception is only logged, and
        /// pairs already stored stay.
        /// </summary>
        private void SetResultJsMessage(string resultJsMessage)
        {
            try
            {
                // CRLF becomes LF first so Windows line endings do not add empty entries; a lone
                // CR still splits lines.
                var message = resultJsMessage.Replace("\r\n", "\n").Split('\n', '\r');

                foreach (var elm in message)
                {
                    var pair = elm.Split('=');
                    if (pair.Length != 1)
                        _ResultMessage[pair[0].Replace("var ", string.Empty)] = pair[1].Trim('"');
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Lower-cases the whole string and then upper-cases the first character: "ON" gives "On"
        /// and "off" gives "Off". An empty string throws IndexOutOfRangeException.
        /// </summary>
        public string CapitalizingFirstLetter(string str)
        {
            var lowered = str.ToLower();
            return char.ToUpper(lowered[0]) + lowered.Substring(1);
        }
    }
}
