// Stand-in for Risk of Rain 2's UI (HUD with MainUIArea/SpringCanvas/BottomRightCluster, the character select
// screen, tooltips, glyphs) and the small host namespaces the mod imports (Kinematic Character Controller, Rewired,
// Wwise, Facepunch.Steamworks, RoR2.Stats, RoR2.Mecanim, RoR2.Networking, the Commando's entity states).
using System.Linq;
using RoR2;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2.UI
{
    public class HGTextMeshProUGUI : TMPro.TextMeshProUGUI { }

    public class TooltipProvider : MonoBehaviour
    {
        public string titleToken = "", bodyToken = "", overrideTitleText = "", overrideBodyText = "";
        public Color titleColor = Color.white, bodyColor = Color.white;
        public string titleText => string.IsNullOrEmpty(overrideTitleText) ? Language.GetString(titleToken) : overrideTitleText;
        public string bodyText => string.IsNullOrEmpty(overrideBodyText) ? Language.GetString(bodyToken) : overrideBodyText;
    }

    public static class Glyphs
    {
        /// <summary>
        /// These are fixed keyboard labels in this stub, unlike the game, which builds a glyph for
        /// the input the player has bound to that action.
        /// </summary>
        public static string GetGlyphString(MPEventSystem eventSystem, string actionName) =>
            actionName == "PrimarySkill" ? "M1" : actionName == "SecondarySkill" ? "M2" : actionName == "UtilitySkill" ? "Shift" : actionName == "SpecialSkill" ? "R" : actionName;
    }

    public class Icon : MonoBehaviour { }

    /// <summary>The run's HUD: its Awake runs through the On.RoR2.UI.HUD.Awake hook chain.</summary>
    public class HUD : MonoBehaviour
    {
        public static readonly System.Collections.Generic.List<HUD> readOnlyInstanceList = new System.Collections.Generic.List<HUD>();
        public GameObject mainContainer;
        public GameObject targetBodyObject;
        public LocalUser localUserViewer;

        private void Awake() => On.RoR2.UI.HUD.InvokeAwake(this, h => h.AwakeOrig());
        private void AwakeOrig()
        {
            readOnlyInstanceList.Add(this);
            if (mainContainer) return;
            mainContainer = new GameObject("MainContainer");
            mainContainer.AddComponent<RectTransform>();
            mainContainer.transform.SetParent(transform);
            var area = new GameObject("MainUIArea");
            area.transform.SetParent(mainContainer.transform);
            var spring = new GameObject("SpringCanvas");
            spring.transform.SetParent(area.transform);
            var cluster = new GameObject("BottomRightCluster");
            cluster.AddComponent<RectTransform>();
            cluster.transform.SetParent(spring.transform);
        }
        private void OnDestroy() => readOnlyInstanceList.Remove(this);
    }

    public class SurvivorIconController : MonoBehaviour { public SurvivorDef survivorDef; }

    /// <summary>The character select screen: a description panel and the info panel with its Overview tab.</summary>
    public class CharacterSelectController : MonoBehaviour
    {
        public SurvivorDef currentSurvivorDef;
        public TMPro.TextMeshProUGUI survivorDescription;
        public GameObject activeSurvivorInfoPanel;

        private void Awake()
        {
            var root = new GameObject("SurvivorInfoRoot");
            root.transform.SetParent(transform);
            var panel = new GameObject("DescriptionHolder");
            panel.transform.SetParent(root.transform);
            var text = new GameObject("SurvivorDescription");
            text.transform.SetParent(panel.transform);
            survivorDescription = text.AddComponent<HGTextMeshProUGUI>();
            activeSurvivorInfoPanel = new GameObject("SurvivorInfoPanel, Active");
            activeSurvivorInfoPanel.transform.SetParent(root.transform);
            var sub = new GameObject("SubheaderPanel (Overview, Skills, Loadout)");
            sub.transform.SetParent(activeSurvivorInfoPanel.transform);
            var button = new GameObject("GenericMenuButton (Overview)");
            button.transform.SetParent(sub.transform);
            var label = new GameObject("ButtonText");
            label.transform.SetParent(button.transform);
            label.AddComponent<HGTextMeshProUGUI>().text = "Overview";
        }
        private void OnEnable() => On.RoR2.UI.CharacterSelectController.InvokeOnEnable(this, s => { });

        /// <summary>What clicking a survivor's icon does: select it and rebuild the panels.</summary>
        public void SelectSurvivor(SurvivorDef def)
        {
            currentSurvivorDef = def;
            survivorDescription.text = def ? Language.GetString(def.descriptionToken) : "";
            RebuildLocal(false);
            UpdateSurvivorInfoPanel();
        }
        public void RebuildLocal(bool deselectButtons) => On.RoR2.UI.CharacterSelectController.InvokeRebuildLocal(this, deselectButtons, (s, d) => { });
        public void UpdateSurvivorInfoPanel() => On.RoR2.UI.CharacterSelectController.InvokeUpdateSurvivorInfoPanel(this, s => { });
    }
}

namespace RoR2.Stats { public static class StatDef { } }
namespace RoR2.Mecanim { public class AnimatorParameterStandIn { } }
namespace RoR2.Networking { public static class NetworkManagerSystem { } }

namespace EntityStates.Commando
{
    public class DodgeState : BaseState { public static float dodgeFOV = 90f; }
}
namespace EntityStates.Commando.CommandoWeapon
{
    public class FirePistol2 : BaseSkillState
    {
        public static GameObject muzzleEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/MuzzleFlashes/MuzzleflashBarrage");
        public static GameObject hitEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/HitsparkCommando");
    }
    public class FirePistol : BaseSkillState { }
}
namespace EntityStates.Huntress { public class BlinkState : BaseState { } }
namespace EntityStates.Huntress.Weapon { public class FireArrow : BaseState { } }
namespace EntityStates.VagrantMonster { public class ChargeMegaNova : BaseState { } }
namespace EntityStates.Headstompers { public class BaseHeadstompersState : BaseState { } }
namespace EntityStates.Engi.EngiWeapon { public class FireGrenades : BaseState { } }

namespace KinematicCharacterController
{
    public class KinematicCharacterMotor : MonoBehaviour
    {
        public Vector3 BaseVelocity;
        /// <summary>
        /// This moves the transform directly and ignores the interpolation flag, unlike the
        /// library, which sets the motor's own transient position.
        /// </summary>
        public void SetPosition(Vector3 p, bool bypassInterpolation = true) => transform.position = p;
        public void ForceUnground(float time = 0.1f) { var m = GetComponent<CharacterMotor>(); if (m) m.isGrounded = false; }
    }
}

namespace Rewired { public class Player { } }
namespace Rewired.Utils { public static class MiscTools { } }

namespace AK.Wwise { public class Event { public uint Id; } }
public static class AkSoundEngine
{
    public static readonly System.Collections.Generic.List<uint> stopped = new System.Collections.Generic.List<uint>();
    /// <summary>
    /// This only records the id in this stub, and nothing stops playing, unlike Wwise, which stops
    /// the sound with that playing id.
    /// </summary>
    public static void StopPlayingID(uint id) => stopped.Add(id);
    public static uint PostEvent(string name, GameObject g) => RoR2.Util.PlaySound(name, g);
}

namespace Facepunch.Steamworks
{
    /// <summary>No Steam here: sign-in is not rebuilt, so there is no client.</summary>
    public class Client
    {
        public static Client Instance => null;
        public ulong SteamId;
    }
}
