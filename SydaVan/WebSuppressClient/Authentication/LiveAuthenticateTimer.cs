/*
 * Wraps a one-shot System.Threading.Timer that invokes Callback once after the given delay; Start
 * reuses and reschedules the timer, and Stop disposes it so the next Start creates a fresh one.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace SydaVan.WebSuppressClient.Authentication
{
    public class LiveAuthenticateTimer : IAuthenticateTimer
    {
        private Timer _timerEvent;
        public TimerCallback Callback { get; set; }

        public bool Start(int dueTime)
        {
            if(this.Callback == null)
            {
                throw new Exception("Callback cannot be null");
            }

            if (_timerEvent == null)
            {
                // Created disabled (-1, -1); Change below arms it, and period -1 keeps it from
                // repeating.
                _timerEvent = new Timer(this.Callback, null, -1, -1);
            }
            this._timerEvent.Change(dueTime, -1);

            return true;
        }

        public void Stop()
        {
            this._timerEvent?.Dispose();
            this._timerEvent = null;
        }
    }
}
