// Stand-in of UnityEngine.Analytics: a custom event is written to the log.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only logs; Unity's sends events to its service and returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName)
        {
            Debug.Log("[Analytics] " + customEventName);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> fields = new List<string>();
            if (eventData != null)
                foreach (KeyValuePair<string, object> field in eventData)
                    fields.Add(field.Key + "=" + field.Value);
            Debug.Log("[Analytics] " + customEventName + " {" + string.Join(", ", fields) + "}");
        }
    }
}
