/*
 * Every public method except CustomInfo goes through Write. Write drops messages below
 * StaticConfig.LogLevel and prefixes the rest with the caller's file name, line and member. C#
 * caller-info attributes fill those in at each call site unless the caller passes them.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Core;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Infrastructure.Common.Helper
{
    /// <summary>
    /// Writes to the log4net logger "LogHelper", with the caller's member, file and line, at the
    /// levels StaticConfig.LogLevel lets through. CustomInfo writes to a named logger.
    /// </summary>
    public class LogHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LogHelper));

        public static void Debug(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(Level.Debug, message, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Info(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(Level.Info, message, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Error(string message, Exception ex = null, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(Level.Error, message, ex, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// A null message logs the exception's own message instead, with ex attached, e.g.
        /// Error(ex) where ex.Message is "timeout" logs "timeout".
        /// </summary>
        public static void Error(Exception ex, string message = null, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(Level.Error, message ?? ex?.Message, ex, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Skips the level check and the caller prefix, and writes at Info to the logger named
        /// loggerName in this assembly's repository.
        /// </summary>
        public static void CustomInfo(string loggerName, string message)
        {
            LogManager.GetLogger(typeof(LogHelper).Assembly, loggerName).Info(message);
        }

        private static void Write(Level level, string message, Exception ex, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // A null LogLevel falls back to Level.All, the lowest level, so everything is written.
            // With LogLevel Info, Debug calls return here.
            if (level < (StaticConfig.LogLevel ?? Level.All))
            {
                return;
            }
            // Backslashes become slashes so GetFileName yields the bare name on any OS, e.g.
            // "C:\src\Foo.cs", 12, "Bar" gives "[Foo.cs:12 Bar] msg".
            string text = $"[{Path.GetFileName(sourceFilePath?.Replace('\\', '/'))}:{sourceLineNumber} {memberName}] {message}";
            // LogHelper is passed as the wrapper type so that log4net skips these frames when it
            // finds the calling location.
            Logger.Logger.Log(typeof(LogHelper), level, text, ex);
        }
    }
}
