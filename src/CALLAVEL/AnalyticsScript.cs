/*
 * Forwards events to Firebase Analytics, with or without one string parameter, only while the
 * static isEnabled flag holds; it starts true and nothing in this class changes it.
 */
using UnityEngine;
using Firebase.Analytics;

namespace CALLAVEL
{
	public static class AnalyticsScript
	{
		private static bool isEnabled = true;

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			if (isEnabled)
            {
                FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
		}

		public static void LogEvent(string name)
		{
			if (isEnabled)
            {
                FirebaseAnalytics.LogEvent(name);
            }
		}
	} 
}
