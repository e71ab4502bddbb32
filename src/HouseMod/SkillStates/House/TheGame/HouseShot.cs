/*
 * Holds one shot kind's icon, name and description strings, tint and single BaseShotSkill
 * instance. Unset fields keep these defaults, with color fully transparent.
 */
using RoR2;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Shots;
using EntityStates;
using UnityEngine;
using UnityEngine.UI;
using HouseMod.Modules;

namespace HouseMod.SkillStates.House.TheGame
{
    internal class HouseShot
    {
        public Sprite icon = null;
        public string name = "DefaultShotName";
        public string description = "DefualtShotDescription";
        public Color color = Color.clear;
        public BaseShotSkill skillstate = null;
    }
}
