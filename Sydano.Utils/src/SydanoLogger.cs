using System;

namespace Sydano.Logger
{
    /// <summary>
    /// The program's log entry points. Each Log* delegate stays the same, so it can be handed on
    /// as an Action&lt;string&gt;; a window that shows the log subscribes to the *Logged events.
    /// </summary>
    public static class SydanoLogger
    {
        public static event Action<string> DebugLogged;
        public static event Action<string> InfoLogged;
        public static event Action<string> ErrorLogged;

        public static readonly Action<string> LogDebug = message => DebugLogged?.Invoke(message);
        public static readonly Action<string> LogInfo = message => InfoLogged?.Invoke(message);
        public static readonly Action<string> LogError = message => ErrorLogged?.Invoke(message);
    }
}
