/*
 * Creates the mod's buff definitions and queues them for the content pack. RegisterBuffs calls
 * AddNewBuff once per buff, building a BuffDef with its name, color, stacking and debuff flags.
 * The icon sprite is taken from the asset bundle under the buff's own name, so
 * Assets.PopulateAssets must have run first. RemoveStacksOfAnte removes up to a given number of
 * Ante stacks.
 */
using RoR2;
using UnityEngine;

namespace HouseMod.Modules
{
    public static class Buffs
    {
        internal static BuffDef Ante;
        internal static BuffDef Spadesbuff;
        internal static BuffDef TabulaRasa;
        internal static BuffDef Lucky7buff;
        internal static BuffDef CupsBuff;
        internal static BuffDef Deuces;
        internal static BuffDef Flush;
        internal static BuffDef StarBuff;

        internal static BuffDef ArmorUp;
        internal static BuffDef ArmorDown;
        internal static BuffDef ASUp;
        internal static BuffDef ASDown;
        internal static BuffDef DamageUp;
        internal static BuffDef DamageDown;
        internal static BuffDef MSUp;
        internal static BuffDef MSDown;
        internal static BuffDef RegenUp;
        internal static BuffDef RegenDown;

        internal static void RegisterBuffs()
        {
            // Ante is the only stacking buff in this first group; TabulaRasa is its only debuff.
            Ante = AddNewBuff("HouseAnte", Color.yellow, true, false);
            Spadesbuff = AddNewBuff("HouseSpades", Color.white, false, false);
            TabulaRasa = AddNewBuff("HouseTabulaRasa", Color.grey, false, true);
            Lucky7buff = AddNewBuff("HouseLucky7", Color.green, false, false);
            CupsBuff = AddNewBuff("HouseCups", Color.cyan, false, false);
            Deuces = AddNewBuff("HouseDeuces", Color.red, false, false);
            Flush = AddNewBuff("HouseFlush", Color.red, false, false);
            StarBuff = AddNewBuff("HouseStar", Color.yellow, false, false);

            // Each stat pair stacks; the Up half is a buff and the Down half a debuff.
            ArmorUp = AddNewBuff("HouseArmorUp", Color.green, true, false);
            ArmorDown = AddNewBuff("HouseArmorDown", Color.red, true, true);
            ASUp = AddNewBuff("HouseASUp", Color.green, true, false);
            ASDown = AddNewBuff("HouseASDown", Color.red, true, true);
            DamageUp = AddNewBuff("HouseDamageUp", Color.green, true, false);
            DamageDown = AddNewBuff("HouseDamageDown", Color.red, true, true);
            MSUp = AddNewBuff("HouseMSUp", Color.green, true, false);
            MSDown = AddNewBuff("HouseMSDown", Color.red, true, true);
            RegenUp = AddNewBuff("HouseRegenUp", Color.green, true, false);
            RegenDown = AddNewBuff("HouseRegenDown", Color.red, true, true);
        }

        internal static BuffDef AddNewBuff(string buffName, Color buffColor, bool canStack, bool isDebuff)
        {
            BuffDef buffDef = ScriptableObject.CreateInstance<BuffDef>();
            buffDef.name = buffName;
            buffDef.buffColor = buffColor;
            buffDef.canStack = canStack;
            buffDef.isDebuff = isDebuff;
            // A sprite missing from the bundle leaves the icon null rather than failing.
            buffDef.iconSprite = Assets.mainAssetBundle.LoadAsset<Sprite>(buffName);

            ContentPacks.buffDefs.Add(buffDef);
            return buffDef;
        }

        public static void RemoveStacksOfAnte(CharacterBody body, int count)
        {
            // Clamped to the stacks present: with 3 stacks, a count of 5 removes 3 and a count of
            // 2 removes 2. Zero or a negative count removes none. RemoveBuff takes off one stack
            // per call.
            int stacks = Mathf.Min(count, body.GetBuffCount(Ante));
            for (int i = 0; i < stacks; i++)
            {
                body.RemoveBuff(Ante);
            }
        }
    }
}
