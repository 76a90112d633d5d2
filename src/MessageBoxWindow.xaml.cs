using System.Windows;

namespace VirtualWebcamDriverForRemote
{
    /// <summary>
    /// Shows one message with an OK button that closes the window.
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public MessageBoxWindow(string title, string message)
        {
            InitializeComponent();
            Title = title;
            _MessageText.Text = message;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
