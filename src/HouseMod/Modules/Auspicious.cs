/*
 * Decides once per session whether the local Steam user counts as auspicious, only when the base
 * mod's Seasons reports April Fools and a Steam client instance exists.
 */
using OrographicGambitBaseMod.Modules;

namespace HouseMod.Modules
{
    public static class Auspicious
    {
        public static bool isAprilFools = false;
        public static bool IsAuspiciousEnabled = false;
        public static bool isLocalPlayerAuspicious = false;
        public static ulong localPlayerID = 0;
        static bool hasInitialised = false;

        public static void Init()
        {
            // The guard makes repeated calls do nothing, so the first call fixes every flag for
            // the session, even when it returns early.
            if(hasInitialised)
                return;

            hasInitialised = true;

            isAprilFools = OrographicGambitBaseMod.Modules.Seasons.isAprilFools;

            if (!isAprilFools)
                return;

            if (Facepunch.Steamworks.Client.Instance == null)
                return;

            IsAuspiciousEnabled = true;
            localPlayerID = Facepunch.Steamworks.Client.Instance.SteamId;
            UnityEngine.Debug.LogWarning("[SteamIDTest] " + localPlayerID.ToString());
            isLocalPlayerAuspicious = IsSteamIDAuspicious(localPlayerID);

            UnityEngine.Debug.LogWarning("[IsLocalPlayerAuspicious?] " + isLocalPlayerAuspicious.ToString());
        }

        public static bool IsSteamIDAuspicious(ulong id)
        {
            // Even IDs count as auspicious, so 76 returns true and 77 returns false.
            if(id % 2 == 0)
                return true;

            return false;
        }
    }
}
