namespace VirtualWebcamDriverForRemote.Properties {
    
    
    /// <summary>
    ///   検索された文字列をローカライズするための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VirtualWebcamDriverForRemote.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string BUTTON_ADD_STRING {
            get {
                return ResourceManager.GetString("BUTTON_ADD_STRING", resourceCulture);
            }
        }
        
        internal static string BUTTON_DELETE_STRING {
            get {
                return ResourceManager.GetString("BUTTON_DELETE_STRING", resourceCulture);
            }
        }
        
        internal static string BUTTON_OK_STRING {
            get {
                return ResourceManager.GetString("BUTTON_OK_STRING", resourceCulture);
            }
        }
        
        internal static string CAMERA_IPADDRESS_NOT_ENTERED {
            get {
                return ResourceManager.GetString("CAMERA_IPADDRESS_NOT_ENTERED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_AUTHENTICATION_ERROR {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_AUTHENTICATION_ERROR", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_CONNECTED {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_CONNECTED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_CONNECTION_REFUSED {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_CONNECTION_REFUSED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_NOT_CONFIRMED {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_NOT_CONFIRMED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_NOT_RUNNING {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_NOT_RUNNING", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_ON_STREAM {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_ON_STREAM", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_RTSP_SETTING_DISABLED {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_RTSP_SETTING_DISABLED", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_STANDBY {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_STANDBY", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_UNKNOWN_CAMERA {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_UNKNOWN_CAMERA", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        internal static string CAMERA_STATUS_UNSUPPORTED_CODEC {
            get {
                return ResourceManager.GetString("CAMERA_STATUS_UNSUPPORTED_CODEC", resourceCulture);
            }
        }
        
        internal static string COLUMN_AUDIO_STRING {
            get {
                return ResourceManager.GetString("COLUMN_AUDIO_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_CAMERA_NAME_STRING {
            get {
                return ResourceManager.GetString("COLUMN_CAMERA_NAME_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_MODEL_NAME_STRING {
            get {
                return ResourceManager.GetString("COLUMN_MODEL_NAME_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_NUMBER_STRING {
            get {
                return ResourceManager.GetString("COLUMN_NUMBER_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_RTSPPORT_STRING {
            get {
                return ResourceManager.GetString("COLUMN_RTSPPORT_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_SIZEFRAMERATE_STRING {
            get {
                return ResourceManager.GetString("COLUMN_SIZEFRAMERATE_STRING", resourceCulture);
            }
        }
        
        internal static string COLUMN_STATUS_STRING {
            get {
                return ResourceManager.GetString("COLUMN_STATUS_STRING", resourceCulture);
            }
        }
        
        internal static string DEFAULT_DUMMYPASSWORD_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_DUMMYPASSWORD_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMPTY_DUMMYPASSWORD_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_EMPTY_DUMMYPASSWORD_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_HTTPPORT_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_HTTPPORT_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_IPADDRESS_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_IPADDRESS_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_PASSWORD_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_PASSWORD_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_RTSPPORT_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_RTSPPORT_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_USER_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_USER_VALUE", resourceCulture);
            }
        }
        
        internal static string ERROR_DUAL_BOOT_STRING {
            get {
                return ResourceManager.GetString("ERROR_DUAL_BOOT_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_ALREADY_REGISTERED_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_ALREADY_REGISTERED_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_FAILED_RTSPPORT_GET_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_FAILED_RTSPPORT_GET_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_FAILED_RTSPPORT_MANUAL_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_FAILED_RTSPPORT_MANUAL_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_HTTPPORT_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_HTTPPORT_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_IPADDRESS_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_IPADDRESS_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_RTSPPORT_STRING {
            get {
                return ResourceManager.GetString("ERROR_SET_RTSPPORT_STRING", resourceCulture);
            }
        }
        
        internal static string ERROR_STATUS_UNKNOWN_CAMERA {
            get {
                return ResourceManager.GetString("ERROR_STATUS_UNKNOWN_CAMERA", resourceCulture);
            }
        }
        
        internal static string LABEL_CODECNO_STRING {
            get {
                return ResourceManager.GetString("LABEL_CODECNO_STRING", resourceCulture);
            }
        }
        
        internal static string LABEL_HTTPPORT_STRING {
            get {
                return ResourceManager.GetString("LABEL_HTTPPORT_STRING", resourceCulture);
            }
        }
        
        internal static string LABEL_IPADDRESS_STRING {
            get {
                return ResourceManager.GetString("LABEL_IPADDRESS_STRING", resourceCulture);
            }
        }
        
        internal static string LABEL_PASSWORD_STRING {
            get {
                return ResourceManager.GetString("LABEL_PASSWORD_STRING", resourceCulture);
            }
        }
        
        internal static string LABEL_USER_STRING {
            get {
                return ResourceManager.GetString("LABEL_USER_STRING", resourceCulture);
            }
        }
        
        internal static string MESSAGE_TITLE_ERROR_STRING {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_ERROR_STRING", resourceCulture);
            }
        }
        
        internal static string NOTICE_CLOSING_WINDOW_STRING {
            get {
                return ResourceManager.GetString("NOTICE_CLOSING_WINDOW_STRING", resourceCulture);
            }
        }
        
        internal static string NOTICE_DELETE_ALL_SETTINGS_STRING {
            get {
                return ResourceManager.GetString("NOTICE_DELETE_ALL_SETTINGS_STRING", resourceCulture);
            }
        }
        
        internal static string NOTICE_DELETE_SETTING_STRING {
            get {
                return ResourceManager.GetString("NOTICE_DELETE_SETTING_STRING", resourceCulture);
            }
        }
        
        internal static string NOTICE_USING_SELECTED_CAMERA_STRING {
            get {
                return ResourceManager.GetString("NOTICE_USING_SELECTED_CAMERA_STRING", resourceCulture);
            }
        }
        
        internal static string TITLE_MAIN_WINDOW_STRING {
            get {
                return ResourceManager.GetString("TITLE_MAIN_WINDOW_STRING", resourceCulture);
            }
        }
        
        internal static string WARNING_SEARCH_DEVICE_MAXIMUM {
            get {
                return ResourceManager.GetString("WARNING_SEARCH_DEVICE_MAXIMUM", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_AUTHENTICATION_FAILDE {
            get {
                return ResourceManager.GetString("WARNING_STATUS_AUTHENTICATION_FAILDE", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_CAMERA_STANDBY {
            get {
                return ResourceManager.GetString("WARNING_STATUS_CAMERA_STANDBY", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("WARNING_STATUS_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_NOT_RUNNING {
            get {
                return ResourceManager.GetString("WARNING_STATUS_NOT_RUNNING", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_RTSP_SETTING_DISABLED {
            get {
                return ResourceManager.GetString("WARNING_STATUS_RTSP_SETTING_DISABLED", resourceCulture);
            }
        }
        
        internal static string WARNING_STATUS_UNSUPORTED_CODEC {
            get {
                return ResourceManager.GetString("WARNING_STATUS_UNSUPORTED_CODEC", resourceCulture);
            }
        }
    }
}
