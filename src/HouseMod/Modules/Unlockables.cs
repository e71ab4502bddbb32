/*
 * Holds one assembly-wide static unlockable definition and a registration entry point.
 */
using UnityEngine;

namespace HouseMod.Modules
{
    internal static class Unlockables
    {
        internal static RoR2.UnlockableDef mystMasterySkinDef;

        /// <summary>
        /// The body is empty, so calling this changes no state.
        /// </summary>
        public static void RegisterUnlockables()
        {
        }
    }
}
