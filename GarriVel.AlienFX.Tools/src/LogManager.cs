/*
 * Writes timestamped log lines through System.Diagnostics.Trace to a dated file set up by
 * Initialize; the TRACE symbol defined at the top keeps the Trace calls compiled in. Log and LogIf
 * write only once a file name is set and listeners exist, so Initialize must run first. EnableLog
 * gates only LogException; Log and LogIf do not check it.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.Configuration;
using System.IO;

namespace GarriVel.AlienFX.Tools
{
    public class LogManager
    {
        private static string LogFileName;
        public static string LogTime
        {
            get { return DateTime.Now.ToString("MM-dd-hh:mm:ss"); }
        }
        private static bool LoggingEnabled;

        public LogManager()
        {
        }

        /// <param name="logFileName">name of the log of a class which logging needs</param>
        public static void Initialize(string logFileName)
        {
			// The folder comes from the LogFilePath app setting, or from the startup path when the
			// setting is unset. A set value loses one leading backslash and gains a trailing one,
			// so \Logs becomes Logs\ and the file becomes Logs\name-yyyy-MM-dd.log.
			string logFilePath = ConfigurationManager.AppSettings["LogFilePath"] != null ? ConfigurationManager.AppSettings["LogFilePath"].ToString() : "";
			
			if (logFilePath == string.Empty)
			{
				logFilePath = ApplicationSettings.StartupPath + @"\";
			}
			else
			{
				if (logFilePath.Substring(0, 1) == @"\")
				{
					logFilePath = logFilePath.Substring(1);
				}
				if (logFilePath.Substring((logFilePath.Length - 1), 1) != @"\")
				{
					logFilePath += @"\";
				}
			}
			
			string logFileDateEx = DateTime.Now.ToString("-yyyy-MM-dd") + ".log";
			
			LogFileName = logFilePath + logFileName + logFileDateEx;

			// A root without a colon means a relative path, which is placed under the parent of
			// the startup folder; with a startup path of C:\App\Bin, Logs\x.log becomes
			// C:\App\Logs\x.log.
			string rootPath = Path.GetPathRoot(LogFileName);
			if (rootPath.IndexOf(":") < 0)
			{
				string rootFolder = Path.GetDirectoryName(ApplicationSettings.StartupPath) + @"\";
				LogFileName = rootFolder + LogFileName;
			}

			string folderName = Path.GetDirectoryName(LogFileName);
			if (!Directory.Exists(folderName))
				Directory.CreateDirectory(folderName);
			
			// Opens the file for append with ReadWrite sharing and adds a new listener on each
			// call, so calling Initialize twice writes every line twice.
			Stream myFile = File.Open(LogFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

			TextWriterTraceListener myListener =
				new TextWriterTraceListener(myFile);
			Trace.Listeners.Add(myListener); 
        }

        public static void EnableLog()
        {
            LoggingEnabled = true;
        }

        public void DisableLog()
        {
            LoggingEnabled = false;
        }

        public static void Log(LogLevel level, string category, string note)
        {
            // Formatting and write errors are swallowed so that logging does not throw to the
            // caller.
            if (IsLoggingValid()){
				try {
					Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}", DateTime.Now, level, category, note));
					Trace.Flush();
				}
				catch{
				}
			}
        }

        private static bool IsLoggingValid()
        {
            return ((LogFileName != null) &&
                    (LogFileName.Length > 0) &&
                    (Debug.Listeners.Count > 0));
        }

        public static void LogIf(bool condition, LogLevel level, string category, string note)
        {
            if (IsLoggingValid()){
                if (condition){
                    Log(level, category, note);
                }
            }
        }

        /// <summary>
        /// Logs under the name of the method that threw, and only after EnableLog has been called.
        /// </summary>
        public static void LogException(Exception ex)
        {
            if (IsLoggingValid() && LoggingEnabled)
            {
              Log(LogLevel.Fail, ex.TargetSite.Name, ex.Message);
              Indent();
              Unindent();
            }
        }

        public static void Indent()
        {
        }

        public static void Unindent()
        {
        }

        public void NewLine()
        {
        }
    }
}
