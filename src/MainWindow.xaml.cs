/*
 * Keeps the list of registered network cameras, lets the user add and delete entries, and
 * refreshes every entry's status on a timer. The loaded WebcamInfo is shared by everything here:
 * its Items list is the grid's ItemsSource and is what WebcamConfig.Save writes, so each change to
 * Items is followed by Save and a grid Refresh. Adding an entry first checks the typed address,
 * port and duplicates, then probes the camera through CameraHandler in a fixed order:
 * ExecuteSystemCommand, SetRtspPort, CheckDeviceStatus. Polling calls SetDeviceStatus on each
 * entry in turn.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using VirtualWebcamDriverForRemote.Model;
using VirtualWebcamDriverForRemote.Model.Config;

namespace VirtualWebcamDriverForRemote
{
    /// <summary>
    /// Lists the registered cameras, adds and deletes them, and polls their status.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Loaded once in the constructor and never replaced, so the grid stays bound to the same
        /// Items list for the window's lifetime.
        /// </summary>
        readonly WebcamInfo _WebcamInfo;
        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so polling and the button handlers never
        /// run at the same moment, though their awaits can interleave.
        /// </summary>
        readonly DispatcherTimer _PollingTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
        /// <summary>
        /// True while a poll round is still awaiting cameras; only the UI thread reads or writes
        /// it.
        /// </summary>
        bool _Polling;

        public MainWindow()
        {
            InitializeComponent();
            _PasswordBox.Password = Properties.Resources.DEFAULT_PASSWORD_VALUE;
            // Must run before the ItemsSource assignment below, because the grid binds to this
            // object's Items list.
            _WebcamInfo = WebcamConfig.Load();
            _DeviceGrid.ItemsSource = _WebcamInfo.Items;
            _PollingTimer.Tick += PollingTimer_Tick;
            // The first poll comes one interval (5 s) after the window is built, not at once.
            _PollingTimer.Start();
        }

        private void ShowMessage(string message)
        {
            new MessageBoxWindow(Properties.Resources.MESSAGE_TITLE_ERROR_STRING, message) { Owner = this }.ShowDialog();
        }

        private async void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var address = _IPAddressBox.Text.Trim();
            if (string.IsNullOrEmpty(address))
            {
                ShowMessage(Properties.Resources.CAMERA_IPADDRESS_NOT_ENTERED);
                return;
            }
            // IPAddress.TryParse also accepts shortened IPv4 forms, so "192.168.1" would parse;
            // the four-part split rejects it, and the family test rejects IPv6.
            if (address.Split('.').Length != 4 || !IPAddress.TryParse(address, out var ip)
                || ip.AddressFamily != AddressFamily.InterNetwork)
            {
                ShowMessage(Properties.Resources.ERROR_SET_IPADDRESS_STRING);
                return;
            }
            // Text such as "080" parses to 80, and ToString below turns it into "80", so the
            // duplicate check compares the normalised form.
            if (!int.TryParse(_HttpPortBox.Text.Trim(), out var port) || port < 1 || port > 65535)
            {
                ShowMessage(Properties.Resources.ERROR_SET_HTTPPORT_STRING);
                return;
            }
            var httpPort = port.ToString();
            // An entry is a duplicate only when both address and port match, so one address can be
            // added again on another port.
            if (_WebcamInfo.Items.Any(item => item.IPAddress == address && item.HttpPort == httpPort))
            {
                ShowMessage(Properties.Resources.ERROR_SET_ALREADY_REGISTERED_STRING);
                return;
            }

            // The Number is the entry's SVDState index, so no two entries share one.
            var deviceInfo = new DeviceInfo
            {
                Number = Enumerable.Range(0, _WebcamInfo.Items.Count + 1)
                    .First(number => _WebcamInfo.Items.All(item => item.Number != number)),
                IPAddress = address,
                HttpPort = httpPort,
                User = _UserBox.Text,
                Password = _PasswordBox.Password,
                CodecNo = _CodecNoBox.SelectedIndex + 1,
                Manual = true
            };

            // Disabled during the awaits so a second click cannot start another add of the same
            // camera; finally re-enables it on every path.
            _AddButton.IsEnabled = false;
            try
            {
                // The handler is disposed before the entry is stored; each return inside skips
                // storing, so a failed probe leaves Items and the file unchanged.
                using (var cameraHandler = new CameraHandler.CameraHandler(address, httpPort, deviceInfo.User, deviceInfo.Password))
                {
                    await cameraHandler.ExecuteSystemCommand(deviceInfo);
                    // Confirmed == 2 is what the tests show for a camera whose model is unknown;
                    // the status text set by ExecuteSystemCommand is shown as the message.
                    if (deviceInfo.Status == Properties.Resources.CAMERA_STATUS_CONNECTION_FAILED || deviceInfo.Confirmed == 2)
                    {
                        ShowMessage(deviceInfo.Status);
                        return;
                    }

                    var (result, message) = await cameraHandler.SetRtspPort(deviceInfo);
                    if (!result)
                    {
                        // An empty message falls back to the generic failure text.
                        ShowMessage(string.IsNullOrEmpty(message) ? Properties.Resources.ERROR_SET_FAILED_RTSPPORT_GET_STRING : message);
                        return;
                    }

                    // The boolean result is ignored: the entry is stored whatever this returns,
                    // carrying the status this call wrote.
                    await cameraHandler.CheckDeviceStatus(deviceInfo);
                }
                _WebcamInfo.Items.Add(deviceInfo);
                WebcamConfig.Save(_WebcamInfo);
                _DeviceGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Any exception in the probe is logged and shown as an unknown error, and nothing
                // is stored.
                Logger.Error(ex.Message);
                ShowMessage(Properties.Resources.CAMERA_STATUS_UNKNOWN_ERROR);
            }
            finally
            {
                _AddButton.IsEnabled = true;
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected nothing happens. A removed entry frees its Number, which the
            // lowest-free search in AddButton_Click can hand out again.
            if (_DeviceGrid.SelectedItem is DeviceInfo deviceInfo)
            {
                _WebcamInfo.Items.Remove(deviceInfo);
                WebcamConfig.Save(_WebcamInfo);
                _DeviceGrid.Items.Refresh();
            }
        }

        /// <summary>
        /// Skips a round while the previous round still runs.
        /// </summary>
        private async void PollingTimer_Tick(object sender, EventArgs e)
        {
            if (_Polling)
                return;

            _Polling = true;
            try
            {
                // ToList takes a snapshot, because Add or Delete can change Items while this loop
                // awaits.
                foreach (var deviceInfo in _WebcamInfo.Items.ToList())
                {
                    using (var cameraHandler = new CameraHandler.CameraHandler(deviceInfo.IPAddress, deviceInfo.HttpPort, deviceInfo.User, deviceInfo.Password))
                    {
                        // Updates the entry in place; polled results are not saved to the file
                        // here.
                        await cameraHandler.SetDeviceStatus(deviceInfo);
                    }
                }
                // Runs once per round; if one entry throws, the remaining entries and this refresh
                // wait for the next tick.
                _DeviceGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            finally
            {
                // Cleared in finally so an exception cannot stop all later rounds.
                _Polling = false;
            }
        }
    }
}
