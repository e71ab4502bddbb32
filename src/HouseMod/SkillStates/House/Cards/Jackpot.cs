/*
 * Plays a slot-machine card: the authority rolls one of five outcomes and writes it out through
 * OnSerialize, and the same result field then drives both the visuals and the effects. Outcome 2
 * (Clubs) and the jackpot outcome 4 rewrite the roulette ammo during OnEnter. The heal, gold and
 * buff effects wait for OnActivate. Outcome 4 runs every effect.
 */
using System;
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using RoR2;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Jackpot : BaseCardSkill
    {
        private static float healFraction = 1;
        private static float scaledGold = 30f;
        private static int numberOfBullets = 6;
        private static int numberOfbuffs = 3;
        private static int numberOfRolls = 7;
        private static float buffDuration = 20f;
        private BuffDef[] vanillaBuffs = new BuffDef[] { RoR2Content.Buffs.AffixBlue, RoR2Content.Buffs.AffixHaunted, RoR2Content.Buffs.AffixHauntedRecipient, RoR2Content.Buffs.AffixLunar, RoR2Content.Buffs.AffixPoison, RoR2Content.Buffs.AffixRed, RoR2Content.Buffs.AffixWhite, RoR2Content.Buffs.ArmorBoost, RoR2Content.Buffs.AttackSpeedOnCrit, RoR2Content.Buffs.BugWings, RoR2Content.Buffs.Cloak, RoR2Content.Buffs.CloakSpeed, RoR2Content.Buffs.CrocoRegen, RoR2Content.Buffs.ElementalRingsReady, RoR2Content.Buffs.Energized, RoR2Content.Buffs.EngiShield, RoR2Content.Buffs.FullCrit, RoR2Content.Buffs.HiddenInvincibility, RoR2Content.Buffs.Immune, RoR2Content.Buffs.Intangible, RoR2Content.Buffs.LaserTurbineKillCharge, RoR2Content.Buffs.LifeSteal, RoR2Content.Buffs.MedkitHeal, RoR2Content.Buffs.LunarShell, RoR2Content.Buffs.NoCooldowns, RoR2Content.Buffs.PowerBuff, RoR2Content.Buffs.SmallArmorBoost, RoR2Content.Buffs.TeamWarCry, RoR2Content.Buffs.TeslaField, RoR2Content.Buffs.TonicBuff, RoR2Content.Buffs.Warbanner, RoR2Content.Buffs.WarCryBuff, RoR2Content.Buffs.WhipBoost };
        /// <summary>
        /// Outcome index from 0 to 4. The starting 7 matches no case, so if nothing replaces it,
        /// the visual switch logs its warning and OnActivate applies nothing.
        /// </summary>
        private int result = 7;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;

            base.OnEnter();

            if (isAuthority)
            {
                // With the auspicious option on, a locally auspicious player always gets the
                // jackpot 4 and everyone else draws 0 to 3 from Next(4). With it off, Next(5) can
                // give any of 0 to 4.
                if (Auspicious.IsAuspiciousEnabled) { result = Auspicious.isLocalPlayerAuspicious ? 4 : passiveManager.random.Next(4); }
                else { result = passiveManager.random.Next(5); }
            }

            switch (result)
            {
                default:
                    Debug.LogWarning("[HouseError] Jackpot had no result for VFX");
                    break;
                case 0:
                    cardActivationVFX = Assets.VFXcardHearts;
                    cardActivationSFX = "HouseCard_Heart";
                    break;
                case 1:
                    cardActivationVFX = Assets.VFXcardDiamonds;
                    cardActivationSFX = "HouseCard_Diamond";
                    break;
                case 2:
                    cardActivationVFX = Assets.VFXcardClubs;
                    cardActivationSFX = "HouseCard_Clubs";
                    break;
                case 3:
                    cardActivationVFX = Assets.VFXcardSpades;
                    cardActivationSFX = "HouseCard_Spades";
                    break;
                case 4:
                    cardActivationVFX = Assets.VFXcardLucky7;
                    cardActivationSFX = "HouseCard_Jackpot";
                    break;
            }

            //Avoid doing desyncing reloads
            if (result == 2 || result == 4) { Clubs(); }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (isAuthority)
            {
                EffectManager.SpawnEffect(Assets.VFXcardJackpot, new EffectData
                {
                    origin = characterBody.footPosition,
                    rootObject = characterBody.gameObject,
                    rotation = characterDirection.targetTransform.rotation,
                    scale = 1f
                }, true);
            }

            // There is no case 2 because that outcome's ammo change already ran in OnEnter.
            // Outcome 4 also got Clubs there and gets the other three effects here.
            switch (result)
            {
                case 0: Hearts(); break;
                case 1: Diamonds(); break;
                case 3: Spades(); break;
                case 4: Hearts(); Diamonds(); Spades(); break;
            }
        }
        /// <summary>
        /// Server only. With healFraction 1 this heals the whole combined pool and then adds an
        /// equal barrier: 400 full combined health gives up to 400 healing plus a 400 barrier.
        /// </summary>
        private void Hearts()
        {
            if (NetworkServer.active)
            {
                healthComponent.HealFraction(healFraction, default(ProcChainMask));
                healthComponent.AddBarrier(healthComponent.fullCombinedHealth * healFraction);
            }
        }
        private void Diamonds()
        {
            // 30 times the cost scaler, truncated by the uint cast: a scaler of 2.5 pays 75.
            if (NetworkServer.active) { characterBody.master.GiveMoney((uint)(scaledGold * passiveManager.costScaler)); }
        }

        /// <summary>
        /// Authority only, called from OnEnter. Makes Double the priority shot, turns the slots
        /// named by roulleteOrder[5] down to roulleteOrder[0] into Mystery shots, then reshuffles
        /// the order. roulleteOrder needs at least six entries.
        /// </summary>
        private void Clubs()
        {
            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Double;
                for (int i = numberOfBullets; i > 0; i--) { passiveManager.roulleteAmmo[passiveManager.roulleteOrder[i - 1]] = (int)HouseShotDefs.ShotEnum.Mystery; }
                passiveManager.Shuffle(passiveManager.roulleteOrder);

                if (characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }
        }
        /// <summary>
        /// Adds three random 20-second buffs, then the Spades buff. Each pick keeps the first of up
        /// to seven draws that is neither a debuff nor in SevenOfSpades.filteredBuffs. The picks
        /// are independent, so one buff can be added twice.
        /// </summary>
        private void Spades()
        {
            System.Random random = new System.Random();
            // The config flag picks the fixed vanilla list or the whole BuffCatalog. The chosen
            // array must not be empty for the index below.
            BuffDef[] buffCatalog = Config.SpadesVanilla.Value ? vanillaBuffs : BuffCatalog.buffDefs;
            for (int j = numberOfbuffs; j > 0; j--)
            {
                BuffDef buffChosen = Buffs.Lucky7buff;
                // Fetch a random buff
                for (int i = numberOfRolls; i > 0; i--)
                {
                    buffChosen = buffCatalog[random.Next(buffCatalog.Length)];

                    if (!buffChosen.isDebuff)
                    {
                        Boolean isBuffFiltered = false;
                        foreach (BuffDef filteredBuff in SevenOfSpades.filteredBuffs)
                        {
                            if (filteredBuff == buffChosen) { isBuffFiltered = true; Debug.Log("[HouseMessage] Jackpot skipped: ''" + buffChosen.name + "'' due to filters, and will reroll"); }
                        }
                        if (!isBuffFiltered) { break; }
                    }
                }

                // After seven rejected draws, buffChosen still holds the last rejected buff, so
                // this check swaps in Lucky7buff instead.
                if (buffChosen.isDebuff || SevenOfSpades.filteredBuffs.Contains(buffChosen))
                {
                    buffChosen = Buffs.Lucky7buff;
                    Debug.Log("[HouseMessage] Jackpot exceeded the maximum number of rerolls, and is defaulting to Lucky7s");
                }


                Debug.Log("[HouseMessage] Jackpot is applying: ''" + buffChosen.name + "''");
                characterBody.AddTimedBuff(buffChosen, buffDuration);
            }
            characterBody.AddTimedBuff(Buffs.Spadesbuff, buffDuration);
        }
        /// <summary>
        /// Writes the outcome after the base data. OnDeserialize reads it back in the same order so
        /// other instances show the same visuals and effects.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(result);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            result = reader.ReadInt32();
        }
    }
}
