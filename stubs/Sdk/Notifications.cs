// Stand-in for the local notifications plugin (Unity Mobile Notifications): logs what the device would schedule or cancel.
using System;
using UnityEngine;

namespace Unity.Notifications
{
    public static class LocalNotifications
    {
        static int lastId;

        public static int Schedule(string text, DateTime fireTime)
        {
            lastId++;
            Debug.Log("Notification " + lastId + " scheduled for " + fireTime.ToString("u") + ": " + text);
            return lastId;
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications cancelled");
        }
    }
}
