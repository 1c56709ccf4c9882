using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Notification.Core;

namespace CALRIBEX.TELRARA.Notification.Core
{
    /// <summary>
    /// A list used as a queue. Every read and write goes through the same lock, so calls from
    /// several threads do not interleave.
    /// </summary>
    public class NotificationQueue
    {
        Object lockObj;
        List<INotification> notifications;

        /// <summary>
        /// Initializes a NotificationQueue
        /// </summary>
        public NotificationQueue()
        {
            notifications = new List<INotification>();
            lockObj = new Object();
        }


        /// <summary>
        /// Adds a notification at the end of the queue
        /// </summary>
        /// <param name="notification">The notification to enqueue</param>
        public void Enqueue(INotification notification)
        {
            lock (lockObj)
            {
                notifications.Add(notification);
            }
        }

        /// <summary>
        /// Adds a notification at the begining of the queue
        /// </summary>
        /// <param name="notification">The notification to enqueue</param>
        public void EnqueueAtStart(INotification notification)
        {
            lock (lockObj)
            {
                notifications.Insert(0, notification);
            }
        }

        /// <summary>
        /// Adds a notification at the specified position in the queue
        /// </summary>
        /// <param name="notification">The notification to enqueue</param>
        /// <param name="index">The index of the notification to enqueue</param>
        public void EnqueueAt(INotification notification, int index = 0)
        {
            // Insert throws ArgumentOutOfRangeException for an index below 0 or above Count. An
            // index equal to Count appends.
            lock (lockObj)
            {
                notifications.Insert(index, notification);
            }
        }


        /// <summary>
        /// Returns the first notification in the queue, null if there are none.
        /// </summary>
        public INotification Dequeue()
        {
            // Null is not rejected by the Enqueue methods, so a null result does not always mean
            // the queue was empty.
            INotification result = null;

            lock (lockObj)
            {
                // The check, read and removal happen under one lock, so two callers never receive
                // the same item. RemoveAt(0) shifts every remaining item.
                if (notifications.Count > 0)
                {
                    result = notifications[0];
                    notifications.RemoveAt(0);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the count of notifications.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                lock (lockObj)
                {
                    // This is only a snapshot. Other threads may change the count before the
                    // caller uses it.
                    count = notifications.Count;
                }
                return count;
            }
        }
    }
}
