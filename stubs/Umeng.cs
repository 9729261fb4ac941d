// Stand-in for the Umeng analytics SDK: session events are logged.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause()
        {
            Debug.Log("Umeng.Analytics.onPause");
        }

        public static void onResume()
        {
            Debug.Log("Umeng.Analytics.onResume");
        }

        public static void onKillProcess()
        {
            Debug.Log("Umeng.Analytics.onKillProcess");
        }
    }
}
