// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): every event is logged.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source = 1, Sink = 2 }
    /// <summary>
    /// This stub has no Fail status, which the GameAnalytics SDK's enum offers alongside Start and
    /// Complete.
    /// </summary>
    public enum GAProgressionStatus { Start = 1, Complete = 2 }

    public static class GameAnalytics
    {
        static void Log(string kind, params object[] fields)
        {
            var parts = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
                parts[i] = System.Convert.ToString(fields[i], CultureInfo.InvariantCulture);
            Debug.Log("GameAnalytics " + kind + ": " + string.Join(" ", parts));
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Log("business", currency, amount, itemType, itemId, cartType);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Log("resource", flowType, currency, amount, itemType, itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Log("progression", progressionStatus, progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Log("progression", progressionStatus, progression01, progression02);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Log("design", eventName, eventValue);
        }
    }
}
