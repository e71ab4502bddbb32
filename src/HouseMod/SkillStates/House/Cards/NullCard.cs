/*
 * A card skill that adds nothing to BaseCardSkill.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class NullCard : BaseCardSkill
    {
    }
}
