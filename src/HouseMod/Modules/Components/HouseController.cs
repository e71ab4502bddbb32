/*
 * Caches the character body, child locator and character model of the object it sits on, and 0.2
 * seconds after waking compares the body's primary skill name token against a fixed token.
 */
using UnityEngine;
using RoR2;
using EntityStates.Engi.EngiWeapon;
using EntityStates;
using static UnityEngine.UI.GridLayoutGroup;

namespace HouseMod.Modules.Components
{
    public class HouseController : MonoBehaviour
    {
        private CharacterBody characterBody;
        private CharacterModel model;
        private ChildLocator childLocator;

        // Called by unity
        private void Awake()
        {
            this.characterBody = base.gameObject.GetComponent<CharacterBody>();
            this.childLocator = base.gameObject.GetComponentInChildren<ChildLocator>();
            this.model = base.GetComponentInChildren<CharacterModel>();

            // Invoke calls CheckWeapon by name once after a 0.2 second delay, so renaming that
            // method breaks this call without a compile error.
            base.Invoke("CheckWeapon", 0.2f);
        }

        private void CheckWeapon()
        {
            if (this.characterBody.skillLocator.primary.skillDef.skillNameToken == "VALRODOR_HOUSE_BODY_PRIMARY_PUNCH_NAME")
            {
            }
        }
    }
}
