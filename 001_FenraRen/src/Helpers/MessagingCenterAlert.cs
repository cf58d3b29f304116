/*
 * Carries an alert's title, message and cancel label, plus an action held in OnCompleted, as one
 * settable object.
 */
using System;

namespace FenraRen.Helpers
{
    public class MessagingCenterAlert
    {
        public static void Init()
        {
            var initTime = DateTime.UtcNow;
        }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Cancel { get; set; }

        public System.Action OnCompleted { get; set; }
    }
}
