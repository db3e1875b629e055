/*
 * Timer contract with a settable TimerCallback, a bool-returning Start that takes a due time, and
 * Stop.
 */
using System.Threading;

namespace SydaVan.WebSuppressClient.Authentication
{
    public interface IAuthenticateTimer
    {
        TimerCallback Callback { get; set; }

        bool Start(int dueTime);
        void Stop();
    }
}
