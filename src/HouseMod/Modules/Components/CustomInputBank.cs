/*
 * Lets an extra weaponSwapSkill button on the same object count toward the input bank's
 * any-button-down check.
 */
using RoR2;

namespace HouseMod.Modules.Components
{
    public class CustomInputBank : UnityEngine.MonoBehaviour
    {
        public InputBankTest.ButtonState weaponSwapSkill;

        internal static bool CheckAnyButtonDownOverrideHook(On.RoR2.InputBankTest.orig_CheckAnyButtonDown orig, InputBankTest self)
        {
            if(orig(self)) return true;

            var myself = self.GetComponent<CustomInputBank>();
            // Unity's bool conversion skips objects without this component.
            if (myself) return myself.weaponSwapSkill.down;

            return false;
        }
    }
}
