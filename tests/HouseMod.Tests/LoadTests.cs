/*
 * Checks that loading the plugin registers the House survivor with its base stats, five skill
 * families and a monster master.
 */
using System.Linq;
using RoR2;
using Xunit;

namespace HouseMod.Tests
{
    [Collection("game")]
    public class LoadTests
    {
        [Fact]
        public void PluginLoadPutsHouseInTheSurvivorCatalogWithItsFiveSkillFamilies()
        {
            Game.Load();
            var house = SurvivorCatalog.survivorDefs.Single(s => s.bodyPrefab.name == "ValrodorHouse");
            var body = house.bodyPrefab.GetComponent<CharacterBody>();
            Assert.Equal(110f, body.baseMaxHealth);
            Assert.Equal(12f, body.baseDamage);
            // Distinct families are counted, not GenericSkill components, so a family shared by
            // two slots counts once.
            Assert.Equal(5, house.bodyPrefab.GetComponents<GenericSkill>().Select(s => s.skillFamily).Distinct().Count());
            Assert.NotNull(MasterCatalog.FindMasterPrefab("HouseMonsterMaster"));
        }
    }
}
