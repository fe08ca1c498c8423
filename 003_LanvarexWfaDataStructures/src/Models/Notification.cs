/*
 * A status message with category, priority, type and a linked model Guid, plus a lazily created
 * shared Ready notification.
 */
using Lanvarex.Wfa.DataStructures.Properties;
using System;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class Notification {
        private static Notification ready;

        /// <summary>
        /// Built on first read and returned on every later read; since it is one instance, changing
        /// its properties changes it for all callers.
        /// </summary>
        public static Notification Ready {
            get {
                if (ready == null) ready = new Notification() { Message = Resources.ReadyNotification };
                return ready;
            }
        }

        public NotificationCategory Category { get; set; }
        public string CategoryText { get; set; }
        public string Message { get; set; }
        public Guid ModelGuid { get; set; }
        public NotificationPriority Priority { get; set; }
        public NotificationType Type { get; set; }

        public Notification() {
            Category = NotificationCategory.General;
            CategoryText = "";
            Message = "";
            // new Guid() equals Guid.Empty, which here means no model is linked.
            ModelGuid = new Guid();
            Priority = NotificationPriority.Normal;
            Type = NotificationType.Information;
        }
    }
}
