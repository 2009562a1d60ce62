/*
 * Runs a job on a long-running background task when the time of day falls inside a short window
 * after InvokeStartMoment. It checks once per PollingDelay after an initial StartupDelay. Only
 * TimeOfDay is compared, so the date part of InvokeStartMoment is ignored and the window recurs
 * daily while the loop keeps running. RunOnce ends the loop after the first call, and
 * CancelPollToken ends it at the next check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sydano.Utils
{
    public class SydanoWorkShiftTrigger
    {
        /// <summary>
        /// If left unset, the default token is never cancelled.
        /// </summary>
        public CancellationToken CancelPollToken { get; set; }

        public bool RunOnce
        {
            get => _runOnce;
            set
            {
                _runOnce = value;
            }
        }

        private bool _runOnce = true;

        public DateTime InvokeStartMoment
        {
            get => _invokeStartMoment;
            set
            {
                _invokeStartMoment = value;
            }
        }

        private DateTime _invokeStartMoment = DateTime.Now;

        public DateTime InvokeStopMoment { get; private set; }

        public TimeSpan PollingDelay
        {
            get => _pollingDelay;
            set
            {
                _pollingDelay = value;
            }
        }

        private TimeSpan _pollingDelay = TimeSpan.FromSeconds(1);

        public TimeSpan StartupDelay
        {
            get => _startupDelay;
            set
            {
                _startupDelay = value;
            }
        }

        private TimeSpan _startupDelay = TimeSpan.FromSeconds(1);

        [Obsolete]
        public void Poll(Action callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback is null");
            }

            // Window is from start to start + PollingDelay + 1 s, so one poll always lands in it.
            InvokeStopMoment = InvokeStartMoment + PollingDelay + TimeSpan.FromSeconds(1);
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(StartupDelay);

                while (!CancelPollToken.IsCancellationRequested)
                {
                    if (DateTime.Now.TimeOfDay > InvokeStartMoment.TimeOfDay)
                    {
                        if (DateTime.Now.TimeOfDay < InvokeStopMoment.TimeOfDay)
                        {
                            callback?.Invoke();
                            if (RunOnce)
                            {
                                break;
                            }
                        }
                    }
                    Thread.Sleep(PollingDelay);
                }
            }, TaskCreationOptions.LongRunning);
        }

        public Task ScheduleJob(Action job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job is null");
            }

            // A start of 08:00:00 with a one-second PollingDelay gives a stop of 08:00:02, and the
            // job may run only while the time is strictly between them. The stop is fixed here, so
            // later changes to PollingDelay alter the polling rate but not the window.
            InvokeStopMoment = InvokeStartMoment + PollingDelay + TimeSpan.FromSeconds(1);
            // Returning the task lets callers await the end of the loop. The token is checked only
            // inside the loop, so cancellation completes the task normally rather than marking it
            // cancelled.
            return Task.Factory.StartNew(() =>
            {
                Thread.Sleep(StartupDelay);

                while (!CancelPollToken.IsCancellationRequested)
                {
                    if (DateTime.Now.TimeOfDay > InvokeStartMoment.TimeOfDay)
                    {
                        if (DateTime.Now.TimeOfDay < InvokeStopMoment.TimeOfDay)
                        {
                            job?.Invoke();
                            if (RunOnce)
                            {
                                break;
                            }
                        }
                    }
                    // Cancellation is noticed only after this sleep, so it can take up to one
                    // PollingDelay.
                    Thread.Sleep(PollingDelay);
                }
            }, TaskCreationOptions.LongRunning);
        }

    }
}
