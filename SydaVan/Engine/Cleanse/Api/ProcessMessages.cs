/*
 * Acts as a static hub between the cleanse engine and its host. The host attaches delegates for
 * audit messages, cancellation checks and progress display. The engine calls these methods, which
 * invoke the delegate when one is set. Audit methods also write the message to NLog whether or not
 * a host listens. The handlers are static fields, so every caller shares one set.
 */
using System;

namespace SydaVan.Engine.Cleanse.Api
{
	public static class ProcessMessages
	{
		private static ApiMessages.AuditMessageReceivedHandler _auditMessageReceived;
		private static ApiMessages.CleanseCancelledHandler _cleanseCancelled;
		private static ApiMessages.ProjectProgressHandler _projectProgressHandler;
		private static ApiMessages.OutputProgressHandler _outputProgressHandler;
		private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

		public static ApiMessages.AuditMessageReceivedHandler AuditMessageReceived
		{
			get { return _auditMessageReceived; }
			set { _auditMessageReceived = value; }
		}
		public static ApiMessages.CleanseCancelledHandler CleanseCancelled
		{
			get { return _cleanseCancelled; }
			internal set { _cleanseCancelled = value; }
		}
		public static ApiMessages.ProjectProgressHandler DisplayProjectProgress
		{
			get { return _projectProgressHandler; }
			set { _projectProgressHandler = value; }
		}
		public static ApiMessages.OutputProgressHandler DisplayOutputProgress
		{
			get { return _outputProgressHandler; }
			set { _outputProgressHandler = value; }
		}
		/// <summary>
		///  If no delegate attached, assume false.
		/// </summary>
		/// <returns></returns>
		public static bool RefreshUserCancelledProcessing()
		{
			bool cancel = false;
			// Copying the delegate to a local first means that a reassignment between the null
			// check and the call cannot make the call use null.
			ApiMessages.CleanseCancelledHandler del = CleanseCancelled;
			if (del is not null)
				del(out cancel);
			return cancel;
		}
		public static void AuditMessageReceivedInfo(string message)
		{
			ApiMessages.AuditMessageReceivedHandler del = AuditMessageReceived;
			// The sender is null because there is no instance behind these static methods.
			if (del is not null)
				del(null, new AuditMessageEventArgs(message));
			// Logging happens even with no delegate attached. A null message is logged as an empty
			// string.
			_log.Info(message ?? "");
		}
		public static void AuditMessageReceivedWarning(string message)
		{
			ApiMessages.AuditMessageReceivedHandler del = AuditMessageReceived;
			if (del is not null)
				del(null, new AuditMessageEventArgs(message));
			_log.Warn(message ?? "");
		}
		public static void AuditMessageReceivedError(string message, Exception except)
		{
			ApiMessages.AuditMessageReceivedHandler del = AuditMessageReceived;
			if (del is not null)
				del(null, new AuditMessageEventArgs(message));
			_log.Error(except, message ?? "");
			Exception ex = except;
			int tabCount = 0;
			// Logs each exception in the InnerException chain with two dots per depth. The outer
			// exception gets no dots, the first inner gets "..", and the second inner gets "....".
			while (ex is not null)
			{
				_log.Error(new string('.', tabCount * 2) + @"| Exception: " + (ex.Message ?? ""));
				ex = ex.InnerException;
				tabCount++;
			}
		}
	}
}
