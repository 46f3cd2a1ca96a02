// Stand-in for the Adjust SDK's event tracking (com.adjust.sdk): tracked events are logged.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal double? revenue;
        internal string currency;
        internal readonly List<string> callbackParameters = new List<string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters.Add(key + "=" + value);
        }
    }

    public static class Adjust
    {
        /// <summary>
        /// Only logs; the real SDK sends the event to Adjust's servers.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            string revenue = adjustEvent.revenue.HasValue ? " " + adjustEvent.revenue.Value.ToString(CultureInfo.InvariantCulture) + " " + adjustEvent.currency : "";
            string extra = adjustEvent.callbackParameters.Count > 0 ? " " + string.Join(", ", adjustEvent.callbackParameters) : "";
            Debug.Log("Adjust event: " + adjustEvent.eventToken + revenue + extra);
        }
    }
}
