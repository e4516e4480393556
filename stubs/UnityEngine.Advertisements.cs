// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be reached here: it
// shows nothing, it logs and counts the ads that the game asks for.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        public static int shown;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool isReady() { return initialized; }

        public static void Show()
        {
            shown++;
            Debug.Log("Advertisement shown");
        }
    }
}
