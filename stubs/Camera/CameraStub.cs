// Stand-in for a network camera (a device, which can't be had here): answers the HTTP inquiry
// interface that CgiClient asks, from a replies file, on 127.0.0.1.
// Start: mono CameraStub.exe REPLIES PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace VirtualWebcamDriverForRemote.Stubs
{
    /// <summary>
    /// Answers GET .../inquiry.cgi?inqjs=GROUP with the lines under the header [GROUP] of the
    /// replies text, 404 for a group that the text lacks, and 401 with a Basic challenge unless
    /// the request carries the user and password it was started with.
    /// </summary>
    public class CameraStub : IDisposable
    {
        readonly HttpListener _Listener = new HttpListener();
        readonly Dictionary<string, string> _Replies = new Dictionary<string, string>();
        readonly string _Authorization;

        public CameraStub(string replies, int port, string user, string password)
        {
            string group = null;
            foreach (var line in replies.Replace("\r\n", "\n").Split('\n'))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    group = line.Substring(1, line.Length - 2);
                    _Replies[group] = string.Empty;
                }
                else if (group != null && line.Length > 0)
                    _Replies[group] += line + "\n";
            }
            _Authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user}:{password}"));
            _Listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _Listener.Start();
            _Listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _Listener.EndGetContext(asyncResult);
                _Listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }

            var request = context.Request;
            var response = context.Response;
            var group = request.QueryString["inqjs"] ?? string.Empty;
            var body = string.Empty;
            if (request.Headers["Authorization"] != _Authorization)
            {
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
            }
            else if (!request.Url.AbsolutePath.EndsWith("/inquiry.cgi") || !_Replies.TryGetValue(group, out body))
            {
                response.StatusCode = 404;
                body = string.Empty;
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            _Listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: CameraStub.exe REPLIES PORT USER PASSWORD");
                Environment.Exit(2);
            }
            using (new CameraStub(File.ReadAllText(args[0]), int.Parse(args[1]), args[2], args[3]))
            {
                Console.WriteLine($"Camera stand-in on http://127.0.0.1:{args[1]}/; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
