// Stand-in for MonoMod's IL editing (MonoMod.Cil) and the hook classes HookGen makes (On.* / IL.*).
// On.* hooks really wrap the stand-in's methods (later hooks outermost); IL.* manipulators are stored but never
// applied, since there is no IL here: an ILCursor finds nothing.
using System;
using System.Collections.Generic;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace MonoMod.Cil
{
    public class ILLabel { }

    public class ILContext
    {
        public delegate void Manipulator(ILContext il);
        public readonly List<Instruction> Instrs = new List<Instruction>();
    }

    public enum MoveType { Before, After, AfterLabel }

    public class ILCursor
    {
        public ILContext Context;
        public int Index;
        public ILCursor(ILContext context) { Context = context; }
        public bool TryGotoNext(params Func<Instruction, bool>[] predicates) => TryGotoNext(MoveType.Before, predicates);
        public bool TryGotoNext(MoveType moveType, params Func<Instruction, bool>[] predicates)
        {
            var instrs = Context.Instrs;
            for (int i = Index; i + predicates.Length <= instrs.Count; i++)
            {
                bool all = true;
                for (int j = 0; j < predicates.Length && all; j++) all = predicates[j](instrs[i + j]);
                if (all) { Index = moveType == MoveType.After ? i + predicates.Length : i; return true; }
            }
            return false;
        }
        public ILCursor Emit(OpCode opcode) { Context.Instrs.Insert(Index++, Instruction.Create(opcode)); return this; }
        /// <summary>
        /// Inserts a nop whatever opcode and label are passed, where MonoMod emits the given branch
        /// to that label.
        /// </summary>
        public ILCursor Emit(OpCode opcode, ILLabel label) { Context.Instrs.Insert(Index++, Instruction.Create(OpCodes.Nop)); return this; }
        /// <summary>
        /// Inserts a nop where MonoMod would emit a call to the delegate, so the callback never
        /// runs.
        /// </summary>
        public int EmitDelegate<T>(T cb) where T : Delegate { Context.Instrs.Insert(Index++, Instruction.Create(OpCodes.Nop)); return Index; }
    }

    public static class ILPatternMatchingExt
    {
        public static bool MatchLdloc(this Instruction i, out int index)
        {
            switch (i.OpCode.Code)
            {
                case Code.Ldloc_0: case Code.Ldloc_1: case Code.Ldloc_2: case Code.Ldloc_3: index = i.OpCode.Code - Code.Ldloc_0; return true;
                case Code.Ldloc: case Code.Ldloc_S: index = ((VariableReference)i.Operand).Index; return true;
                default: index = -1; return false;
            }
        }
        public static bool MatchLdarg(this Instruction i, int index)
        {
            switch (i.OpCode.Code)
            {
                case Code.Ldarg_0: case Code.Ldarg_1: case Code.Ldarg_2: case Code.Ldarg_3: return i.OpCode.Code - Code.Ldarg_0 == index;
                case Code.Ldarg: case Code.Ldarg_S: return ((ParameterReference)i.Operand).Index == index;
                default: return false;
            }
        }
        public static bool MatchCall<T>(this Instruction i, string name) => i.OpCode.Code == Code.Call && i.Operand?.ToString().Contains(typeof(T).Name + "::" + name) == true;
        public static bool MatchLdcR4(this Instruction i, float value) => i.OpCode.Code == Code.Ldc_R4 && Equals(i.Operand, value);
        public static bool MatchMul(this Instruction i) => i.OpCode.Code == Code.Mul;
        /// <summary>
        /// The label is always null here, where MonoMod gives the branch's target.
        /// </summary>
        public static bool MatchBltUn(this Instruction i, out ILLabel label) { label = null; return i.OpCode.Code == Code.Blt_Un; }
    }
}

namespace MonoMod
{
    /// <summary>A hook chain: each added hook wraps the ones added before it, the original method innermost.</summary>
    public class HookChain<THook> where THook : Delegate
    {
        public readonly List<THook> hooks = new List<THook>();
        public void Add(THook h) => hooks.Add(h);
        public void Remove(THook h) => hooks.Remove(h);
    }
}
