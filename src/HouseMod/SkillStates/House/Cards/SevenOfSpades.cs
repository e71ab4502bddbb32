/*
 * Implements a card that shows Piercing as the next roulette shot on enter. On activation, the
 * server grants two random beneficial timed buffs plus the card's own Spades buff. The random
 * buffs come from a fixed list of base-game buffs or from the whole BuffCatalog, depending on a
 * config value. Buffs whose names appear in filteredBuffsStrings are excluded through a lazily
 * built filter list. If the rerolls cannot find a permitted buff, it falls back to Lucky7buff.
 */
using EntityStates;
using UnityEngine.Networking;
using RoR2;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;
using static RoR2.RoR2Content.Buffs;


namespace HouseMod.SkillStates.House.Cards
{
    class SevenOfSpades : BaseCardSkill
    {
        private static int numberOfbuffs = 2;
        private static int numberOfRolls = 7;
        public static float buffDuration = 10f; //sole spot giving duration
        /// <summary>
        /// Buff names compared against BuffDef.name. They must be assigned before filteredBuffs is
        /// first read, because ApplyFilter iterates over them.
        /// </summary>
        public static string[] filteredBuffsStrings;
        private static System.Collections.Generic.List<BuffDef> _filteredBuffs;
        /// <summary>
        /// Built on first access and cached after that. Calling ApplyFilter again rebuilds it, for
        /// example after filteredBuffsStrings changes.
        /// </summary>
        public static System.Collections.Generic.List<BuffDef> filteredBuffs
        {
            get
            {
                if (_filteredBuffs != null)
                {
                    return _filteredBuffs;
                }
                ApplyFilter();
                return _filteredBuffs;
            }
        }

        /// <summary>
        /// Keeps each catalog buff whose name matches one of the filter strings. The break stops a
        /// buff from being added twice when a name is listed more than once.
        /// </summary>
        public static void ApplyFilter()
        {
            _filteredBuffs = new System.Collections.Generic.List<BuffDef>();
            var buffDefs = BuffCatalog.buffDefs;
            foreach (BuffDef buffDefInstance in buffDefs)
            {
                foreach (var s in filteredBuffsStrings)
                {
                    if (buffDefInstance.name == s)
                    {
                        _filteredBuffs.Add(buffDefInstance);
                        break;
                    }
                }
            }
            foreach (BuffDef bd in filteredBuffs)
            {
                Debug.Log("Successfully Filtered " + bd.name);
            }
        }
        /// <summary>
        /// Source list used when Config.SpadesVanilla is on. Its entries still go through the
        /// debuff and filter checks in OnActivate.
        /// </summary>
        private BuffDef[] vanillaBuffs = new BuffDef[] {
            AffixBlue,
            AffixHaunted,
            AffixHauntedRecipient,
            AffixLunar,
            AffixPoison,
            AffixRed,
            AffixWhite,
            ArmorBoost,
            AttackSpeedOnCrit,
            BugWings,
            Cloak,
            CloakSpeed,
            CrocoRegen,
            ElementalRingsReady,
            Energized,
            EngiShield,
            FullCrit,
            HiddenInvincibility,
            Immune,
            Intangible,
            LaserTurbineKillCharge,
            LifeSteal,
            MedkitHeal,
            LunarShell,
            NoCooldowns,
            PowerBuff,
            SmallArmorBoost,
            TeamWarCry,
            TeslaField,
            TonicBuff,
            Warbanner,
            WarCryBuff,
            WhipBoost
        };
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.PositiveCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepPositive;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardSpades;
            cardActivationSFX = "HouseCard_Spades";
            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Piercing; //spades tell you what bullet comes next

                if (base.characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }
        }
        public override void OnActivate()
        {
            base.OnActivate();

            if (NetworkServer.active)
            {
                // A new System.Random is created on each activation. This draw is separate from
                // the passive manager's random source.
                System.Random r = new System.Random();
                
                BuffDef[] sourceBuffs;
                if (Modules.Config.SpadesVanilla.Value)
                {
                    sourceBuffs = vanillaBuffs;
                }
                else
                {
                    sourceBuffs = BuffCatalog.buffDefs;
                }
                // Runs once per buff granted, twice with numberOfbuffs at 2. The same buff can be
                // picked both times.
                for (int n = numberOfbuffs; n > 0; n--)
                {
                    BuffDef buffInstance = Modules.Buffs.Lucky7buff; //fall back to prevent player sabotage with altFiles

                    // Tries up to numberOfRolls (7) draws per buff. A debuff or a filtered buff
                    // just moves on to the next draw.
                    for (int i = numberOfRolls; i>0; i--)
                    {
                        buffInstance = sourceBuffs[r.Next(sourceBuffs.Length)];
                        if (!buffInstance.isDebuff)
                        {
                            bool permitted = true;
                            foreach (BuffDef bd in filteredBuffs) { if(bd == buffInstance) {
                                    permitted = false;
                                    Debug.Log("[HouseMessage] Spades skipped: ''" + buffInstance.name + "'' due to filters, and will reroll"); } }
                            if (!permitted) { continue; }
                            // Setting i to 0 ends the loop, keeping the first draw that is neither
                            // a debuff nor filtered.
                            i = 0;
                        }
                    }
                    // After seven failed draws, buffInstance still holds the last rejected buff,
                    // so it is checked again here and replaced by Lucky7buff.
                    if (buffInstance.isDebuff || filteredBuffs.Contains(buffInstance))
                    {
                        buffInstance = Modules.Buffs.Lucky7buff; //fall back to prevent player sabotage with altFiles
                        Debug.Log("[HouseMessage] exceeded the maximum number of rerolls, and is defaulting to Lucky7s");
                    }
                    Debug.Log("[HouseMessage] Spades is applying: ''" + buffInstance.name + "''");
                    base.characterBody.AddTimedBuff(buffInstance, buffDuration);
                }
                // The Spades buff is added alongside the random ones and lasts the same
                // buffDuration.
                base.characterBody.AddTimedBuff(Modules.Buffs.Spadesbuff, buffDuration);
            }
        }
    }
}
