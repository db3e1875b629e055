/*
 * Event arguments that hand a TF_LeaseStatus value to event handlers.
 */
using System;

namespace wyDay.TF
{
	public class StatusArgs : EventArgs
	{
		TF_LeaseStatus status;
		public TF_LeaseStatus Status
		{
			get { return status; }
			set { status = value; }
		}
	}
}
