using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace VirtualWebcamDriverForRemote.Model.Config
{
    /// <summary>
    /// Loads and saves the saved webcam file, which lies beside the driver's SVDState files.
    /// </summary>
    static class WebcamConfig
    {
        public static string FilePath
        {
            get
            {
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return $"{dir}\\AppData\\Roaming\\Sony Corporation\\VirtualWebcamSock\\WebcamInfo.json";
            }
        }

        /// <summary>
        /// A missing file loads as an empty list.
        /// </summary>
        public static WebcamInfo Load()
        {
            if (!File.Exists(FilePath))
                return new WebcamInfo { Items = new List<DeviceInfo>() };

            return JsonSerializer.Deserialize<WebcamInfo>(File.ReadAllText(FilePath));
        }

        /// <summary>
        /// Keeps COUNT in step with ITEMS before writing.
        /// </summary>
        public static void Save(WebcamInfo webcamInfo)
        {
            webcamInfo.Count = webcamInfo.Items.Count;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(webcamInfo, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
