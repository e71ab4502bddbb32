// Stand-in for the hook classes MonoMod's HookGen makes for the game (On.RoR2.*, IL.RoR2.*): each On.* event wraps
// the stand-in's method, later hooks outermost; IL.* manipulators are kept and never applied (there is no IL here).
using System;
using System.Collections.Generic;
using MonoMod.Cil;

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_RecalculateStats(global::RoR2.CharacterBody self);
        public delegate void hook_RecalculateStats(orig_RecalculateStats orig, global::RoR2.CharacterBody self);
        private static readonly List<hook_RecalculateStats> hooks = new List<hook_RecalculateStats>();
        public static event hook_RecalculateStats RecalculateStats { add => hooks.Add(value); remove => hooks.Remove(value); }
        internal static void InvokeRecalculateStats(global::RoR2.CharacterBody self, Action<global::RoR2.CharacterBody> original)
        {
            orig_RecalculateStats f = s => original(s);
            foreach (var h in hooks) { var inner = f; var hook = h; f = s => hook(inner, s); }
            f(self);
        }
    }

    public static class InputBankTest
    {
        public delegate bool orig_CheckAnyButtonDown(global::RoR2.InputBankTest self);
        public delegate bool hook_CheckAnyButtonDown(orig_CheckAnyButtonDown orig, global::RoR2.InputBankTest self);
        private static readonly List<hook_CheckAnyButtonDown> hooks = new List<hook_CheckAnyButtonDown>();
        public static event hook_CheckAnyButtonDown CheckAnyButtonDown { add => hooks.Add(value); remove => hooks.Remove(value); }
        internal static bool InvokeCheckAnyButtonDown(global::RoR2.InputBankTest self, Func<global::RoR2.InputBankTest, bool> original)
        {
            orig_CheckAnyButtonDown f = s => original(s);
            foreach (var h in hooks) { var inner = f; var hook = h; f = s => hook(inner, s); }
            return f(self);
        }
    }

    public static class SurvivorCatalog
    {
        public delegate void orig_Init();
        public delegate void hook_Init(orig_Init orig);
        private static readonly List<hook_Init> hooks = new List<hook_Init>();
        public static event hook_Init Init { add => hooks.Add(value); remove => hooks.Remove(value); }
        internal static void InvokeInit(Action original)
        {
            orig_Init f = () => original();
            foreach (var h in hooks) { var inner = f; var hook = h; f = () => hook(inner); }
            f();
        }
    }
}

namespace On.RoR2.UI
{
    public static class HUD
    {
        public delegate void orig_Awake(global::RoR2.UI.HUD self);
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        private static readonly List<hook_Awake> hooks = new List<hook_Awake>();
        public static event hook_Awake Awake { add => hooks.Add(value); remove => hooks.Remove(value); }
        internal static void InvokeAwake(global::RoR2.UI.HUD self, Action<global::RoR2.UI.HUD> original)
        {
            orig_Awake f = s => original(s);
            foreach (var h in hooks) { var inner = f; var hook = h; f = s => hook(inner, s); }
            f(self);
        }
    }

    public static class CharacterSelectController
    {
        public delegate void orig_OnEnable(global::RoR2.UI.CharacterSelectController self);
        public delegate void hook_OnEnable(orig_OnEnable orig, global::RoR2.UI.CharacterSelectController self);
        public delegate void orig_UpdateSurvivorInfoPanel(global::RoR2.UI.CharacterSelectController self);
        public delegate void hook_UpdateSurvivorInfoPanel(orig_UpdateSurvivorInfoPanel orig, global::RoR2.UI.CharacterSelectController self);
        public delegate void orig_RebuildLocal(global::RoR2.UI.CharacterSelectController self, bool deselectButtons);
        public delegate void hook_RebuildLocal(orig_RebuildLocal orig, global::RoR2.UI.CharacterSelectController self, bool deselectButtons);
        private static readonly List<hook_OnEnable> onEnable = new List<hook_OnEnable>();
        private static readonly List<hook_UpdateSurvivorInfoPanel> update = new List<hook_UpdateSurvivorInfoPanel>();
        private static readonly List<hook_RebuildLocal> rebuild = new List<hook_RebuildLocal>();
        public static event hook_OnEnable OnEnable { add => onEnable.Add(value); remove => onEnable.Remove(value); }
        public static event hook_UpdateSurvivorInfoPanel UpdateSurvivorInfoPanel { add => update.Add(value); remove => update.Remove(value); }
        public static event hook_RebuildLocal RebuildLocal { add => rebuild.Add(value); remove => rebuild.Remove(value); }
        internal static void InvokeOnEnable(global::RoR2.UI.CharacterSelectController self, Action<global::RoR2.UI.CharacterSelectController> original)
        {
            orig_OnEnable f = s => original(s);
            foreach (var h in onEnable) { var inner = f; var hook = h; f = s => hook(inner, s); }
            f(self);
        }
        internal static void InvokeUpdateSurvivorInfoPanel(global::RoR2.UI.CharacterSelectController self, Action<global::RoR2.UI.CharacterSelectController> original)
        {
            orig_UpdateSurvivorInfoPanel f = s => original(s);
            foreach (var h in update) { var inner = f; var hook = h; f = s => hook(inner, s); }
            f(self);
        }
        internal static void InvokeRebuildLocal(global::RoR2.UI.CharacterSelectController self, bool deselect, Action<global::RoR2.UI.CharacterSelectController, bool> original)
        {
            orig_RebuildLocal f = (s, d) => original(s, d);
            foreach (var h in rebuild) { var inner = f; var hook = h; f = (s, d) => hook(inner, s, d); }
            f(self, deselect);
        }
    }
}

namespace IL.RoR2
{
    public static class HealthComponent
    {
        public static readonly List<ILContext.Manipulator> manipulators = new List<ILContext.Manipulator>();
        public static event ILContext.Manipulator TakeDamage { add => manipulators.Add(value); remove => manipulators.Remove(value); }
    }
}
