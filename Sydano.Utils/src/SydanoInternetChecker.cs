/*
 * Tests internet reachability by pinging a fixed list of public hosts, either once on demand or
 * repeatedly on a thread-pool timer. The background path stores each result in
 * ConnectedToInternet. That property raises PropertyChanged only when the value flips, so
 * subscribers see transitions rather than every poll.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Sydano.Utils
{
    /// <summary>
    /// Internet connectivity utility
    /// </summary>
    public sealed class SydanoInternetChecker : INotifyPropertyChanged
    {
        private static readonly string[] Hosts = new[] { "aliyun.com", "cloud.tencent.com", "azure.microsoft.com", "aws.amazon.com" };
        private static readonly int PingTimeoutMilliseconds = 1000;

        /// <summary>
        /// Checks internet connectivity once
        /// </summary>
        public static async Task<bool> CheckInternetConnectionAsync()
        {
            // Hosts are tried in order and the first successful reply ends the search, so false
            // comes only after every host has failed or timed out at 1000 ms each.
            foreach (var host in Hosts)
            {
                var ping = new Ping();
                try
                {
                    // Exceptions such as a failed name lookup are swallowed, and the next host is
                    // tried.
                    var reply = await ping.SendPingAsync(host, PingTimeoutMilliseconds);
                    if (reply.Status == IPStatus.Success)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    ping?.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Internet connected boolean
        /// </summary>
        public bool ConnectedToInternet
        {
            get => _connectedToInternet;
            private set
            {
                if (value != _connectedToInternet)
                {
                    _connectedToInternet = value;
                    RaisePropertyChanged(nameof(ConnectedToInternet));
                }
            }
        }
        private bool _connectedToInternet;

        /// <summary>
        /// Continuously check internet connection in the background thread_isRunning can indicate whether background thread is running
        /// </summary>
        public void CheckInternetConnectionInBackground(int waitTimeInMilliSeconds)
        {
            // A second call while running returns at once, so the first interval stays in effect.
            if (Volatile.Read(ref _isRunning))
            {
                return;
            }

            Volatile.Write(ref _isRunning, true);
            // The timer is created stopped and then started with a due time of zero, so the first
            // check runs immediately and later ones every waitTimeInMilliSeconds. Holding it in a
            // field keeps it alive.
            _timer = new Timer(CheckConnection, null, Timeout.Infinite, Timeout.Infinite);
            _timer.Change(0, waitTimeInMilliSeconds);

        }

        /// <summary>
        /// Connectivity checker function
        /// </summary>
        private async void CheckConnection(object state)
        {
            // This runs on a timer thread, so PropertyChanged subscribers are called off the
            // thread that started the checks.
            ConnectedToInternet = await CheckInternetConnectionAsync();
        }
        private bool _isRunning;
        private Timer _timer;

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
