// Stands in for the Unity Ads service (UnityEngine.Advertisements), which is not rebuilt:
// an ad is always ready, and showing one only prints that it was shown.
namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Unity's IsReady can be false; this stub always returns true.
    /// </summary>
    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static void Show() { System.Console.WriteLine("ad shown"); }
    }
}
