#pragma warning disable 1591

namespace VirtualWebcamDriverForRemote {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application {
        private System.Threading.Mutex mutex = new System.Threading.Mutex(false, "VirtualWebcamDriverforRemote");
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            
            #line 5 "..\..\..\App.xaml"
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            #line default
            #line hidden
            
            #line 5 "..\..\..\App.xaml"
            this.Exit += new System.Windows.ExitEventHandler(this.Application_Exit);
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            VirtualWebcamDriverForRemote.App app = new VirtualWebcamDriverForRemote.App();
            app.InitializeComponent();
            app.Run();
        }

        private void Application_Exit(object sender, System.Windows.ExitEventArgs e) {
            Model.Logger.Trace("Application Exit");
            Model.Logger.Trace("----------------------------------------------------------------");

            if(mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }

        private void Application_Startup(object sender, System.Windows.StartupEventArgs e) {
            if (mutex.WaitOne(0, false) == false)
            {
                MessageBoxWindow msg = new MessageBoxWindow(VirtualWebcamDriverForRemote.Properties.Resources.MESSAGE_TITLE_ERROR_STRING, VirtualWebcamDriverForRemote.Properties.Resources.ERROR_DUAL_BOOT_STRING);
                msg.ShowDialog();

                mutex.Close();
                mutex = null;

                Shutdown();
                return;
            }

            if(System.IO.File.Exists("C:/Azumarill.az"))
            {
                try
                {
                    Model.Logger.Init((Model.Logger.LogLevel)int.Parse(System.IO.File.ReadAllText("C:/Azumarill.az")), "C:/work/VWDClient/VWD_App.log");
                }catch(System.Exception)
                {
                    Model.Logger.Init(Model.Logger.LogLevel.INFO, "C:/work/VWDClient/VWD_App.log");
                }
            }

            Model.Logger.Trace("----------------------------------------------------------------");
            Model.Logger.Trace("Application Start");

            MainWindow mainWin = new MainWindow();
            mainWin.Show();
        }
    }
}

#pragma warning restore 1591
