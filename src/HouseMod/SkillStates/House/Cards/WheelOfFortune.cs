using System.Runtime.CompilerServices;
using System;
using RoR2;
using UnityEngine;
using EntityStates.Commando.CommandoWeapon;
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using UnityEngine.UI;
using OrographicGambitBaseMod.Modules.Components;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    /// <summary>
    /// A coin-flip card: 1 doubles the user's money, 0 wipes it and may drop an item. The roll is
    /// made on the authority and synced by OnSerialize/OnDeserialize.
    /// </summary>
    internal class WheelOfFortune : BaseCardSkill
    {
        /// <summary>
        /// The starting value 7 is neither outcome, so an instance that never gets a roll logs an
        /// error in both switches.
        /// </summary>
        private int result = 7;

        public override void OnEnter()
        {
			cardTypeActivationVFX = HouseMod.Modules.Assets.RandomCardActivation;
			cardSweepVFX = HouseMod.Modules.Assets.CardSweepRandom;

			base.OnEnter();

			if (base.isAuthority)
            {
				if (HouseMod.Modules.Auspicious.IsAuspiciousEnabled)
				{
					// With Auspicious enabled an auspicious player always wins, and anyone else
					// always loses.
					result = HouseMod.Modules.Auspicious.isLocalPlayerAuspicious ? 1 : 0;
				}
				else
				{
					result = passiveManager.random.Next(2);
				}
            }

			// Runs on every instance to choose the visual and sound, after base.OnEnter so these
			// values are not overwritten.
			switch (result)
			{
				case 0:
					cardActivationVFX = Assets.VFXcardFortuneLoss;
					cardActivationSFX = "HouseCard_Coins";
					break;

				case 1:
					cardActivationVFX = Assets.VFXcardFortuneGain;
					cardActivationSFX = "HouseCard_Diamond";
					break;
				default:
					Debug.LogError("[HouseError] WheelOfFortune could not get a proper result OnEnter");
					break;
			}
        }

        public override void OnActivate()
        {
			base.OnActivate();

            switch (result)
            {
                case 0:
					Loss();
                    break;

                case 1:
					Gain();
                    break;
				default:
					Debug.LogError("[HouseError] WheelOfFortune could not get a proper result OnActivate");
					break;
			}
        }

        private void Gain()
        {
			if (NetworkServer.active)
			{
				// Giving the current balance again doubles it. Example: 120 becomes 240.
				base.characterBody.master.GiveMoney(base.characterBody.master.money);//Doubles it
			}
        }

		private void Loss() 
		{

			if (NetworkServer.active)
			{
				//Hard-coded difficulty-scaled thresholds.
				float moneyCount = base.characterBody.master.money;

				int itemLoss = 0;//0 - 1 - 2 - 3 tiered item loss
				// Each test can overwrite the one before, so the highest threshold passed wins.
				// Example: if the scaled costs were 50, 75 and 300, a balance of 100 gives tier 2.
				if (moneyCount > passiveManager.GetDifficultyScaledCost(50)) { itemLoss = 1; }
				if (moneyCount > passiveManager.GetDifficultyScaledCost(75)) { itemLoss = 2; }
				if (moneyCount > passiveManager.GetDifficultyScaledCost(300)) { itemLoss = 3; }

				// The money and the Ante stacks are wiped whether or not an item drops.
				base.characterBody.master.money = 0u;
				base.characterBody.ClearTimedBuffs(HouseMod.Modules.Buffs.Ante);

				//Drop Items
				Inventory characterInventory = base.characterBody.master.inventory;
				if (itemLoss > 0 && characterInventory)
				{
					// The dropped item is a random item of that tier from the catalog. The
					// inventory is only checked to exist, and nothing is removed from it.
					ItemIndex targetItem = ItemIndex.None;
					switch (itemLoss)
					{
						case 1:
							targetItem =
								ItemCatalog.tier1ItemList[this.passiveManager.random.Next(ItemCatalog.tier1ItemList.Count)];
							break;
						case 2:
							targetItem =
								ItemCatalog.tier2ItemList[this.passiveManager.random.Next(ItemCatalog.tier2ItemList.Count)];
							break;
						case 3:
							targetItem =
								ItemCatalog.tier3ItemList[this.passiveManager.random.Next(ItemCatalog.tier3ItemList.Count)];
							break;
					}
					if (targetItem == ItemIndex.None)//Check for failure.
					{
						return;
					}

					UniquePickup pickup = new UniquePickup
					{
						pickupIndex = PickupCatalog.FindPickupIndex(targetItem)
					};
					pickup.decayValue = 1f;
					// Spawned as a droplet launched upward at 5 units per second from the user's
					// centre.
					PickupDropletController.CreatePickupDroplet(pickup, base.characterBody.corePosition, new Vector3(0f, 5f, 0f), false, false);
				}
			}
		}

		public override void OnSerialize(NetworkWriter writer)
		{
			base.OnSerialize(writer);
			// The result is written after the base state, and OnDeserialize reads it back in the
			// same order.
			writer.Write(result);
		}

		public override void OnDeserialize(NetworkReader reader)
		{
			base.OnDeserialize(reader);
			result = reader.ReadInt32();
		}
	}
}
