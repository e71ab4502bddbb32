/*
 * Turns a press of the secondary, utility or special slot into the card held in that hand slot. It
 * then builds the card's combo chain from the buffs the body has and switches to that card's
 * state. Deuces adds the same slot's hand card again, and Flush adds the other two hand cards when
 * they are Positive or Neutral. AddToArray grows the chain by copying into a new array.
 */
using EntityStates;
using EntityStates.Commando;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.TheGame;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace HouseMod.SkillStates.House 
{
	public class UseCard : BaseSkillState
	{
		public int slotNo = 0;
		public override void OnEnter()
		{
			base.OnEnter();
			// Only the authority picks the card; other instances do nothing here.
			if (base.isAuthority)
			{
				var passiveManager = base.GetComponent<HousePassiveManager>();
				var skillLocator = base.GetComponent<SkillLocator>();

				if (!skillLocator)
				{
					Debug.LogError("[HouseError] UseCard could not find SkillLocator");
					outer.SetNextStateToMain();
				} else if (!passiveManager) {
					Debug.LogError("[HouseError] UseCard could not find passiveManager");
					outer.SetNextStateToMain();
				} else {
					BaseCardSkill pendingCard = null;
					// Slots map to hand indices 0, 1 and 2. CardNo takes the same index, so
					// BaseCardSkill draws a new hand for that slot.
					switch (skillLocator.FindSkillSlot(this.activatorSkillSlot))
					{
						default: 
							Debug.LogError("[HouseError:] UseCard has no slot number?");
							outer.SetNextStateToMain();
							break;
						case SkillSlot.Secondary:
							slotNo = 0;
							pendingCard = passiveManager.GetCardFromSlot(0);
							pendingCard.CardNo = 0;
							break;
						case SkillSlot.Utility:
							slotNo = 1;
							pendingCard = passiveManager.GetCardFromSlot(1);
							pendingCard.CardNo = 1;
							break;
						case SkillSlot.Special:
							slotNo = 2;
							pendingCard = passiveManager.GetCardFromSlot(2);
							pendingCard.CardNo = 2;
							break;
					}

					// The card's own hand number is appended, so it plays again as a combo link
					// after itself.
					if(base.characterBody.HasBuff(Modules.Buffs.Deuces)) {
						pendingCard.cardCombo = AddToArray(pendingCard.cardCombo, passiveManager.handCards[slotNo]);
					}

					if(base.characterBody.HasBuff(Modules.Buffs.Flush)) {
						// The other two slots are checked in order. Pressing slot 1 checks 0 then
						// 2, so qualifying cards join in that order after any Deuces entry.
						for (int x = 0; x < 3; x++) {
							if (x == slotNo) continue;

							int handCardNo = passiveManager.handCards[x];
							HouseCard.CardType cardType = HouseCardDefs.cards[handCardNo].type;
							if (cardType == HouseCard.CardType.Positive || cardType == HouseCard.CardType.Neutral) 
								pendingCard.cardCombo = AddToArray(pendingCard.cardCombo, handCardNo);
						}
					}

					outer.SetNextState(pendingCard);
				}
			}
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
		}

		public override void OnExit()
		{
			base.OnExit();
		}

		public static int[] AddToArray(int[] array, int[] arg) 
		{
			// Appends each value in order through the single-value overload.
			foreach (int i in arg) 
			{
				array = AddToArray(array, i);
			}

			return array;
		}

		/// <summary>
		/// Copies into an array one longer with arg at the end, so {2, 5} plus 7 gives {2, 5, 7}.
		/// Once the array holds more than 100 entries it is returned unchanged, so 101 is the most
		/// it reaches.
		/// </summary>
		public static int[] AddToArray(int[] array, int arg) 
		{
			if (array.Length > 100) 
				return array; //too much recursion

            int[] newArray = new int[array.Length + 1];

            for (int i = 0; i < array.Length; i++) {
				newArray[i] = array[i];
			}

			newArray[newArray.Length-1] = arg;

			return newArray; 
		}

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.PrioritySkill; //this lets you dash out of it
		}
	}
}
