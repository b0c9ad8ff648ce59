namespace GarriVel.AlienFX.Controller
{
    using System;
    using System.Linq;
    using System.Threading;
    using GarriVel.AlienFX.Tools;
    using GarriVel.Tools;
    using Microsoft.Win32;

    /// <summary>
    /// The controller's signals from other programs, as named events: the controller enabled or disabled, go dark
    /// entered or left, the configuration updated; and unread mail, from the count that mail programs keep under
    /// UnreadMail, while the events are monitored.
    /// </summary>
    public class EventManager
    {
        private const int MailPollInterval = 5000;
        private static Timer mailTimer;
        private static int unreadMail;

        private readonly NamedEvent[] namedEvents =
        {
            new NamedEvent("ENABLE_CONTROLLER", true, false),
            new NamedEvent("DISABLE_CONTROLLER", true, false),
            new NamedEvent("ENTER_GODARK", true, false),
            new NamedEvent("EXIT_GODARK", true, false),
            new NamedEvent("CONFIGURATION_UPDATED", true, false)
        };
        private readonly ManualResetEvent stop = new ManualResetEvent(false);

        public event OnNewEmailEventHandler NewEmail;
        public event OnNewEmailEventHandler NoEmails;
        public event RefreshControllerStatusHandler RefreshControllerStatus;
        public event System.Action<bool> SetGoDarkStatus;
        public event System.Action ConfigurationUpdated;

        public EventManager()
        {
            new Thread(listen) { IsBackground = true, Name = "EventManager" }.Start();
        }

        /// <summary>
        /// Starts watching the unread mail.
        /// </summary>
        public void StartMonitoringEvents()
        {
            StopMonitoringEMail();
            unreadMail = 0;
            mailTimer = new Timer(state => checkMail(), null, 0, MailPollInterval);
        }

        public void StopMonitoringEvents()
        {
            StopMonitoringEMail();
        }

        /// <summary>
        /// Stops listening to the named events as well.
        /// </summary>
        public void StopMonitoring()
        {
            StopMonitoringEvents();
            stop.Set();
        }

        public static void StopMonitoringEMail()
        {
            if (mailTimer != null)
                mailTimer.Dispose();
            mailTimer = null;
        }

        private void listen()
        {
            WaitHandle[] handles = namedEvents.Select(namedEvent => (WaitHandle)namedEvent.Handle).Concat(new[] { stop }).ToArray();
            while (true)
            {
                int signalled = WaitHandle.WaitAny(handles);
                if (signalled == namedEvents.Length)
                    return;
                namedEvents[signalled].Handle.Reset();
                switch (signalled)
                {
                    case 0:
                    case 1:
                        if (RefreshControllerStatus != null)
                            RefreshControllerStatus(signalled == 0);
                        break;
                    case 2:
                    case 3:
                        if (SetGoDarkStatus != null)
                            SetGoDarkStatus(signalled == 2);
                        break;
                    default:
                        if (ConfigurationUpdated != null)
                            ConfigurationUpdated();
                        break;
                }
            }
        }

        /// <summary>
        /// Tells once when unread mail arrives and once when none is left of it.
        /// </summary>
        private void checkMail()
        {
            int count = 0;
            using (RegistryKey accounts = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\UnreadMail"))
            {
                if (accounts != null)
                    foreach (string account in accounts.GetSubKeyNames())
                        using (RegistryKey key = accounts.OpenSubKey(account))
                            count += Convert.ToInt32(key.GetValue("MessageCount", 0));
            }
            if (count > 0 && unreadMail == 0 && NewEmail != null)
                NewEmail();
            else if (count == 0 && unreadMail > 0 && NoEmails != null)
                NoEmails();
            unreadMail = count;
        }
    }
}
