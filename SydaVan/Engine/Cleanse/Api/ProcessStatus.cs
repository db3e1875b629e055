/*
 * Holds a process status, error message and exception that several threads may read and write,
 * each behind its own lock. BeginPosting resets all three at the start of a posting run.
 */
using System;

namespace SydaVan.Engine.Cleanse.Api
{
	public class ProcessStatus
	{
		// Super hardened thread safe object for .net framework 4.5
		readonly object _monitorStatus = new object();
		readonly object _monitorErrorMessage = new object();
		readonly object _monitorExceptionClass = new object();
		private ProcessEnum _status;
		private string _errorMessage;
		private Exception _exception;

		public ProcessEnum Status
		{
			get { lock (_monitorStatus) { return _status; } }
			set { lock (_monitorStatus) { _status = value; } }
		}

		public string ErrorMessage
		{
			get { lock (_monitorErrorMessage) { return _errorMessage; } }
			set { lock (_monitorErrorMessage) { _errorMessage = value; } }
		}

		public Exception ExceptionClass
		{
			get { lock (_monitorExceptionClass) { return _exception; } }
			set { lock (_monitorExceptionClass) { _exception = value; } }
		}

		/// <summary>
		/// Set defaults for when a process starts
		/// </summary>
		internal void BeginPosting()
		{
			// The three setters take separate locks, so another thread may see InProgressPosting
			// while the previous error message or exception is still set.
			Status = ProcessEnum.InProgressPosting;
			ErrorMessage = null;
			ExceptionClass = null;
		}
	}
}
