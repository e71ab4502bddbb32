/*
 * Builds the skill slots and skill definitions of a survivor body. CreateSkillFamilies gives a
 * prefab four GenericSkill components, each with a new, empty SkillFamily queued for the content
 * pack. The Add methods then append SkillDefs as variants to one slot's family, so
 * CreateSkillFamilies must have run on the same prefab first. CreateSkillDef copies a SkillDefInfo
 * into a new SkillDef and queues it; SkillDefInfo holds the defaults for any field left unset.
 */
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace HouseMod.Modules
{
    internal static class Skills
    {
        internal static void CreateSkillFamilies(GameObject targetPrefab)
        {
            // The prefab must already carry a SkillLocator; otherwise this is null and the first
            // assignment throws.
            SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();

            skillLocator.primary = CreateGenericSkillWithSkillFamily(targetPrefab, "Primary");
            skillLocator.secondary = CreateGenericSkillWithSkillFamily(targetPrefab, "Secondary");
            skillLocator.utility = CreateGenericSkillWithSkillFamily(targetPrefab, "Utility");
            skillLocator.special = CreateGenericSkillWithSkillFamily(targetPrefab, "Special");
        }

        private static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, string familyName)
        {
            GenericSkill skill = targetPrefab.AddComponent<GenericSkill>();
            SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
            // For a prefab named HouseBody this gives HouseBodyPrimaryFamily,
            // HouseBodySecondaryFamily and so on.
            newFamily.name = targetPrefab.name + familyName + "Family";
            // Starts with no variants; AddSkillsToFamily grows the array, so the first SkillDef
            // added becomes variant 0.
            newFamily.variants = new SkillFamily.Variant[0];
            skill._skillFamily = newFamily;

            ContentPacks.skillFamilies.Add(newFamily);
            return skill;
        }

        private static void AddSkillsToFamily(SkillFamily skillFamily, params SkillDef[] skillDefs)
        {
            foreach (SkillDef skillDef in skillDefs)
            {
                // Grows the array by one per SkillDef, keeping argument order. A family with 2
                // variants given 3 defs ends with 5, the new ones at indices 2, 3 and 4.
                int index = skillFamily.variants.Length;
                System.Array.Resize(ref skillFamily.variants, index + 1);
                // Each variant gets a viewable node named by the skill's name token, not a folder
                // and with no parent.
                skillFamily.variants[index] = new SkillFamily.Variant
                {
                    skillDef = skillDef,
                    viewableNode = new ViewablesCatalog.Node(skillDef.skillNameToken, false, null)
                };
            }
        }

        /// <summary>
        /// For a family not made by CreateSkillFamilies. It is queued for the content pack only if
        /// not already listed, so a repeated call does not register it twice; then the defs are
        /// appended.
        /// </summary>
        internal static void AddExtraSkills(GameObject targetPrefab, SkillFamily skillFamily, SkillDef[] skillDefs)
        {
            if (!ContentPacks.skillFamilies.Contains(skillFamily)) ContentPacks.skillFamilies.Add(skillFamily);
            AddSkillsToFamily(skillFamily, skillDefs);
        }

        /// <summary>
        /// Takes a single SkillDef; the secondary, utility and special versions take any number.
        /// </summary>
        internal static void AddPrimarySkill(GameObject targetPrefab, SkillDef skillDef)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().primary.skillFamily, skillDef);
        }

        internal static void AddSecondarySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().secondary.skillFamily, skillDefs);
        }

        internal static void AddUtilitySkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().utility.skillFamily, skillDefs);
        }

        internal static void AddSpecialSkills(GameObject targetPrefab, params SkillDef[] skillDefs)
        {
            AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().special.skillFamily, skillDefs);
        }

        /// <summary>
        /// The name token doubles as the skill name, and the recharge interval is zero. Agile means
        /// the skill is not canceled by sprinting, does not cancel sprinting, and adds the
        /// KEYWORD_AGILE token. Otherwise both cancellations apply and no keyword is shown. Stock
        /// values come from the SkillDefInfo defaults.
        /// </summary>
        internal static SkillDef CreatePrimarySkillDef(SerializableEntityStateType state, string stateMachine, string skillNameToken, string skillDescriptionToken, Sprite skillIcon, bool agile)
        {
            return CreateSkillDef(new SkillDefInfo
            {
                skillName = skillNameToken,
                skillNameToken = skillNameToken,
                skillDescriptionToken = skillDescriptionToken,
                skillIcon = skillIcon,
                activationState = state,
                activationStateMachineName = stateMachine,
                baseRechargeInterval = 0f,
                canceledFromSprinting = !agile,
                cancelSprintingOnActivation = !agile,
                interruptPriority = InterruptPriority.Any,
                keywordTokens = agile ? new string[] { "KEYWORD_AGILE" } : new string[0]
            });
        }

        /// <summary>
        /// Copies every field across, also using skillName as the Unity object name, and queues the
        /// SkillDef. Only defs made before LoadStaticContentAsync reach the game.
        /// </summary>
        internal static SkillDef CreateSkillDef(SkillDefInfo skillDefInfo)
        {
            SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
            skillDef.name = skillDefInfo.skillName;
            skillDef.skillName = skillDefInfo.skillName;
            skillDef.skillNameToken = skillDefInfo.skillNameToken;
            skillDef.skillDescriptionToken = skillDefInfo.skillDescriptionToken;
            skillDef.icon = skillDefInfo.skillIcon;
            skillDef.activationState = skillDefInfo.activationState;
            skillDef.activationStateMachineName = skillDefInfo.activationStateMachineName;
            skillDef.baseMaxStock = skillDefInfo.baseMaxStock;
            skillDef.baseRechargeInterval = skillDefInfo.baseRechargeInterval;
            skillDef.beginSkillCooldownOnSkillEnd = skillDefInfo.beginSkillCooldownOnSkillEnd;
            skillDef.canceledFromSprinting = skillDefInfo.canceledFromSprinting;
            skillDef.forceSprintDuringState = skillDefInfo.forceSprintDuringState;
            skillDef.fullRestockOnAssign = skillDefInfo.fullRestockOnAssign;
            skillDef.interruptPriority = skillDefInfo.interruptPriority;
            skillDef.resetCooldownTimerOnUse = skillDefInfo.resetCooldownTimerOnUse;
            skillDef.isCombatSkill = skillDefInfo.isCombatSkill;
            skillDef.mustKeyPress = skillDefInfo.mustKeyPress;
            skillDef.cancelSprintingOnActivation = skillDefInfo.cancelSprintingOnActivation;
            skillDef.rechargeStock = skillDefInfo.rechargeStock;
            skillDef.requiredStock = skillDefInfo.requiredStock;
            skillDef.stockToConsume = skillDefInfo.stockToConsume;
            skillDef.keywordTokens = skillDefInfo.keywordTokens;

            ContentPacks.skillDefs.Add(skillDef);
            return skillDef;
        }
    }

    /// <summary>
    /// Defaults for CreateSkillDef: the Weapon state machine and one stock that recharges and is
    /// spent one at a time. It restocks fully on assign and is a combat skill that cancels
    /// sprinting. It has a zero recharge interval, and forced sprint and key-press options are off.
    /// </summary>
    internal class SkillDefInfo
    {
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite skillIcon;

        public SerializableEntityStateType activationState;
        public string activationStateMachineName = "Weapon";
        public InterruptPriority interruptPriority = InterruptPriority.Any;

        public int baseMaxStock = 1;
        public float baseRechargeInterval;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;

        public bool beginSkillCooldownOnSkillEnd;
        public bool canceledFromSprinting;
        public bool cancelSprintingOnActivation = true;
        public bool forceSprintDuringState;
        public bool fullRestockOnAssign = true;
        public bool isCombatSkill = true;
        public bool mustKeyPress;
        public bool resetCooldownTimerOnUse;
    }
}
