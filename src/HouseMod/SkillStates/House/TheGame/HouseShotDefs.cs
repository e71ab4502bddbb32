/*
 * Builds the fixed table of shot kinds and four int lists that pick from it. The shots array is
 * filled once, by a static initializer that loads icons from Assets.mainAssetBundle and creates
 * one skill-state object per shot. Its positions line up with ShotEnum when the enum is cast to
 * int. positiveShots, negativeShots, neutralShots and randomShots hold positions in shots and are
 * named after four of the card types.
 */
using RoR2;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Shots;
using EntityStates;
using HouseMod.Modules;
using UnityEngine;

namespace HouseMod.SkillStates.House.TheGame
{
    class HouseShotDefs
    {
        /// <summary>
        /// Built from the same expression as HouseCardDefs.prefix. It must stay above shots,
        /// because static initializers run top to bottom; otherwise every name would be only its
        /// suffix.
        /// </summary>
        public static string prefix = Main.DEVELOPER_PREFIX + "_HOUSE_";

        /// <summary>
        /// The underlying values run 0-8 in this order, the same as positions in shots. For
        /// example, (int)ShotEnum.Double is 4, which is the ExplosiveShot entry. Reordering only
        /// one of the two breaks the match.
        /// </summary>
        public enum ShotEnum { Empty, Standard, Piercing, Buck, Double, Snake, Blank, Mystery, Ace }

        /// <summary>
        /// Position 0 is EmptyShot, with a fully transparent color. Positions 1-6 use the
        /// DotAmmoIMG sprite, while 7 (Mystery) and 8 (Ace) use DiamondAmmoIMG. Colors are (r, g,
        /// b, a) from 0 to 1, so Piercing and Ace share pure red (1, 0, 0, 1).
        /// </summary>
        public static HouseShot[] shots = new HouseShot[]
        {
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = Color.clear,
                name = prefix + "EMPTYSHOT_NAME",
                description = prefix + "EMPTYSHOT_DESCRIPTION",
                skillstate = new EmptyShot()
            },
            #region SHOTS
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (1,0.8f,0,1),
                name = prefix + "STANDARDSHOT_NAME",
                description = prefix + "STANDARDSHOT_DESCRIPTION",
                skillstate = new StandardShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (1,0,0,1),
                name = prefix + "PIERCINGSHOT_NAME",
                description = prefix + "PIERCINGSHOT_DESCRIPTION",
                skillstate = new PiercingShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (0,1,0.8f,1),
                name = prefix + "BUCKSHOT_NAME",
                description = prefix + "BUCKSHOT_DESCRIPTION",
                skillstate = new BuckShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (0,1,0,1),
                name = prefix + "EXPLOSIVESHOT_NAME",
                description = prefix + "EXPLOSIVESHOT_DESCRIPTION",
                skillstate = new ExplosiveShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (0.8f,0,1,1),
                name = prefix + "SNAKESHOT_NAME",
                description = prefix + "SNAKESHOT_DESCRIPTION",
                skillstate = new SnakeShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DotAmmoIMG"),
                color = new Color (1,1,1,1),
                name = prefix + "BLANKSHOT_NAME",
                description = prefix + "BLANKSHOT_DESCRIPTION",
                skillstate = new BlankShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DiamondAmmoIMG"),
                color = new Color (.7f, 1,.4f,1),
                name = prefix + "MYSTERYSHOT_NAME",
                description = prefix + "MYSTERYSHOT_DESCRIPTION",
                skillstate = new MysteryShot()
            },
            new HouseShot
            {
                icon = Assets.mainAssetBundle.LoadAsset<Sprite>("DiamondAmmoIMG"),
                color = new Color (1,0,0,1),
                name = prefix + "ACESHOT_NAME",
                description = prefix + "ACESHOT_DESCRIPTION",
                skillstate = new AceShot()
            }
            #endregion
            
        };



        /// <summary>
        /// Positions 2-4: Piercing, Buck and Explosive.
        /// </summary>
        public static int[] positiveShots = new int[]
        {
            2,3,4
        };
        /// <summary>
        /// Positions 5 and 6: Snake and Blank.
        /// </summary>
        public static int[] negativeShots = new int[]
        {
            5,6
        };
        /// <summary>
        /// Both this list and randomShots hold 2-6, the union of the two lists above. None of the
        /// four lists includes 0, 1, 7 or 8.
        /// </summary>
        public static int[] neutralShots = new int[]
        {
            2,3,4,5,6
        };
        public static int[] randomShots = new int[]
        {
            2,3,4,5,6
        };
    }
}
