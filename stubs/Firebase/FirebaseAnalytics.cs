// Stand-in for Firebase Analytics, which is not rebuilt: each event is logged.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Debug.Log("Firebase: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
