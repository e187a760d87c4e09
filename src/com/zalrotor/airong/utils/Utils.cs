/*
 * Static entry point used across the app, holding a global string-keyed property bag, one shared
 * Logger, and app-lifetime timing. init hooks Unity's threaded log callback and the AppDomain
 * unhandled-exception event into the logger and hands it the user dumper. The print, log and
 * warning helpers print each argument separately, and a null params array prints "null". The error
 * helpers wrap text in ZalrotorException so it follows the exception-dump path.
 * notifyAppDeactivate and notifyAppActivate bracket pauses so that lifeSpanInMillis leaves out
 * time spent in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils.services;
using UnityEngine;
using Logger = com.zalrotor.airong.utils.services.Logger;

namespace com.zalrotor.airong.utils
{
	public abstract class Utils
	{
		public static readonly Dictionary<string, object> PROPS = new Dictionary<string, object>();
		
		public static Dumper dumper { get; set; }

		private static readonly Logger logger = new Logger();

		public static void listenLog(Logger.LogListener listener)
		{
			logger.listenLog(listener);
		}

		public static void init(UserDumper uDumper)
		{
            // Only non-Log messages are forwarded, because log itself ends in Debug.Log with
            // LogType.Log. This filter keeps the handler from feeding its own output back into
            // itself.
            Application.logMessageReceivedThreaded += appLogHandler;
            AppDomain.CurrentDomain.UnhandledException += appNativeLogHandler;

			logger.setUserDumper(uDumper);
		}

        private static void appLogHandler(string content, string stackTrace, LogType type)
		{
			if (type != LogType.Log)
				log(content);
		}

        private static void appNativeLogHandler(object sender, UnhandledExceptionEventArgs args)
		{
			// The cast assumes the unhandled object is an Exception; any other object throws
			// InvalidCastException here.
			var e = (Exception) args.ExceptionObject;
			log(e.Message+" "+e.StackTrace);
		}

		public static object put(string key, object value)
		{
			// Returns the value the key held before this write, or null if the key was new.
			var old = PROPS.ContainsKey(key) ? PROPS [key] : null;
            PROPS [key] = value;
			return old;
        }
        
        public static object get(string key)
		{
            if (PROPS.ContainsKey(key))
                return PROPS[key];
            throw new ZalrotorException("key not found:"+key);
        }
        
        public static string asStringOrNull(string key)
		{
            if (PROPS.ContainsKey(key))
                return PROPS[key] as string;
            return null;
        }
        
        /// <summary>
        /// Returns "" only when the key is missing. A key that is present but holds a non-string
        /// still yields null through the as cast.
        /// </summary>
        public static string asStringOrEmpty(string key)
		{
            if (PROPS.ContainsKey(key))
                return PROPS[key] as string;
            return "";
        }
        
        public static string asString(string key)
		{
            return get(key) as string;
        }

		public static int asInt(string key)
		{
			// This is an unboxing cast, so the stored value must be a boxed int. A stored long or
			// string throws InvalidCastException.
			return (int) get(key);
        }

		public static List<T> GetArrayResult<T>(object result)
		{
			return ((System.Collections.IEnumerable) result).Cast<T>().ToList();
		}
        
        public static void print(params object[] o)
		{
            if (o == null) logger.print("null");
            else foreach (var t in o) logger.print(t);
        }

		public static void printHeader()
		{
			logger.printHeader();
		}
		
		public static void assert(object o)
		{
            assert(o != null);
		}
        
        public static void assert(bool condition)
		{
            if (!condition) throw new ZalrotorException();
        }
        
        public static void logWarning(params object[] o)
		{
            if (o == null) logger.logWarning("null");
            else foreach (var t in o) logger.logWarning(t);
        }
        
        public static void LogWarning(params object[] o)
		{
			logWarning(o);
        }

        public static void log(params object[] o)
		{
            if (o == null) logger.log("null");
            else foreach (var t in o) logger.log(t);
        }
        
        public static void Log(params object[] o)
		{
			log(o);
        }

        public static void logStackTrace()
		{
			logger.logStackTrace();
		}
        
        public static void logError(Exception e, bool fatal = false)
		{
			logger.logException(e, fatal);
        }
        
        public static void logError(String msg, bool fatal = false)
		{
			logError(new ZalrotorException(msg), fatal);
		}

		public static void LogError(String msg, bool fatal = false)
		{
			logError(new ZalrotorException(msg), fatal);
		}

        public static void notifyAppActivate()
		{
            // An activate with no recorded deactivate is ignored. Resetting to 0 marks the app as
            // active again, so a repeated activate adds nothing.
            if (deactivatedTimestamp <= 0) return;
            deactivatedMillis += (timestamp() - deactivatedTimestamp);
            deactivatedTimestamp = 0;
        }
        
        public static void notifyAppDeactivate()
		{
            deactivatedTimestamp = timestamp();
        }

        public static int lifeSpanInMillis()
		{
            // Elapsed time since start minus the paused time. While still deactivated, the current
            // pause is subtracted too. Example: 10,000 ms since start, 3,000 ms of earlier pauses,
            // and paused again for 2,000 ms gives 5,000. The int cast only holds up to
            // int.MaxValue ms, about 24.8 days.
            return (int) (deactivatedTimestamp > 0 ? timestamp() - getTime(start) - deactivatedMillis - (timestamp() - deactivatedTimestamp) : timestamp() - getTime(start) - deactivatedMillis);
        }

        private static double getTime(DateTime date)
        {
            // Uses the same reference DateTime as timestamp, so the reference cancels out in
            // lifeSpanInMillis, which only uses differences.
            return (date - new DateTime(1970, 1, 1, 8, 00, 00, DateTimeKind.Local)).TotalMilliseconds;
        }

		public static double timestamp()
		{
			return (DateTime.Now - new DateTime(1970, 1, 1, 8, 00, 00, DateTimeKind.Local)).TotalMilliseconds;
        }

        /// <summary>
        /// Total milliseconds of finished pauses. deactivatedTimestamp holds the start of the
        /// current pause, or 0 when active.
        /// </summary>
        private static double deactivatedMillis;
        private static double deactivatedTimestamp;
        /// <summary>
        /// Captured when the Utils type is initialized, and serves as the zero point for
        /// lifeSpanInMillis.
        /// </summary>
        private static readonly DateTime start = DateTime.Now;
    }
}
