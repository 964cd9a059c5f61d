// Stand-in for the Firebase Analytics service: prints the events.
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Prints each logged event instead of sending it.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("[Firebase Analytics] " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("[Firebase Analytics] " + name + " (" + parameterName + " = " + parameterValue + ")");
        }
    }
}
