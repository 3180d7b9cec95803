using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using DalsaVio._Localization;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Writes exceptions and messages to the log file, and shows them as the mode asks.
	/// User messages go to the handlers subscribed to _UserMessageEventHandler.
	/// </summary>
	public sealed class Logger
	{
		public enum eLogMode
		{
			/// <summary>
			/// Written to the debug output and the log file.
			/// </summary>
			Debug,
			/// <summary>
			/// Written to the log file only.
			/// </summary>
			LogFile,
			/// <summary>
			/// Written to the log file and handed to the user message handlers.
			/// </summary>
			UserMessage,
			/// <summary>
			/// Written to the log file and shown in a message box.
			/// </summary>
			MessageBox,
			// Other names the callers use
			KDebug = Debug, Dev = Debug, debug = Debug, tracelog = Debug, stack = Debug, Console = Debug,
			CONSOLE = Debug,
			SILENT = LogFile, LogOnly = LogFile, OnlyLogInFile = LogFile, File = LogFile, FileOnly = LogFile, file = LogFile,
			Logging = LogFile, Log = LogFile, LOG_ONLY = LogFile, KnownFile = LogFile, none = LogFile, nolog = LogFile,
			Ignore = LogFile, Quiet = LogFile, Silent = LogFile, SilentLog = LogFile, NONINTERACTIVE = LogFile, Durable = LogFile,
			ERROR_LOG = LogFile, LOG_ERROR = LogFile, EventLog = LogFile, SQL = LogFile, Network = LogFile, Net = LogFile,
			eLogModeNetwork = LogFile, LogMode = LogFile, WinLogMode = LogFile, Default = LogFile, NORMAL = LogFile, Error = LogFile, LM_PROD_MODE = LogFile, FULL_LOG = LogFile,
			Failure = LogFile,
			NOTIFY = UserMessage, USER = UserMessage, logUser = UserMessage, USER_INFO = UserMessage, USER_MESSAGE = UserMessage, Notification = UserMessage,
			NOTIFY_CLIENT = UserMessage, eUserAndLog = UserMessage,
			LOG_DISPLAY = MessageBox, MODAL = MessageBox, Both = MessageBox, MsgBox = MessageBox, ALL = MessageBox, All = MessageBox,
			POPUP = MessageBox, Popup = MessageBox, popup = MessageBox, PopupBox = MessageBox, eWindows = MessageBox, Windows = MessageBox,
			GUI = MessageBox, Gui = MessageBox, UI = MessageBox, Dialog = MessageBox, Message = MessageBox,
			DISPLAY = MessageBox, Display = MessageBox, UserErrorMessage = MessageBox, Form = MessageBox, WRN_POPUP_DETAIL = MessageBox,
			TraceAndMessageBox = MessageBox, CATCH_USER = MessageBox, LogAndMsgBox = MessageBox, MSG_ONLY = MessageBox, ALL_VISUAL = MessageBox, Messagebox = MessageBox,
			MSGBOX = MessageBox, MESSAGEBOX = MessageBox, LOG_MSGBOX_USER = MessageBox, ExceptionDisplay = MessageBox, eLogMessageBox = MessageBox, LogMsgBox = MessageBox,
			Graphic = MessageBox, messageDialog = MessageBox, ShowExceptionLogDialog = MessageBox, ErrorWindow = MessageBox, eLogWithMessageBox = MessageBox, ToMessageBox = MessageBox,
			Show = MessageBox, MODE_MSGBOX = MessageBox, LogModeMsgBox = MessageBox, Interactive = MessageBox, Visible = MessageBox, ShowOnUser = MessageBox,
			ForceMsgBox = MessageBox, ForceDisplayDetails = MessageBox, ExceptionAndCodeLocation = MessageBox, BOX = MessageBox, AutoBox = MessageBox, AskMode = MessageBox,
			e_LOG_MESSAGE_BOX = MessageBox, Universal = MessageBox, AUTO = MessageBox
		}

		private static Logger _Instance = new Logger();
		private readonly object _lock = new object();
		private string _FileName = Path.Combine(Path.GetTempPath(), "DalsaVio.log");
		private eLogMode _DefaultMode = eLogMode.MessageBox;

		public event UserMessageEventHandler _UserMessageEventHandler;

		private Logger()
		{
		}

		public static Logger Instance
		{
			get { return _Instance; }
		}

		/// <summary>
		/// Path of the log file.
		/// </summary>
		public string FileName
		{
			get { return _FileName; }
		}

		/// <summary>
		/// Sends the log to fileName (a relative name is taken in the temporary folder) and makes
		/// mode the one ShowException uses when none is given.
		/// </summary>
		public void Create(string fileName, eLogMode mode)
		{
			_FileName = Path.Combine(Path.GetTempPath(), fileName);
			_DefaultMode = mode;
		}

		public void ShowException(Exception ex)
		{
			ShowException(ex, _DefaultMode, true);
		}

		public void ShowException(Exception ex, bool translate)
		{
			ShowException(ex, _DefaultMode, translate);
		}

		public void ShowException(Exception ex, eLogMode mode)
		{
			ShowException(ex, mode, true);
		}

		/// <summary>
		/// Logs ex and shows it as mode asks. With translate the message is looked up in the
		/// string tables; args fill its {n} places.
		/// </summary>
		public void ShowException(Exception ex, eLogMode mode, bool translate, params object[] args)
		{
			if (ex == null)
				return;
			string message = translate ? Messages.GetString(ex.Message, true) : ex.Message;
			if (args != null && args.Length > 0)
				message = String.Format(CultureInfo.CurrentCulture, message, args);

			Write("Exception", message + Environment.NewLine + ex);
			switch (mode)
			{
				case eLogMode.Debug:
					Debug.WriteLine(ex.ToString());
					break;
				case eLogMode.UserMessage:
					RaiseUserMessage(message, eMessageSeverity.Error);
					break;
				case eLogMode.MessageBox:
					MessageBox.Show(message, Messages.Instance.Company, MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
			}
		}

		public void LogUserMessage(string message)
		{
			LogUserMessage(message, eMessageSeverity.Error);
		}

		/// <summary>
		/// Logs message and hands it to the subscribed handlers.
		/// </summary>
		public void LogUserMessage(string message, eMessageSeverity severity)
		{
			Write("Message " + (int)severity, message);
			RaiseUserMessage(message, severity);
		}

		public void OutputDebug(string format, params object[] args)
		{
			string message = args == null || args.Length == 0 ? format : String.Format(CultureInfo.InvariantCulture, format, args);
			Debug.WriteLine(message);
			Write("Debug", message);
		}

		public static void OutputRelease(string format, params object[] args)
		{
			string message = args == null || args.Length == 0 ? format : String.Format(CultureInfo.InvariantCulture, format, args);
			Trace.WriteLine(message);
			Instance.Write("Release", message);
		}

		public static void LogException(Exception ex)
		{
			Instance.ShowException(ex, eLogMode.LogFile, false);
		}

		private void RaiseUserMessage(string message, eMessageSeverity severity)
		{
			UserMessageEventHandler handler = _UserMessageEventHandler;
			if (handler != null)
				handler(new UserMessageEventArgs((int)severity, message));
		}

		/// <summary>
		/// A log that can't be written is not reported.
		/// </summary>
		private void Write(string kind, string message)
		{
			try
			{
				lock (_lock)
				{
					File.AppendAllText(_FileName, String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, kind, message, Environment.NewLine));
				}
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
		}
	}
}
