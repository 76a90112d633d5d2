/*
 * Drives CameraHandler against CameraStub, an HTTP server on a free loopback port that answers
 * inquiry groups from a replies text. Each test starts a server through StartCamera, runs
 * ExecuteSystemCommand through Add, then calls the method under test and checks the fields and
 * status strings it writes on DeviceInfo. Tests of SetDeviceStatus also write SVDState files
 * beside the config file, so the state on disk is part of the setup. Disposing the server between
 * steps lets a test check behaviour when no camera answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using VirtualWebcamDriverForRemote.CameraHandler;
using VirtualWebcamDriverForRemote.Model;
using VirtualWebcamDriverForRemote.Model.Config;
using VirtualWebcamDriverForRemote.Properties;
using VirtualWebcamDriverForRemote.Stubs;
using Xunit;
using Handler = VirtualWebcamDriverForRemote.CameraHandler.CameraHandler;

namespace VirtualWebcamDriverForRemote.Tests
{
    public class CameraHandlerTests
    {
        /// <summary>
        /// Replies for model SRG-XB25. Its camera and port values sit in slot 2, which is where
        /// CodecNo 1 ends up after Add.
        /// </summary>
        const string PovBoxReplies =
            "[system]\nvar ModelName=\"SRG-XB25\"\n" +
            "[network]\nvar CameraName=\"Camera1\"\nvar RTSPPort1=\"554\"\nvar RTSPPort2=\"555\"\n" +
            "[camera]\nvar ImageSize2=\"1920,1080\"\nvar FrameRate2=\"60\"\nvar ImageCodec2=\"h264\"\n" +
            "var AudioIn=\"ON\"\nvar Power=\"on\"\n";

        /// <summary>
        /// Replies for model REA-C1000. Values are split over the streaming, baseband and allstatus
        /// groups, and there is no RTSP port value anywhere.
        /// </summary>
        const string KiyomasaReplies =
            "[system]\nvar ModelName=\"REA-C1000\"\n" +
            "[streaming]\nvar ImageSize1=\"1920,1080\"\nvar FrameRate1=\"59_94p\"\n" +
            "[baseband]\nvar AudioControl=\"off\"\n" +
            "[allstatus]\nvar BehaviorState=\"5\"\n";

        /// <summary>
        /// Binding to port 0 makes the OS pick a free port; the listener stops at once so the
        /// camera server or a handler can use that number.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The server always expects admin/secret; the password argument changes only what the
        /// handler sends, so "wrong" makes every request get 401.
        /// </summary>
        static CameraStub StartCamera(string replies, out Handler handler, string password = "secret")
        {
            var port = FreePort();
            var camera = new CameraStub(replies, port, "admin", "secret");
            handler = new Handler("127.0.0.1", port.ToString(), "admin", password);
            return camera;
        }

        /// <summary>
        /// CodecNo is set before the call because ExecuteSystemCommand remaps it for the detected
        /// model.
        /// </summary>
        static async Task<DeviceInfo> Add(Handler handler, int codecNo)
        {
            var deviceInfo = new DeviceInfo { CodecNo = codecNo };
            await handler.ExecuteSystemCommand(deviceInfo);
            return deviceInfo;
        }

        /// <summary>
        /// Writes SVDState{index} into the config file's directory. Each test uses its own index
        /// (100, 101, 102) so their states do not mix.
        /// </summary>
        static void WriteStateFile(int index, string value)
        {
            var dir = Path.GetDirectoryName(WebcamConfig.FilePath);
            Directory.CreateDirectory(dir);
            File.WriteAllText($"{dir}\\SVDState{index}", value);
        }

        [Fact]
        public async Task ExecuteSystemCommand_ReadsModelAndRemapsCodecSlot()
        {
            using (StartCamera(PovBoxReplies, out var handler))
            {
                var deviceInfo = await Add(handler, 1);

                Assert.Equal("SRG-XB25", deviceInfo.ModelName);
                // For this model, CodecNo 1 is remapped to 2.
                Assert.Equal(2, deviceInfo.CodecNo);
                Assert.Equal(0, deviceInfo.Confirmed);
                // On success, ExecuteSystemCommand sets neither Confirmed nor Status.
                Assert.Null(deviceInfo.Status);
            }
        }

        [Fact]
        public async Task SetRtspPort_ReadsPortOfCodecSlot()
        {
            using (StartCamera(PovBoxReplies, out var handler))
            {
                var deviceInfo = await Add(handler, 1);

                var (result, message) = await handler.SetRtspPort(deviceInfo);

                Assert.True(result);
                Assert.Equal(string.Empty, message);
                // "555" comes from RTSPPort2, because CodecNo is 2 after Add.
                Assert.Equal("555", deviceInfo.RTSPPort);
            }
        }

        [Fact]
        public async Task CheckDeviceStatus_FillsCameraAndReportsConnected()
        {
            using (StartCamera(PovBoxReplies, out var handler))
            {
                var deviceInfo = await Add(handler, 1);

                Assert.True(await handler.CheckDeviceStatus(deviceInfo));
                Assert.Equal("Camera1", deviceInfo.CameraName);
                // Size "1920,1080" and rate "60" are joined as width×height/rate with a
                // multiplication sign; Audio "ON" becomes "On".
                Assert.Equal("1920×1080/60", deviceInfo.SizeFrameRate);
                Assert.Equal("On", deviceInfo.Audio);
                Assert.Equal(Resources.CAMERA_STATUS_CONNECTED, deviceInfo.Status);
            }
        }

        [Fact]
        public async Task SetDeviceStatus_PollsCameraWithoutStateFile()
        {
            Handler handler;
            // Status starts as Connected so the assertions show that polling overwrites it. No
            // state file is written for Number 100.
            var deviceInfo = new DeviceInfo { Number = 100, CodecNo = 2, Status = Resources.CAMERA_STATUS_CONNECTED };
            using (StartCamera(PovBoxReplies.Replace("var Power=\"on\"", "var Power=\"standby\""), out handler))
            {
                await handler.SetDeviceStatus(deviceInfo);

                Assert.Equal("SRG-XB25", deviceInfo.ModelName);
                Assert.Equal(Resources.CAMERA_STATUS_STANDBY, deviceInfo.Status);
            }

            // The camera is gone: the next poll on the same handler must not rest on the last replies.
            await handler.SetDeviceStatus(deviceInfo);
            // The handler outlives the disposed server, and its second poll must report a
            // connection failure rather than reuse the earlier replies.
            Assert.Equal(Resources.CAMERA_STATUS_CONNECTION_FAILED, deviceInfo.Status);
        }

        [Fact]
        public void GetModelFamily_ExactNamesBeforePrefixes()
        {
            // No server is started; only the mapping from model name to family is checked.
            var handler = new Handler("127.0.0.1", "80", "admin", "secret");

            Assert.Equal(Handler.Models.PovBox, handler.GetModelFamily("SRG-XB25"));
            Assert.Equal(Handler.Models.Jigen_Lupin, handler.GetModelFamily("SRG-A40"));
            Assert.Equal(Handler.Models.Kiyomasa, handler.GetModelFamily("REA-C1000"));
            Assert.Equal(Handler.Models.Raoh, handler.GetModelFamily("SRG-X400"));
            Assert.Equal(Handler.Models.Raoh, handler.GetModelFamily("BRC-X1000"));
            Assert.Equal(Handler.Models.Marco, handler.GetModelFamily("ILME-FR7"));
            // Matching is case-sensitive, so the lower-case form is Unknown, as is null.
            Assert.Equal(Handler.Models.Unknown, handler.GetModelFamily("srg-x400"));
            Assert.Equal(Handler.Models.Unknown, handler.GetModelFamily(null));
        }

        [Fact]
        public async Task ExecuteSystemCommand_UnknownCameraIsConfirmedTwo()
        {
            // Without a ModelName the camera counts as unknown: Confirmed becomes 2.
            using (StartCamera("[system]\nvar Serial=\"1\"\n", out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.Equal(2, deviceInfo.Confirmed);
                Assert.Equal(Resources.CAMERA_STATUS_UNKNOWN_CAMERA, deviceInfo.Status);
            }
            using (StartCamera("[system]\nvar ModelName=\"XYZ-1\"\n", out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.Equal("XYZ-1", deviceInfo.ModelName);
                Assert.Equal(2, deviceInfo.Confirmed);
                Assert.Equal(Resources.CAMERA_STATUS_UNKNOWN_CAMERA, deviceInfo.Status);
            }
            using (StartCamera("[system]\nvar ModelName=\"SRG-A40\"\n", out var handler))
            {
                // For the Jigen_Lupin family, CodecNo 3 is remapped to 1.
                Assert.Equal(1, (await Add(handler, 3)).CodecNo);
            }
        }

        [Fact]
        public async Task ExecuteSystemCommand_WrongPasswordOrNoCameraFails()
        {
            // The 401 answers end as a connection failure: ModelName stays null and Confirmed
            // stays 0.
            using (StartCamera(PovBoxReplies, out var handler, "wrong"))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.Null(deviceInfo.ModelName);
                Assert.Equal(0, deviceInfo.Confirmed);
                Assert.Equal(Resources.CAMERA_STATUS_CONNECTION_FAILED, deviceInfo.Status);
            }

            // Nothing listens on a fresh free port, so the connection fails.
            var absent = new Handler("127.0.0.1", FreePort().ToString(), "admin", "secret");
            Assert.Equal(Resources.CAMERA_STATUS_CONNECTION_FAILED, (await Add(absent, 1)).Status);
        }

        [Fact]
        public async Task SetDeviceStatus_StateFileDecidesStream()
        {
            // State "2" gives On Stream even though no camera answers, so the state file decides
            // this status without any camera reply.
            WriteStateFile(101, "2");
            var absent = new Handler("127.0.0.1", FreePort().ToString(), "admin", "secret");
            var onStream = new DeviceInfo { Number = 101, CodecNo = 2 };
            await absent.SetDeviceStatus(onStream);
            Assert.Equal(Resources.CAMERA_STATUS_ON_STREAM, onStream.Status);

            // A trailing CRLF is tolerated. State 3 gives Connection Refused, while model and size
            // are still read from the camera.
            WriteStateFile(102, "3\r\n");
            using (StartCamera(PovBoxReplies, out var handler))
            {
                var refused = new DeviceInfo { Number = 102, CodecNo = 2 };
                await handler.SetDeviceStatus(refused);
                Assert.Equal("SRG-XB25", refused.ModelName);
                Assert.Equal("1920×1080/60", refused.SizeFrameRate);
                Assert.Equal(Resources.CAMERA_STATUS_CONNECTION_REFUSED, refused.Status);
            }
        }

        [Fact]
        public async Task CheckDeviceStatus_FamilyChecks()
        {
            // Each block changes one value so that CheckDeviceStatus returns false for one reason:
            // a jpeg codec, standby power, RTSPServer off, and StreamMode rtmp.
            using (StartCamera(PovBoxReplies.Replace("var ImageCodec2=\"h264\"", "var ImageCodec2=\"jpeg\""), out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.False(await handler.CheckDeviceStatus(deviceInfo));
                Assert.Equal(Resources.CAMERA_STATUS_UNSUPPORTED_CODEC, deviceInfo.Status);
            }
            using (StartCamera(PovBoxReplies.Replace("var Power=\"on\"", "var Power=\"standby\""), out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.False(await handler.CheckDeviceStatus(deviceInfo));
                Assert.Equal(Resources.CAMERA_STATUS_STANDBY, deviceInfo.Status);
            }
            using (StartCamera("[system]\nvar ModelName=\"SRG-X400\"\nvar RTSPServer=\"off\"\n", out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.False(await handler.CheckDeviceStatus(deviceInfo));
                Assert.Equal(Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED, deviceInfo.Status);
            }
            // RTSPServer "on" is not enough when StreamMode is rtmp. The rate "59_94p" is shown as
            // 59.94, and AudioControl "off" becomes "Off".
            using (StartCamera(KiyomasaReplies + "[stream-config]\nvar StreamMode=\"rtmp\"\nvar RTSPServer=\"on\"\n", out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                Assert.False(await handler.CheckDeviceStatus(deviceInfo));
                Assert.Equal("1920×1080/59.94", deviceInfo.SizeFrameRate);
                Assert.Equal("Off", deviceInfo.Audio);
                Assert.Equal(Resources.CAMERA_STATUS_RTSP_SETTING_DISABLED, deviceInfo.Status);
            }
        }

        [Fact]
        public async Task SetRtspPort_AsksForPortByHandWhenCameraAnswers()
        {
            // With the full REA-C1000 replies the test expects the manual-entry message; with only
            // the system group it expects the get-failed message.
            using (StartCamera(KiyomasaReplies, out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                var (result, message) = await handler.SetRtspPort(deviceInfo);
                Assert.False(result);
                Assert.Equal(Resources.ERROR_SET_FAILED_RTSPPORT_MANUAL_STRING, message);
            }
            using (StartCamera("[system]\nvar ModelName=\"REA-C1000\"\n", out var handler))
            {
                var deviceInfo = await Add(handler, 1);
                var (result, message) = await handler.SetRtspPort(deviceInfo);
                Assert.False(result);
                Assert.Equal(Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING, message);
            }
        }
    }
}
