// The host's part, and no more: the lobby's options, BepInEx loading HousePlugin, a run with House, then one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HouseMod;
using HouseMod.Modules;
using HouseMod.Modules.Components;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.UI;
using UnityEngine;

// Runs the House mod from the command line. It reads option pairs, loads the plugin with the
// chosen companion mods and prints the character-select tab and card panel. It then starts a run
// with the chosen loadout and artifact, spawns House with a row of Lemurians, and handles one
// command per line from standard input until input ends. The player's body, skill locator and
// passive manager are looked up again for every line, because House can die or become another body
// between commands. Parse errors are printed straight away; any other exception goes into
// Engine.errors, and the errors gathered during a command are printed after it.
var options = new Dictionary<string, string>();
// Arguments are read in pairs, so "--deck fullhouse" gives options["deck"] = "fullhouse". A last
// argument without a partner is ignored, and a repeated name keeps its later value.
for (int i = 0; i + 1 < args.Length; i += 2) options[args[i].TrimStart('-')] = args[i + 1];
string Option(string name, string fallback) => options.TryGetValue(name, out var v) ? v : fallback;
var modGuids = new Dictionary<string, string> { ["scepter"] = "com.DestroyedClone.AncientScepter", ["emotes"] = "com.weliveinasociety.CustomEmotesAPI", ["riskofoptions"] = "com.rune580.riskofoptions", ["kka"] = "com.Kingpinush.KingKombatArena" };
// Each short name in the comma list is looked up in modGuids, so "scepter,emotes" gives two GUIDs.
// An unknown name throws KeyNotFoundException here, before any plugin loads.
var mods = Option("mods", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(m => modGuids[m]).ToList();

GameHost.LoadPlugin<HousePlugin>(mods);
// First throws if no survivor has a body prefab named ValrodorHouse, so the script needs the
// plugin's survivor to be registered.
var house = SurvivorCatalog.survivorDefs.First(s => s.bodyPrefab.name == "ValrodorHouse");
var select = GameHost.OpenCharacterSelect(house);
Engine.Run(0.2f);
Console.WriteLine("== Character select: " + Language.GetString(house.displayNameToken) + ", tab '" + HouseLoadoutOverview.OverviewButton.text + "'");
foreach (var group in new[] { "Shots", "StandardSpread", "FullHouse", "Tarot" })
{
    // Each group is a ChildLocator entry on the overview panel, and its icons are the
    // TooltipComponents beneath it.
    var icons = HouseLoadoutOverview.OverviewPanel.GetComponent<ChildLocator>().FindChild(group).GetComponentsInChildren<TooltipComponent>();
    Console.WriteLine($"  {group} ({icons.Length}): " + string.Join(", ", icons.Select(t => Language.GetString(t.tooltipName))));
}

// The loadout below maps the first four GenericSkill components, in component order, to deck,
// primary, reload and card art.
var skills = house.bodyPrefab.GetComponents<GenericSkill>();
// Finds the option's position among the choices. An unknown or misspelt value gives IndexOf -1,
// which Math.Max turns into variant 0. For example, --deck divination gives 2 and --deck foo gives
// 0.
int Variant(string name, params string[] choices) => Math.Max(0, Array.IndexOf(choices, Option(name, choices[0])));
var loadout = new Dictionary<RoR2.Skills.SkillFamily, int>
{
    [skills[0].skillFamily] = Variant("deck", "standard", "fullhouse", "divination"),
    [skills[1].skillFamily] = Variant("primary", "empty", "quickdraw"),
    [skills[2].skillFamily] = Variant("reload", "standard", "allin"),
    [skills[3].skillFamily] = Variant("cardart", "hop", "sweep"),
};
// Only the exact value "wildroom" enables the artifact; any other value starts the run with no
// artifacts.
var artifacts = Option("artifact", "") == "wildroom" ? new[] { ArtifactOfWildroom.artifactOfWildroom } : new ArtifactDef[0];
GameHost.StartRun(loadout, artifacts);
var player = GameHost.SpawnPlayer(house.bodyPrefab);
int enemies = int.Parse(Option("enemies", "1"));
float distance = float.Parse(Option("distance", "12"), CultureInfo.InvariantCulture);
// Spaces the enemies 3 units apart and centres the row on x = 0. With 3 enemies they stand at x =
// -3, 0 and 3, all at z = distance.
for (int i = 0; i < enemies; i++) GameHost.SpawnMonster("LemurianMaster", new Vector3(i * 3f - (enemies - 1) * 1.5f, 0f, distance));
Engine.Run(0.6f);
// Prints the skill name of the chosen deck variant, which is the variant index the loadout stored
// for the first skill family.
Console.WriteLine("== Run started: House with " + Language.GetString(skills[0].skillFamily.variants[loadout[skills[0].skillFamily]].skillDef.skillNameToken) + $", {enemies} enemies");
Status();

string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    var body = player.GetBody();
    var locator = body ? body.skillLocator : null;
    var manager = body ? body.GetComponent<HousePassiveManager>() : null;
    // Stays null while the body carries a HousePassiveManager. Otherwise it holds "House is dead"
    // when there is no body, or a description of whatever body the player has instead.
    string missing = !body ? "House is dead" : manager ? null : OtherBody(body);
    try
    {
        switch (parts[0])
        {
            // This guard comes before the other cases, so a command that needs House's skills or
            // body prints the reason and does nothing. Commands outside this list, such as wait,
            // status, gold, item, option, select and stage, still run.
            case "primary" or "card" or "key" or "jump" or "emote" or "arena" when missing != null: Console.WriteLine(missing); break;
            // Pressed compares the slot's stock before and after the press to decide whether the
            // skill actually fired.
            case "primary": Console.WriteLine(Pressed(locator.primary, () => GameHost.Press(locator.primary), "fired")); Engine.Run(0.1f); break;
            case "card" or "key":
                // A missing slot number raises IndexOutOfRangeException and a non-number raises
                // FormatException; both are caught below and printed.
                int n = int.Parse(parts[1]);
                if (n < 1 || n > 3) { Console.WriteLine("card slots are 1, 2 and 3"); break; }
                // Card slot 1 is the secondary skill, slot 2 the utility skill and slot 3 the
                // special skill.
                var slot = new[] { locator.secondary, locator.utility, locator.special }[n - 1];
                var card = Language.GetString(HouseCardDefs.cards[manager.handCards[n - 1]].name);
                var key = new[] { Config.CardSlot1, Config.CardSlot2, Config.CardSlot3 }[n - 1].Value.MainKey;
                // "card" presses the skill directly. "key" presses the configured keyboard key and
                // advances one step so that the input is read before Pressed compares stock.
                Console.WriteLine(Pressed(slot, parts[0] == "card" ? () => GameHost.Press(slot) : () => { Input.Press(key); Engine.Step(); }, "played " + card));
                break;
            case "jump":
                // The move direction is set before Jump so that the jump carries House forwards
                // instead of straight up.
                body.characterMotor.moveDirection = body.characterDirection.forward;
                body.characterMotor.Jump(1f, 1f);
                Engine.Step();
                Console.WriteLine($"jumped forwards, position {body.transform.position}");
                break;
            case "wait": Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture)); Console.WriteLine($"waited {parts[1]} s"); break;
            case "status": Status(); break;
            case "gold": player.GiveMoney(uint.Parse(parts[1])); Console.WriteLine("money " + player.money); break;
            case "item":
                // Matches either the exact name, ignoring case, or any name containing the
                // upper-cased argument. For example, "syringe" finds Syringe by its exact name.
                var item = ItemCatalog.allItemDefs.FirstOrDefault(d => string.Equals(d.name, parts[1], StringComparison.OrdinalIgnoreCase) || d.name.Contains(parts[1].ToUpper()));
                // The optional third word is the count; without it, one item is given.
                if (item) player.inventory.GiveItemPermanent(item, parts.Length > 2 ? int.Parse(parts[2]) : 1);
                Console.WriteLine(item ? "got " + item.name : "no such item");
                break;
            case "option":
                // The option name is every word between the command and the last word, and the
                // last word is the value. "option Hotbar Scale 1.5" sets "Hotbar Scale" to "1.5".
                // With only two words the name is empty.
                var name = string.Join(' ', parts.Skip(1).Take(parts.Length - 2));
                var option = RiskOfOptions.ModSettingsManager.Find(name);
                var entry = HousePlugin.instance.Config.Entries.Values.FirstOrDefault(e => e.Definition.Key == name);
                if (entry == null) { Console.WriteLine("no such option"); break; }
                // When Risk of Options registered the entry, the value goes through that option's
                // SetValue, as the settings page would set it. Otherwise it is converted to the
                // entry's type with the invariant culture.
                if (option != null) option.SetValue(parts[^1]);
                else entry.BoxedValue = Convert.ChangeType(parts[^1], entry.SettingType, CultureInfo.InvariantCulture);
                Console.WriteLine($"{name} = {parts[^1]}" + (HouseHUDManager.HouseHotbar ? $"; hotbar at {HouseHUDManager.HouseHotbar.anchoredPosition}, scale {HouseHUDManager.HouseHotbar.localScale.x}" : ""));
                break;
            case "select":
                var def = SurvivorCatalog.survivorDefs.FirstOrDefault(s => s.name.Equals(parts[1], StringComparison.OrdinalIgnoreCase) || s.bodyPrefab.name.Equals(parts[1], StringComparison.OrdinalIgnoreCase));
                if (!def) { Console.WriteLine("no such survivor"); break; }
                select.SelectSurvivor(def);
                Engine.Run(0.2f);
                Console.WriteLine($"selected {parts[1]}: tab '{HouseLoadoutOverview.OverviewButton.text}', cards panel shown: {HouseLoadoutOverview.OverviewPanel.activeSelf}");
                break;
            // Moves to the scene after the number of cleared stages, wrapping around the scene
            // catalog. With 2 stages cleared and 10 scenes, it loads scene 3.
            case "stage": GameHost.StartStage(SceneCatalog.allSceneDefs[(Run.instance.stageClearCount + 1) % SceneCatalog.allSceneDefs.Length]); Engine.Run(0.6f); Console.WriteLine("stage " + Stage.instance.sceneDef.cachedName); break;
            case "emote":
                EmotesAPI.CustomEmotesAPI.PlayAnimation(parts[1], body);
                var animator = body.GetComponent<ModelLocator>().modelTransform.GetComponent<Animator>();
                Console.WriteLine("weapon layer plays " + (animator.playing.TryGetValue(8, out var state) ? state : "(nothing)"));
                break;
            case "arena":
                // Turns the arena game mode on, then puts the body into or takes it out of the
                // waiting area. Any word other than "on" removes it.
                KingKombatArena.KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE = true;
                if (parts[1] == "on") KingKombatArena.KingKombatArenaMainPlugin.waitingArea.Add(body.gameObject);
                else KingKombatArena.KingKombatArenaMainPlugin.waitingArea.Remove(body.gameObject);
                Engine.Step();
                Console.WriteLine("hotbar scale " + (HouseHUDManager.HouseHotbar ? HouseHUDManager.HouseHotbar.localScale.x : 0));
                break;
            default: Console.WriteLine("unknown command"); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is IndexOutOfRangeException)
    {
        Console.WriteLine($"can't do '{line.Trim()}': {e.Message}");
    }
    catch (Exception e) { Engine.errors.Add(e); }
    // Printing and then clearing the list means each command shows only the errors raised while it
    // ran, each with its first stack frame.
    foreach (var e in Engine.errors) Console.WriteLine("!! " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    Engine.errors.Clear();
}

// Decides what a press did from the stock alone. A drop in stock means the skill was used.
// Otherwise, stock below the skill's required stock means the slot is still cooling down. Anything
// else means the running state in the slot's state machine refused the new one. For example, stock
// 1 falling to 0 reports done.
string Pressed(GenericSkill slot, Action press, string done)
{
    int stock = slot.stock;
    press();
    return slot.stock < stock ? done : stock < slot.skillDef.requiredStock ? "slot cooling down" : $"refused: {slot.stateMachine.state.GetType().Name} still running";
}

// Drops Unity's "(Clone)" suffix so the prefab name is shown, with health rounded to whole
// numbers.
string OtherBody(CharacterBody body) => $"the player is {body.name.Replace("(Clone)", "")}, health {body.healthComponent.health:0}/{body.healthComponent.fullHealth:0}";

// Prints House's full state, or a short line when House is dead or the player controls another
// body.
void Status()
{
    var body = player.GetBody();
    if (!body) { Console.WriteLine("House is dead"); return; }
    Console.WriteLine($"  stage {Stage.instance.sceneDef.cachedName}, position {body.transform.position}");
    var pm = body.GetComponent<HousePassiveManager>();
    if (!pm) { Console.WriteLine("  " + OtherBody(body)); return; }
    string Shot(int i) => Language.GetString(HouseShotDefs.shots[i].name);
    Console.WriteLine("  hand: " + string.Join(" | ", pm.handCards.Select(c => Language.GetString(HouseCardDefs.cards[c].name))));
    Console.WriteLine($"  draw pile {pm.gameDeck.Count}, discard pile {pm.gameDeckDiscardPile.Count}");
    // Lists the six chambers in firing order by looking each one up through roulleteOrder. A
    // priority shot of 0 is shown as none.
    Console.WriteLine($"  cylinder (position {pm.roulleteOrderPosition}): " + string.Join(", ", Enumerable.Range(0, 6).Select(i => Shot(pm.roulleteAmmo[pm.roulleteOrder[i]]))) + "; priority shot: " + (pm.roulletePriorityShot == 0 ? "none" : Shot(pm.roulletePriorityShot)));
    Console.WriteLine("  buffs: " + string.Join(", ", body.ActiveBuffs().Select(b => BuffCatalog.GetBuffDef(b).name + " x" + body.GetBuffCount(b))));
    var hc = body.healthComponent;
    Console.WriteLine($"  health {hc.health:0}/{hc.fullHealth:0}, shield {hc.shield:0}, barrier {hc.barrier:0}, money {player.money}, move speed {body.moveSpeed:0.##}, attack speed {body.attackSpeed:0.##}, armor {body.armor:0}");
    Console.WriteLine("  items: " + string.Join(", ", player.inventory.AllItems().Select(p => ItemCatalog.GetItemDef(p.Key).name + " x" + p.Value)));
    // Skip(1) leaves out the first skill in allSkills and lists the rest with their stock and
    // cooldown.
    Console.WriteLine("  skills: " + string.Join(", ", body.skillLocator.allSkills.Skip(1).Select(s => $"{Language.GetString(s.skillNameToken)} stock {s.stock} cooldown {s.cooldownRemaining:0.#}")));
    if (HouseHUDManager.HouseHotbar)
    {
        Console.WriteLine("  hotbar: cards " + string.Join(" | ", HouseHUDManager.CardTooltips.Select(t => Language.GetString(t.tooltipName))) + "; draw pile " + HouseHUDManager.DrawPile.text
            + "; cooldowns [" + string.Join(",", HouseHUDManager.HotbarCooldown.Select(t => t.text)) + "]; keys [" + string.Join(",", HouseHUDManager.HotbarKeys.Select(t => t.text)) + "]; scale " + HouseHUDManager.HouseHotbar.localScale.x);
        Console.WriteLine("  crosshair: " + string.Join(", ", HouseHUDManager.ShotAmmo.Select(i => i.color.ToString())) + "; priority scale " + HouseHUDManager.PrioityShot.transform.localScale.x);
    }
    Console.WriteLine("  global HUD: wheel [" + string.Join(" | ", HouseGlobalHUDManager.WildWheel.Select(t => t.text)) + "], timer '" + HouseGlobalHUDManager.StageDetonationTimer.text + "', madness '" + HouseGlobalHUDManager.WildMadnessLevel.text + "'");
    // Lists every other live body, such as the spawned Lemurians, with its team and health.
    foreach (var other in CharacterBody.instancesList.Where(b => b && b != body))
        Console.WriteLine($"  {other.name.Replace("(Clone)", "")} team {other.teamComponent.teamIndex} health {other.healthComponent.health:0}/{other.healthComponent.fullHealth:0}");
}
