using System;

namespace LANNOTRA
{
    public static class EventCenter
    {
        // the host program subscribes to show each report (message, title)
        public static event Action<string, string> Report;

        public static void Raise(string msg, string title)
        {
            // With no subscriber a report is dropped silently.
            if (Report != null)
                Report(msg, title);
        }
    }
}
