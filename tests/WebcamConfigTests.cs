/*
 * Checks that WebcamConfig round-trips a WebcamInfo through its JSON file under the file's own
 * property names.
 */
using System.Collections.Generic;
using System.IO;
using VirtualWebcamDriverForRemote.Model;
using VirtualWebcamDriverForRemote.Model.Config;
using Xunit;

namespace VirtualWebcamDriverForRemote.Tests
{
    public class WebcamConfigTests
    {
        [Fact]
        public void SaveAndLoad_KeepsEntriesUnderFileNames()
        {
            // Starts from a deleted file, so Load must give an empty list rather than fail.
            File.Delete(WebcamConfig.FilePath);
            Assert.Empty(WebcamConfig.Load().Items);

            var webcamInfo = new WebcamInfo
            {
                Version = 1,
                Items = new List<DeviceInfo>
                {
                    new DeviceInfo { Number = 0, IPAddress = "127.0.0.1", HttpPort = "8080", CodecNo = 2, Manual = true,
                        Output = "1920x1080", Status = "Connected" },
                    new DeviceInfo { Number = 1, IPAddress = "127.0.0.2", HttpPort = "80", ModelName = "SRG-XB25",
                        User = "admin", Password = "secret", RTSPPort = "554", Confirmed = 2 }
                }
            };
            WebcamConfig.Save(webcamInfo);

            var text = File.ReadAllText(WebcamConfig.FilePath);
            // The JSON keys differ from the C# names: COUNT, "IP Address", "Codec No", and Output
            // stored as "Resolution". Save sets COUNT to the number of items.
            Assert.Contains("\"COUNT\": 2", text);
            Assert.Contains("\"IP Address\": \"127.0.0.1\"", text);
            Assert.Contains("\"Codec No\": 2", text);
            Assert.Contains("\"Resolution\": \"1920x1080\"", text);

            var loaded = WebcamConfig.Load();
            Assert.Equal(2, loaded.Count);
            Assert.Equal(1, loaded.Version);
            Assert.Equal(2, loaded.Items.Count);
            Assert.Equal("8080", loaded.Items[0].HttpPort);
            // Both the Manual flag and stored credentials must survive the round trip unchanged.
            Assert.True(loaded.Items[0].Manual);
            Assert.Equal("Connected", loaded.Items[0].Status);
            Assert.Equal(1, loaded.Items[1].Number);
            Assert.Equal("SRG-XB25", loaded.Items[1].ModelName);
            Assert.Equal("secret", loaded.Items[1].Password);
            Assert.Equal("554", loaded.Items[1].RTSPPort);
            Assert.Equal(2, loaded.Items[1].Confirmed);
        }
    }
}
