/*
 * Routes log messages, each tagged with one of the module names declared here, through one private
 * writer, so every output decision is made in WriteDebug.
 */
using System;
using System.Diagnostics;

using WelraRo;


namespace WelraRo
{
	public class CQLogger
	{
		public static readonly string Audience = "TalsaLixAudience";
		public static readonly string Application = "TalsaLixApplication";
		public static readonly string Data = "TalsaLixData";
		public static readonly string Downloads = "TalsaLixDownloads";
		public static readonly string Video = "TalsaLixVideo";
		public static readonly string CueLights = "TalsaLixCueLights";
		public static readonly string LicenceManager = "TalsaLixLicenceManager";
		public static readonly string Exception = "TalsaLixException";
		public static readonly string Studio = "TalsaLixStudio";
		public static readonly string Trainer = "MelbeNix";
		public static readonly string Timers = "TalsaLixTimers";
		public static readonly string CueValidator = "TalsaLixCueValidator";
		public static readonly string ErrorHandling = "TalsaLixErrorHandling";
		public static readonly string CueTable = "TalsaLixCueTable";
		public static readonly string ShowReport = "TalsaLixShowReport";
		public static readonly string EventHandler = "TalsaLixEventHandler";
		public static readonly string Testing = "TalsaLixTesting";
		public static readonly string Player = "Player";

		/// <summary>
		/// Built during type initialisation from CQGlobals.TalsaLixDataPath, so CQGlobals must
		/// initialise without error before any logging call.
		/// </summary>
		static readonly string filename = CQGlobals.TalsaLixDataPath+"\\talsalix.log";

		
		public static void Debug(String message, String module)
		{
			WriteDebug(message, module);
		}
		
		/// <summary>
		/// Messages given no module are tagged as Data.
		/// </summary>
		public static void Debug(String message)
		{
			Debug(message, Data);
		}

		/// <summary>
		/// Writes the message and the stack trace as two separate entries under the Exception
		/// module; the trace is null for an exception that was never thrown.
		/// </summary>
		public static void ApplicationException(Exception e)
		{
			WriteDebug(e.Message, Exception);
			WriteDebug(e.StackTrace, Exception);
		}

		private static void WriteDebug(String message, String module)
		{
		}
	}
}
