/*
 * Fires a single shot as an entity state, scaling its fire time and its length by attack speed. It
 * calls the OnShoot hook once at fireTime and returns to main at duration. Subclasses put the shot
 * itself in OnShoot and may read potency, which is cut for bodies that aren't player-controlled.
 * Potency and the two base timings are sent over the network so that a receiving copy computes the
 * same timings.
 */
using EntityStates;
using EntityStates.Commando;
using EntityStates.Commando.CommandoWeapon;
using EntityStates.Huntress;
using HouseMod.Modules;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using Modules = HouseMod.Modules;
using RoR2;
using KinematicCharacterController;

namespace HouseMod.SkillStates.House.TheGame 
{
	internal class BaseShotSkill : BaseSkillState
	{
		public ChildLocator childLocator;
		public HousePassiveManager passiveManager;

		public int CardNo = 0;

		/// <summary>
		/// Strength multiplier for subclasses. OnEnter multiplies it by 0.3 for bodies that aren't
		/// player-controlled.
		/// </summary>
		public float potency = 1f;

		public float baseDuration = 0.6f;
		public float duration = 1f;

        public float baseFireTime = 0.05f;
		public float fireTime = 0.2f;

		public bool hasActivated = false;

		public GameObject shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;

		public string shootMuzzleSFX = "Bullet_Blank";

		public string muzzleString = "Muzzle";
		public string animationString = "ShootGun";

		public override void OnEnter()
		{
			base.OnEnter();

			// Both scale inversely with attack speed: at 1.5 attack speed the shot fires at about
			// 0.033 s and the state ends at 0.4 s.
			fireTime = baseFireTime / attackSpeedStat;
			duration = baseDuration / attackSpeedStat;

			// Playback length is 2.5 × duration.
			base.PlayAnimation("Gesture, Override", animationString, "Shoot.playbackRate", 2.5f * duration, 0);
			
			base.StartAimMode(duration + 0.5f, false);
			
			childLocator = GetModelTransform().GetComponent<ChildLocator>();
			passiveManager = GetComponent<HousePassiveManager>();

			// A missing component is only logged, and the state still runs. The potency cut is
			// applied only when both components were found.
			if (!childLocator) {
				Debug.LogError("[House Error] Shot skill could not find ChildLocator");
			} else if (!passiveManager) {
				Debug.LogError("[House Error] Shot skill could not find PassiveManager");
			} else if (!base.characterBody.isPlayerControlled) {
				potency *= 0.3f;
			}
		}

		public override void OnExit()
		{
			base.OnExit();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();

			// Called on every tick past fireTime, but hasActivated makes it fire once. With a
			// short duration, firing and ending can happen on the same tick.
			if(fixedAge >= fireTime) {
				Fire();
			}

			if (fixedAge >= duration)
			{
				outer.SetNextStateToMain();
				return;
			}
		}

		private void Debugger() {
			
			

		}

		protected void Fire()
		{   
			if (!hasActivated) {
				hasActivated = true;

				if (shootMuzzleVFX && base.isAuthority) {
					EffectManager.SimpleMuzzleFlash(shootMuzzleVFX, base.gameObject, muzzleString, false);
					
				}

				// The sound plays on every instance, not just the authority.
				Util.PlaySound(shootMuzzleSFX, base.gameObject);

				OnShoot();
			}
		}

		public virtual void OnShoot() { //override this method instead as it will handle the base duration effectively

		}

		public override void OnSerialize(NetworkWriter writer)
		{
			base.OnSerialize(writer);
            // Written as doubles and read back in this same order in OnDeserialize.
            writer.Write((double)this.potency);
            writer.Write((double)this.baseDuration);
            writer.Write((double)this.baseFireTime);
		}

		public override void OnDeserialize(NetworkReader reader)
		{
			base.OnDeserialize(reader);
            this.potency = (float)reader.ReadDouble();
            this.baseDuration = (float)reader.ReadDouble();
            this.baseFireTime = (float)reader.ReadDouble();
        }

		public override InterruptPriority GetMinimumInterruptPriority()
		{
			return InterruptPriority.PrioritySkill; //this lets you dash out of it
		}
	}
}
