/*
 * Writes messages to the Unity console with a timestamp and the calling class and line. It keeps a
 * rolling text buffer of recent log and warning output. When an exception is logged, it builds a
 * header of app, network and device state and passes it, with the buffer, to the dumper set on
 * Utils.dumper. Listeners registered with listenLog receive each printed line only while remoteLog
 * is true. Inner exceptions are dumped one after another, each marked in the buffer as a cause.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace com.zalrotor.airong.utils.services
{
    public sealed class Logger
	{
		public delegate void LogListener(String str);
        /// <summary>
        /// The event is static, so listeners registered through any Logger instance receive lines
        /// printed by all of them.
        /// </summary>
        private static event LogListener LOG_EVENT;

		public static bool remoteLog = false;

		private readonly StringBuilder buffer = new StringBuilder();

		private static readonly long MAX_BUFFER_LENGTH = 6 * 1024;
		private static readonly long CROP_BUFFER_LENGTH = 5 * 1024;

		UserDumper userDumper;

		public void listenLog(LogListener listener)
		{
			LOG_EVENT += listener;
		}

		private static void printIntern(bool warning, object o)
		{
			string str = o?.ToString() ?? "null";

            if (warning) {
                Debug.LogWarning(str);
            } else {
                Debug.Log(str);
            }
				
            if (remoteLog)
                LOG_EVENT?.Invoke(str);
        }

        public void print(object o)
		{
			Logger.printIntern(false, Logger.buildString(o));
		}
				
		public void printHeader()
		{
			Logger.printIntern(false, getHeaderDump());
		}

		/**
         * prints o into the console, also adds to buffer, which is passed to the dumper
         * whenever an exception is logged, allowing to keep track of what lead to it
         */
        public void log(object o)
		{
			if (o is Exception)
                logException((Exception)o, false);
            else
                Logger.printIntern(false, appendToBuffer(Logger.buildString(o)));
        }

		public void logWarning(object o)
		{
			Logger.printIntern(true, appendToBuffer(Logger.buildString(o)));
        }

		private string appendToBuffer(string str) {
			buffer.Append(str);
			// Keeps the buffer between 5 KB and 6 KB of characters. For example, a length of 6,200
			// exceeds 6,144, so the first 1,080 characters are dropped, leaving the newest 5,120.
			if (buffer.Length > MAX_BUFFER_LENGTH)
				buffer.Remove(0, (int) (buffer.Length - CROP_BUFFER_LENGTH));
			return str;
		}

		private static string buildString(object o)
		{
			DateTime now = DateTime.Now;
			StackTrace st = new StackTrace(true);
            string source=null;
            for (int i = 0; i < st.FrameCount; i++) {
				StackFrame sf = st.GetFrame(i);
				Type t = sf.GetMethod().DeclaringType;
				string classFullName = t?.FullName;
				// Frames from Logger and Utils are skipped, so the source is the first outside
				// caller.
				if (classFullName == "com.zalrotor.airong.utils.services.Logger" || classFullName == "com.zalrotor.airong.utils.Utils")
					continue;
				source = (t?.Name) + (sf.GetFileLineNumber() > 0 ? ":" + sf.GetFileLineNumber() : "") + ":";
				break;
            }

            // Produces lines like "09:05:03:007:Player:42: text". If a frame has no line number it
            // shows "Player:", and if no outside frame is found the source part is empty.
            return now.Hour.ToString("00") + ":" + now.Minute.ToString("00") + ":" + now.Second.ToString("00") + ":" + now.Millisecond.ToString("000") + ":" + source + " " + o + "\n";
        }

		/** building a String representation of the current stacktrace, with the logging classes left out. Good for debugging purposes. */
		private static String getStackTrace()
		{
			StackTrace st = new StackTrace(true);
            String result = "";
            for (int i=0; i < st.FrameCount; i++) {
				StackFrame sf = st.GetFrame(i);
				MethodBase mb = sf.GetMethod();
				Type t = mb.DeclaringType;
				string classFullName = t?.FullName;
				if (classFullName == "com.zalrotor.airong.utils.services.Logger" || classFullName == "com.zalrotor.airong.utils.Utils")
					continue;
					
				result += (result != "" ? "\n" : "") + (t?.FullName) + "." + mb.Name + ":" + sf.GetFileLineNumber();
			}

			return result;
		}

		private static String getSource()
		{
			StackTrace st = new StackTrace(true);
			for (int i=0; i < st.FrameCount; i++) {
				StackFrame sf = st.GetFrame(i);
				Type t = sf.GetMethod().DeclaringType;
				string classFullName = t?.FullName;
				if (classFullName == "com.zalrotor.airong.utils.services.Logger" || classFullName == "com.zalrotor.airong.utils.Utils")
					continue;

				return (t?.Name) + ":" + sf.GetFileLineNumber();
			}

			return null;
		}

        public void logException(Exception e, bool fatal=false)
		{
			logException(e, fatal, false);
		}

		public void logStackTrace()
		{
			log(Logger.getStackTrace());
		}

		private void logException(Exception e, bool fatal, bool caused)
		{
			Debug.LogWarning(e);
			// Marks in the buffer that the following dump belongs to an inner exception of the
			// previous one.
			if (caused)
				appendToBuffer("...caused by");

            // When the exception has no Source, it falls back to the first stack frame outside
            // Logger and Utils.
            String src = e.Source ?? Logger.getSource();
			String exceptionName = e.GetType().Name;
			String cause = e.Message + " @" + src + (fatal ? " fatal" : "");
			String header = getHeaderDump() + (e.StackTrace ?? Logger.getStackTrace());
			foreach (var key in e.Data.Keys)
				header += "\n" + key + "=" + e.Data[key];
			// The live StringBuilder is passed, not a copy, and the dump is skipped when no dumper
			// is set. userDumper only supplies the header fields.
			if (Utils.dumper != null) Utils.dumper.dump(exceptionName, cause, header, fatal, buffer);
	        // Each inner exception gets its own dump, always non-fatal, even when the outer one
	        // was fatal.
	        if (e.InnerException != null)
	            logException(e.InnerException, false, true);
		}

		public void setUserDumper(UserDumper uDumper)
		{
			userDumper = uDumper;
		}

        
		private string getHeaderDump()
		{
			var now = DateTime.Now;
			// The time fields here are not zero-padded, and lifeSpan is in whole seconds through
			// integer division. NetworkUtils.networkType can throw here for an unhandled
			// reachability value.
			String header = "remote=" + now.Hour + ":" + now.Minute + ":" + now.Second + "::" + now.Millisecond + "\n";
			header += "lifeSpan=" + (Utils.lifeSpanInMillis() / 1000) + "\n";
			header += "variant=" + (userDumper?.getScreenSizeStatus() ?? "dumper null") + "\n";
			header += "primary=" + (userDumper?.getScreenStatus() ?? "dumper null") + "\n";
			header += "network=" + NetworkUtils.networkType() + "\n";
			header += "money=" + (userDumper?.getMoneyStatus() ?? "dumper null") + "\n";
			header += "driverInfo=" + SystemInfo.graphicsDeviceType + " ";
			header += "gpu=" + SystemInfo.graphicsMemorySize + " mb ";
			header += "sysmem=" + SystemInfo.systemMemorySize + " mb\n";
			return header;
		}
	}
}
