/*
 * Shows the wait cursor until the WPF dispatcher next becomes idle. SetBusyState sets the override
 * cursor and starts a zero-interval timer at ApplicationIdle priority. The timer's first tick
 * clears the cursor and stops the timer, and calls made while already busy change nothing.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    public static class UIServices
    {
        static bool IsBusy;

        public static void SetBusyState()
        {
            SetBusyState(true);
        }

        static void SetBusyState(bool busy)
        {
            if (busy != IsBusy)
            {
                IsBusy = busy;
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;

                if (IsBusy)
                {
                    // This constructor starts the timer immediately.
                    new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, Application.Current.Dispatcher);
                }
            }
        }

        static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var dispatcherTimer = sender as DispatcherTimer;
            if (dispatcherTimer != null)
            {
                SetBusyState(false);
                dispatcherTimer.Stop();
            }
        }
    }
}
