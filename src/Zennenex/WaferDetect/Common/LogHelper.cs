/*
 * Appends one timestamped line per call to a log file named after the current day, holding a lock
 * so that threads of this process don't interleave their writes.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Zennenex.WaferDetect.Common
{
    public enum LogType
    {
        Error
    }

    public static class LogHelper
    {
        private static readonly object FileLock = new object();

        /// <summary>
        /// 写入程序目录下当天的日志文件
        /// </summary>
        public static void WriteLog(LogType type, string msg)
        {
            // The name is worked out on each call, so a write made after midnight goes to the next
            // day's file.
            var filepath = Path.Combine(Application.StartupPath, $"Log_{DateTime.Now:yyyyMMdd}.txt");
            lock (FileLock)
            {
                File.AppendAllText(filepath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {type} {msg}{Environment.NewLine}");
            }
        }
    }
}
