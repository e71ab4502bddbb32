/*
 * Registers a custom artifact definition with its icons and keeps a static flag in step with
 * whether the run has it enabled, using the global enable and disable events. Initialise builds
 * the definition and hooks those events through one shared instance, so it has to run after the
 * asset bundle is loaded. SummonArtifactWildroom spawns a networked WildRoom object marked
 * immutable, but only when none exists yet.
 */
using HouseMod.SkillStates.House;
using RoR2;
using UnityEngine;

namespace HouseMod.Modules
{
    class ArtifactOfWildroom
    {
        /// <summary>
        /// Single shared instance whose methods act as the event handlers.
        /// </summary>
        public static ArtifactOfWildroom instance;
        public static ArtifactDef artifactOfWildroom;

        /// <summary>
        /// Changes only through the enable and disable handlers, which log only when the value
        /// actually flips.
        /// </summary>
        public static bool isEnabled = false;

		public static void Initialise()
		{
            if (instance == null)
            {
				instance = new ArtifactOfWildroom();
            }

            instance.init();
        }

        private void init()
        {
            artifactOfWildroom = ScriptableObject.CreateInstance<ArtifactDef>();
            artifactOfWildroom.cachedName = "ArtifactOfWildroom_Valrodor";
            artifactOfWildroom.name = artifactOfWildroom.cachedName;
            artifactOfWildroom.nameToken = "ARTIFACT_OF_WILDROOM_NAME";
            artifactOfWildroom.descriptionToken = "ARTIFACT_OF_WILDROOM_DESCRIPTION";
            artifactOfWildroom.smallIconSelectedSprite = Assets.mainAssetBundle.LoadAsset<Sprite>("ArtifactOfWildroom");
            artifactOfWildroom.smallIconDeselectedSprite = Assets.mainAssetBundle.LoadAsset<Sprite>("ArtifactOfWildroomGrey");
            R2API.ContentAddition.AddArtifactDef(artifactOfWildroom);

            RunArtifactManager.onArtifactEnabledGlobal += RunArtifactManager_onArtifactEnabledGlobal;
            RunArtifactManager.onArtifactDisabledGlobal += RunArtifactManager_onArtifactDisabledGlobal;
        }

		public static void SummonArtifactWildroom()
		{
            Debug.Log("[HouseMessage] Wildroom Start");

            if (WildRoom.instance == null)
            {
                var wildRoomObject = GameObject.Instantiate(Assets.WildRoomVFX, Vector3.zero, Quaternion.Euler(Vector3.zero));

                var wildroomComp = wildRoomObject.GetComponent<WildRoom>();

                wildroomComp.immutable = true;

                // NetworkServer.Spawn needs an active server and makes the object exist on
                // connected clients, so immutable is set before this call.
                UnityEngine.Networking.NetworkServer.Spawn(wildRoomObject);
            }
        }

        private void RunArtifactManager_onArtifactEnabledGlobal(RunArtifactManager artifactManager, ArtifactDef artifactDef)
        {
			// Unity's overloaded bool check skips null or destroyed definitions.
			if (!artifactDef)
				return;

            if (artifactDef == artifactOfWildroom)
            {
                if (!isEnabled)
                {
                    isEnabled = true;
                    Debug.Log("[House Message] Artifact of Wildroom Enabled!");
                }
            }

        }

        private void RunArtifactManager_onArtifactDisabledGlobal(RunArtifactManager artifactManager, ArtifactDef artifactDef)
        {
			if (!artifactDef)
				return;

            if (artifactDef == artifactOfWildroom)
            {
                if (isEnabled)
                {
                    isEnabled = false;
                    Debug.Log("[House Message] Artifact of Wildroom Disabled!");
                }
            }
        }
    }
}
