// Stand-in for the push-notification service: it starts and keeps the handler; no notification arrives here.
using System;

public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static Builder StartInit(string appId) { return new Builder { appId = appId }; }

    public class Builder
    {
        internal string appId;
        NotificationOpened notificationOpened;

        public Builder HandleNotificationOpened(NotificationOpened handler) { notificationOpened = handler; return this; }

        public void EndInit()
        {
            // EndInit only prints a line here; the real SDK registers the device for
            // notifications.
            Console.WriteLine("OneSignal started for " + appId + (notificationOpened != null ? " with a notification handler" : ""));
        }
    }
}

public class OSNotificationOpenedResult { }
