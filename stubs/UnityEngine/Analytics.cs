// Stand-in for Unity Analytics (a service): each event is logged as a line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log($"Analytics: {customEventName} {string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => $"{p.Key}={p.Value}"))}");
            // Always Ok here; Unity's can report failures such as too many parameters.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log($"Analytics: transaction {productId} {amount} {currency}");
            return AnalyticsResult.Ok;
        }
    }
}
