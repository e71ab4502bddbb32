/*
 * Holds what the card tables set for one card: its looks, its category, three on/off flags and one
 * BaseCardSkill instance. Any field an initializer leaves out keeps the default here, such as
 * Color.clear (fully transparent) and CardType.None.
 */
using System;
using RoR2;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using EntityStates;
using UnityEngine;
using UnityEngine.UI;
using HouseMod.Modules;

namespace HouseMod.SkillStates.House.TheGame
{
    internal class HouseCard
    {
        public Sprite cardArt = null;
        public Sprite cardIcon = null;
        public string name = "DefaultCardName";
        public string description = "DefualtCardDescription";
        public Color color = Color.clear;
        public CardType type = CardType.None;
        public BaseCardSkill skillstate = null;
        public bool exhaust = false;
        public bool etherial = false;
        public bool indestructible = false;
        public enum CardType
        {
            Positive,
            Negative,
            Neutral,
            Random,
            None,
        }
    }
}
