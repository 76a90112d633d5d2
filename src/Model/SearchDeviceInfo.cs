/*
 * Defines shapes for System.Text.Json. A SearchDeviceInfo holds a count and a list of Device
 * entries, and a WebcamInfo holds a version, a count and a list of DeviceInfo entries. The
 * JsonPropertyName attributes fix the JSON keys, and several of those keys contain spaces or use
 * different wording from the property names.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace VirtualWebcamDriverForRemote.Model
{
    /// <summary>
    /// Keys such as "IP Address" and "Resolution" differ from the property names IPAddress and
    /// Output. Renaming a property leaves the JSON unchanged, but editing an attribute changes
    /// which keys are read and written.
    /// </summary>
    class DeviceInfo
    {
        [JsonPropertyName("Number")]
        public int Number { get; set; }
        [JsonPropertyName("Resolution")]
        public string Output { get; set; }
        [JsonPropertyName("Audio In")]
        public string Audio { get; set; }
        [JsonPropertyName("IP Address")]
        public string IPAddress { get; set; }
        [JsonPropertyName("Model Name")]
        public string ModelName { get; set; }
        [JsonPropertyName("Camera Name")]
        public string CameraName { get; set; }
        /// <summary>
        /// Ports are kept as strings here. CgiClient's constructor parses its port string with
        /// int.Parse, so a non-numeric value fails there, not during deserialization.
        /// </summary>
        [JsonPropertyName("HTTP Port")]
        public string HttpPort { get; set; }
        [JsonPropertyName("Manual")]
        public bool Manual { get; set; }
        [JsonPropertyName("RTSP Port")]
        public string RTSPPort { get; set; }
        [JsonPropertyName("User")]
        public string User { get; set; }
        [JsonPropertyName("Password")]
        public string Password { get; set; }
        [JsonPropertyName("Codec No")]
        public int CodecNo { get; set; }
        [JsonPropertyName("Confirmed")]
        public int Confirmed { get; set; }

        [JsonPropertyName("SizeFramerate")]
        public string SizeFrameRate { get; set; }

        [JsonPropertyName("DefaultGW")]
        public string DefaultGateway { get; set; }


        [JsonPropertyName("Status")]
        public string Status { get; set; }
        [JsonPropertyName("MacAddr")]
        public string MacAddress { get; set; }
        [JsonPropertyName("SubnetMask")]
        public string SubnetMask { get; set; }
    }

    public class SearchDeviceInfo
    {
        /// <summary>
        /// Count is taken as given and is not checked against Items. A missing ITEMS key leaves
        /// Items null.
        /// </summary>
        [JsonPropertyName("COUNT")]
        public int Count { get; set; }
        [JsonPropertyName("ITEMS")]
        public List<Device> Items { get; set; }
    }

    public class Device
    {
        [JsonPropertyName("MODEL")]
        public string ModelName { get; set; }
        [JsonPropertyName("NAME")]
        public string CameraName { get; set; }
        [JsonPropertyName("MAC")]
        public string MacAddress { get; set; }
        [JsonPropertyName("IP")]
        public string IpAddress { get; set; }
        [JsonPropertyName("MASK")]
        public string SubnetMask { get; set; }
        [JsonPropertyName("GATE")]
        public string DefaultGateway { get; set; }
    }

    class WebcamInfo
    {
        [JsonPropertyName("VERSION")]
        public int Version { get; set; }
        [JsonPropertyName("COUNT")]
        public int Count { get; set; }
        [JsonPropertyName("ITEMS")]
        public List<DeviceInfo> Items { get; set; }
    }
}
