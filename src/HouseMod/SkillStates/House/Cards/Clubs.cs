using EntityStates;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Clubs : BaseCardSkill
    {
        private static int numberOfBullets = 3;//change this to have a deck with more 4 ammos chambered

        public override void OnEnter()//during base.onenter i can reference locals in here outside and theyll have correct values
        {
            base.OnEnter();//can stack 2 clubs left would probably crash
            cardActivationVFX = Assets.VFXcardClubs;
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardActivationSFX = "HouseCard_Clubs";

            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Double;
                for (int i = numberOfBullets; i > 0; i--)
                {
                    passiveManager.roulleteAmmo[passiveManager.roulleteOrder[i-1]] = HouseShotDefs.positiveShots[passiveManager.random.Next(HouseShotDefs.positiveShots.Length)];
                }
                passiveManager.Shuffle(passiveManager.roulleteOrder);
                if (characterBody.isPlayerControlled) { HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo); }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
