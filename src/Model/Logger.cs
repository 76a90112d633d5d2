/*
 * Forwards log messages to a native logging library through P/Invoke. Each level method tags the
 * message with its level and the caller's file, line and member, and Write passes them on with the
 * level as an integer. Init also goes straight to the native side and discards its result, while
 * the write methods return the native result.
 */
namespace VirtualWebcamDriverForRemote.Model
{
    class Logger
    {
        /// <summary>
        /// The native side receives the ordinal, TRACE 0 through NONE 5, so reordering or inserting
        /// members changes what it receives.
        /// </summary>
        public enum LogLevel
        {
            TRACE, /**< Trace */
            DEBUG, /**< Debug */
            INFO,  /**< Info */
            WARN,  /**< Warn */
            ERROR, /**< Error */
            NONE   /**< None */
        }

        /// <summary>
        /// Strings are marshaled as ANSI, so characters outside the system code page may not arrive
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("./mudkip_logger.dll", EntryPoint = "MudkipLogger_Init",
    CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int _Init(int loglevel, string file_name);

        [System.Runtime.InteropServices.DllImport("./mudkip_logger.dll", EntryPoint = "MudkipLogger_Write",
            CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int _Write(int loglevel, string message, string file, int line, string func);


        static private int Write(LogLevel logLevel, string message, string file, int line, string func)
            => _Write((int)logLevel, message, file, line, func);

        static public void Init(LogLevel loglevel, string file_name)
            => _Init((int)loglevel, file_name);

        /// <summary>
        /// The compiler fills file, line and member at each call site, so a call from
        /// ExecuteJsCommand records that method's file path, line and name. Passing these arguments
        /// explicitly overrides that.
        /// </summary>
        static public int Trace(string message,
            [System.Runtime.CompilerServices.CallerFilePath] string file = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string func = "")
            => Write(LogLevel.TRACE, message, file, line, func);

        static public int Debug(string message,
            [System.Runtime.CompilerServices.CallerFilePath] string file = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string func = "")
            => Write(LogLevel.DEBUG, message, file, line, func);

        static public int Info(string message,
            [System.Runtime.CompilerServices.CallerFilePath] string file = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string func = "")
            => Write(LogLevel.INFO, message, file, line, func);

        static public int Warn(string message,
            [System.Runtime.CompilerServices.CallerFilePath] string file = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string func = "")
            => Write(LogLevel.WARN, message, file, line, func);

        static public int Error(string message,
            [System.Runtime.CompilerServices.CallerFilePath] string file = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string func = "")
            => Write(LogLevel.ERROR, message, file, line, func);

    }
}
