/*
 * Implements a card that, on activation, starts a combat shrine event around the user on the
 * server and spawns the red shrine-use effect. If the passive manager has no combat director, or
 * no monster card fits the credit budget, it logs and stops.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using RoR2;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Swords : BaseCardSkill
    {
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;

            base.OnEnter();
            cardActivationVFX = HouseMod.Modules.Assets.VFXcardSwords;
            cardActivationSFX = "";
        }
        public override void OnActivate()
        {
            base.OnActivate();

            if (NetworkServer.active)
            {
                CombatDirector activeCombatDirector = passiveManager.combatDirector;
                if (activeCombatDirector == null)
                {
                    Debug.LogError("[HouseError] CombatDirector could not be found");
                    return;
                }
                // The credit budget is 80 × entryDifficultyCoefficient × 1.5, which is 120 per
                // point of the stage's entry coefficient. A coefficient of 2 gives 240 credits to
                // choose the monster card.
                DirectorCard directorCard = activeCombatDirector.SelectMonsterCardForCombatShrine(80f * Stage.instance.entryDifficultyCoefficient * 1.5f);
                if (directorCard == null)
                {
                    Debug.Log("[HouseError] Could not find appropriate spawn card for Combat Shrine");
                    return;
                }

                // The same budget is passed to the activation, with this object's Interactor
                // passed as the activator. The effect is spawned with transmit set to true.
                activeCombatDirector.CombatShrineActivation(base.GetComponent<Interactor>(), 80f * Stage.instance.entryDifficultyCoefficient * 1.5f, directorCard);
                EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"), new EffectData
                {
                    origin = transform.position,
                    rotation = Quaternion.identity,
                    scale = 1f,
                    color = Color.red
                }, transmit: true);
            }
        }
    }
}
