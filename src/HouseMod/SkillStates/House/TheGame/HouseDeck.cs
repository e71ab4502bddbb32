/*
 * A serializable pair of one SkillDef and an int array of card positions, the element type that
 * HouseCardDefs.houseDecks holds.
 */
using System;
using RoR2;
using RoR2.Skills;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using EntityStates;
using HouseMod.Modules;
using UnityEngine;

namespace HouseMod.SkillStates.House.TheGame
{
    [System.Serializable]
    public class HouseDeckDef
    {
        public SkillDef deckSkillDef;
        public int[] deckCards;
    }
}
