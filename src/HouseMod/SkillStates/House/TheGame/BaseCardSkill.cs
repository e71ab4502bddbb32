/*
 * Runs one card play as an entity state. On entry it draws the next hand, removes the star buff on
 * the server and sets up a hop or a sweep according to the passive manager's CardArt. On each
 * fixed tick it drives the hop and fires the card's effect once at activationTime. At duration it
 * either returns to main or hands off to the next card in its combo chain. Subclasses put their
 * card's effect in OnActivate. A combo chain is an array of card indices: each link starts the
 * state of the first index with isCombo set and passes on the rest, so later links run on short
 * timings without drawing or hopping.
 */
using System;
using EntityStates;
using EntityStates.Huntress;
using HouseMod.Modules;
using HouseMod.Modules.Survivors;
using UnityEngine;
using UnityEngine.Networking;
using Modules = HouseMod.Modules;
using RoR2;
using EntityStates.Commando;
using KinematicCharacterController;
using UnityEngine.AddressableAssets;
using EntityStates.VagrantMonster;

namespace HouseMod.SkillStates.House.TheGame 
{
    // cards themselves serve as the base for pretty much all their functionality, we need a base because of the fact that we stack them in combinations. however we will note that we dont bother actually making a card class because EntityStates are kind of clunky to start with, but allow for us to access a lot
	internal class BaseCardSkill : BaseSkillState
	{
		public static float cooldown = 6f;

		protected OverlapAttack attack;
		/// <summary>
		/// Slot index passed to NextHand. UseCard sets it to 0, 1 or 2 for the pressed slot, so 3
		/// only remains when nothing overwrites it.
		/// </summary>
		public int CardNo = 3;

		//currently handled sequentially. each card passes on the order remainder to this chain.
		public int[] cardCombo = new int[0];

        /// <summary>
        /// Set on the states spawned for a combo link. It shortens the timings, skips the hand draw
        /// and the hop, and is the only field this class sends over the network.
        /// </summary>
        public bool isCombo = false;

		public static float SweepDamage = 7f;

		/// <summary>
		/// Barrier per enemy hit, as a fraction of full combined health: at 1000 health with 3
		/// enemies hit, 0.15 × 1000 × 3 = 450 barrier.
		/// </summary>
		public static float SweepShield = 0.15f;

        public GameObject cardSweepVFX = Modules.Assets.CardSweepPositive;

		public HousePassiveManager passiveManager;

		/// <summary>
		/// The hop only runs while fixedAge is between activationTime and this value, so from 0.35
		/// s to 0.45 s by default.
		/// </summary>
		public static float hopDuration = 0.45f;

        /// <summary>
        /// The two coefficients are interpolated over the hop and then multiplied by 7.5 in
        /// RecalculateRollSpeed.
        /// </summary>
        public static float initialSpeedCoefficient = 7.5f;

        public static float finalSpeedCoefficient = 4f;

        public float hopSpeed;
        /// <summary>
        /// Set once on entry from move input, or from the current facing when there is no input.
        /// The hop keeps only the velocity along it.
        /// </summary>
        public Vector3 forwardDirection;
        /// <summary>
        /// Position at the previous hop tick, used to find which way the body actually moved.
        /// </summary>
        public Vector3 previousPosition;

        public float duration = 1f;

        public float activationTime = 0.35f;
	    
		/// <summary>
		/// Keeps Activate to one run per state, since FixedUpdate calls it on every tick past
		/// activationTime.
		/// </summary>
		public bool hasActivated = false;

		public GameObject cardActivationVFX = Modules.Assets.VFXcardWildCard;
		public GameObject cardTypeActivationVFX = Modules.Assets.NeutralCardActivation;

		public string cardActivationSFX = "Card_Wilcard";

		/// <summary>
		/// Cards played from the ground never hop.
		/// </summary>
		public bool isGroundedStart;

		public override void OnEnter()
		{
			base.OnEnter();

			// Combo links activate at 0.035 s and end at 0.1 s, so each extra card in a chain adds
			// about a tenth of a second.
			if(isCombo) {
				activationTime = 0.035f;
				duration = 0.1f;
			} //set combo skill durations to be very short

			passiveManager = base.GetComponent<HousePassiveManager>();

			drawHand();

			// The buff is removed on the server only, and any card play consumes it.
			if (NetworkServer.active && base.characterBody.HasBuff(Buffs.StarBuff))
			{
				base.characterBody.RemoveBuff(Buffs.StarBuff);
			}

			// The animation length is 1.2 × duration: 1.2 s normally and 0.12 s for a combo link.
			base.PlayAnimation("Gesture, Override Full", "UseCard", "UseCard.playbackRate", duration * 1.2f, 0);

			// Both setup calls check CardArt themselves, so at most one of hop or sweep takes
			// effect.
			CardHopOnEnter();
			CardSweepEnter();
		}

		public virtual void drawHand() {

			// Combo links don't draw a new hand. Only the first card of a play advances it, and
			// only on the authority.
			if(!isCombo) {
				if(base.isAuthority) {
					passiveManager.NextHand(this.CardNo.ToString());
				}
			}

		}

		public override void OnExit()
		{
			base.OnExit();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();

			CardHop();

			if(fixedAge >= activationTime) {
				Activate();
			}

			if (fixedAge >= duration)
			{
				//we hand off any remainder end state hereon end
				if(base.isAuthority && cardCombo.Length != 0) {
					// This creates a fresh instance of the same type as the card definition's
					// state, so only instance defaults plus the fields set here carry over. For
					// cardCombo {4, 7, 2} it starts card 4's state and passes it {7, 2}.
					BaseCardSkill nextState = ((BaseCardSkill)Activator.CreateInstance(HouseCardDefs.cards[cardCombo[0]].skillstate.GetType()));

					nextState.isCombo = true;
					
					// With one index left, the new state keeps its empty default array and ends
					// the chain by returning to main.
					if(cardCombo.Length > 1) {
						int[] sliced = new int[cardCombo.Length-1];

						// Copies every entry after the first, shifted down by one.
						for (var i = cardCombo.Length-1; i > 0; i-- ) {
							sliced[i-1] = cardCombo[i];
						}

						nextState.cardCombo = sliced;
					}

					outer.SetNextState(nextState);
					
				} else {
					// Non-authority instances and the last link of a chain both end here.
					outer.SetNextStateToMain();
					return;
				}
			}
		}

		public virtual void CardHop() {
			
			// Hop art is CardArt 0. The hop needs all of these: not a combo link, started
			// airborne, still airborne, and inside the window after activation.
			if(passiveManager && passiveManager.CardArt == 0) {
				if(!isCombo) {
					if(!isGroundedStart && !base.characterMotor.isGrounded && base.fixedAge < hopDuration && base.fixedAge > activationTime) {
						RecalculateRollSpeed();
						if(base.characterDirection) base.characterDirection.forward = forwardDirection;//compare with AltDodge
						if(base.cameraTargetParams) base.cameraTargetParams.fovOverride = Mathf.Lerp(DodgeState.dodgeFOV, 60f, base.fixedAge / hopDuration);
						// Direction of the last tick's movement. When the body didn't move, the
						// velocity is left alone.
						Vector3 movedDirection = (base.transform.position - previousPosition).normalized;
						if (base.characterMotor && base.characterDirection && movedDirection != Vector3.zero)
						{
							Vector3 velocity = movedDirection * hopSpeed;
							// Only the part of the motion along forwardDirection is kept, and
							// backward motion is clamped to zero. Vertical speed is then fixed at
							// 6.5, so the hop pushes forward and up.
							float forwardSpeed = Mathf.Max(Vector3.Dot(velocity, forwardDirection), 0f);
							velocity = forwardDirection * forwardSpeed;
							velocity.y = 6.5f;
							base.characterMotor.velocity = velocity;
						}
						// Updated only inside the window, so the first hop tick measures from the
						// position stored on entry.
						previousPosition = base.transform.position;
					}
				}
			}
		}

		private void CardHopOnEnter()
		{
			this.isGroundedStart = base.characterMotor.isGrounded;
			this.previousPosition = base.transform.position;

			if(!isCombo) {
				if (base.isAuthority && base.inputBank && base.characterDirection)
				{   
						// Combo links and non-authority instances keep the default zero vector.
						this.forwardDirection = ((base.inputBank.moveVector == Vector3.zero) ? base.characterDirection.forward : base.inputBank.moveVector).normalized;
				}
			}
		}

		private void RecalculateRollSpeed()
		{
			// hopSpeed = 7.5 × lerp(7.5, 4, fixedAge / 0.45). At fixedAge 0.4 that is 7.5 × about
			// 4.39, roughly 32.9.
			if(!isCombo)
                this.hopSpeed = 7.5f * Mathf.Lerp(BaseCardSkill.initialSpeedCoefficient, BaseCardSkill.finalSpeedCoefficient, base.fixedAge / BaseCardSkill.hopDuration);
		}

		public virtual void CardSweepEnter() {
			// Sweep art is CardArt 1. The attack is built here but only fired on activation, in
			// CardSweep.
			if(passiveManager && passiveManager.CardArt == 1) {

                base.StartAimMode(this.duration + 0.1f, false);
				
				Transform modelTransform = base.GetModelTransform();

				// Crit is rolled once here. The hitbox group is the model's group named CardSwipe,
				// or null if the model has none.
				this.attack = new OverlapAttack 
				{
                    damageType = DamageType.Generic,
					attacker = base.gameObject,
					inflictor = base.gameObject,
					teamIndex = base.GetTeam(),
					damage = SweepDamage * base.damageStat,
					procCoefficient = 1f,
					hitEffectPrefab = Modules.Assets.VFXcard52pExplosion,
					forceVector = Vector3.zero,
					pushAwayForce = 1500f,
					hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup element) => element.groupName == "CardSwipe"),
					isCrit = base.RollCrit()
				};

				// The swipe effect spawns from the authority only, with transmit set so that
				// others see it.
				if (base.isAuthority) {
					EffectManager.SpawnEffect(cardSweepVFX, new EffectData
					{
						origin = base.characterBody.transform.position,
						rootObject = base.gameObject,
						rotation = base.characterDirection.targetTransform.rotation,
						scale = 1f
					}, true);
				}
			}
		}

		public virtual void CardSweep() {

			if(passiveManager && passiveManager.CardArt == 1) {
				// Fire returns true when it hits something. Its ignored list holds each health
				// component hit so far, so the barrier scales with the number of enemies hit.
				if(base.isAuthority && this.attack.Fire(null)) {
					//Grant barrier in proportion to the number of enemies that we hit with attack
                    base.healthComponent.AddBarrierAuthority(base.healthComponent.fullCombinedHealth * BaseCardSkill.SweepShield * this.attack.ignoredHealthComponentList.Count);
					
				}
			}

		}

		private void Debugger() {
			
		}

		protected void Activate() {
			if (!hasActivated) {
				hasActivated = true;

				// Effects only come from the authority, and the type effect at the left hand is
				// skipped for sweep art.
				if (cardActivationVFX && base.isAuthority) {
					EffectManager.SpawnEffect(cardActivationVFX, new EffectData
					{
						origin = base.characterBody.footPosition,
						rootObject = base.characterBody.gameObject,
						rotation = base.characterDirection.targetTransform.rotation,
						scale = 1f
					}, true);

					if(passiveManager && passiveManager.CardArt != 1) 
						{
							EffectManager.SpawnEffect(cardTypeActivationVFX, new EffectData
							{
								origin = base.GetModelChildLocator().FindChild("LeftHand").position,
								rotation = base.characterDirection.targetTransform.rotation,
								scale = 1f
							}, true);
						}
				}

				// The sound plays on every instance, not just the authority.
				Util.PlaySound(cardActivationSFX, base.gameObject);

				OnActivate();
			}
		}

		/// <summary>
		/// The base sweep comes from here, so overrides that don't call base.OnActivate() drop it.
		/// </summary>
		public virtual void OnActivate() { //override this method instead as it will handle the base duration effectively
			CardSweep();
		}

		public override void OnSerialize(NetworkWriter writer)
		{
			base.OnSerialize(writer);
			// Only isCombo is written, so a receiving copy has an empty cardCombo.
			writer.Write(isCombo);
		}

		public override void OnDeserialize(NetworkReader reader)
		{
			base.OnDeserialize(reader);
			// Must read in the same order that OnSerialize writes.
			isCombo = reader.ReadBoolean();
		}

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.PrioritySkill; //this lets you dash out of it
		}
	}
}
