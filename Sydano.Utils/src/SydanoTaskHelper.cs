/*
 * Extension methods that attach a continuation to a task which runs only if the task faults. Each
 * returns the original task rather than the continuation, so calls can be chained. The handlers
 * either observe the exception, end the process, break into a debugger or log it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sydano.Utils
{
    public static class SydanoTaskHelper
    {
        public static Task IgnoreExceptions(this Task task)
        {
            // Reading Exception marks it as observed, so it is not later reported as an unobserved
            // task exception.
            task.ContinueWith(t => { var _ = t.Exception; }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }

        public static Task FailFastOnException(this Task task)
        {
            // FailFast ends the process at once, without running pending finally blocks or
            // finalizers.
            task.ContinueWith(t => Environment.FailFast("Task faulted", t.Exception), TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }

        public static Task BreakOnException(this Task task)
        {
            task.ContinueWith(t => System.Diagnostics.Debugger.Break(), TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }

        /// <summary>
        /// If Log is null, the fault is not written anywhere.
        /// </summary>
        public static Task LogOnException(this Task task, Action<string> Log, bool ignoreException = false)
        {
            task.ContinueWith(t =>
            {
                Log?.Invoke($"Task faulted: Id={t.Id}, Exception={t.Exception}");
                if (ignoreException)
                {
                    var _ = t.Exception;
                }
            }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }

        /// <summary>
        /// Use LogAndExitOnException(Log,flushLoggerCallback) instead.
        /// </summary>
        [Obsolete]
        public static Task LogAndExitOnException(this Task task, Action<string> Log)
        {
            task.ContinueWith(t =>
            {
                Log?.Invoke($"Task faulted: Id={t.Id}, Exception={t.Exception}");
                // The fixed one-second pause gives an asynchronous logger time to write before
                // FailFast ends the process.
                Thread.Sleep(1000);
                Environment.FailFast("Task faulted", t.Exception);
            }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }

        public static Task LogAndExitOnException(this Task task, Action<string> Logger, Action flushLoggerCallback)
        {
            task.ContinueWith(t =>
            {
                Logger?.Invoke($"Task faulted: Id={t.Id}, Exception={t.Exception}");
                // The flush callback runs synchronously before FailFast, so buffered log output is
                // written before the process ends.
                flushLoggerCallback?.Invoke();
                Environment.FailFast("Task faulted", t.Exception);
            }, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion);
            return task;
        }
    }
}
