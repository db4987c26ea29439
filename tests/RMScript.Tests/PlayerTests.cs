/*
 * Checks RMScript's player-related helpers on maps made by Map.Start: player areas, placement of
 * the scenario's external objects, civilization name lookups, replace-unit triggers, patrol and
 * spawn-and-move trigger chains, and the one-time utility start-up. Private methods and fields are
 * reached by reflection through Map.Call and Map.Field. Results are read back from the engine's
 * lists of areas, object definitions, units, groupings and triggers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerAreas_OnePerEligiblePlayer_NamedWithoutGaps()
	{
		RMScript script = Map.Start();
		Map.Call(script, "CreatePlayerAreas", new Class("playerAreas"), 100);

		// Humans only: slots 1 and 3 give Player1 and Player2.
		Assert.Equal(new[] { "Player1", "Player2" }, Engine.Areas.Where(a => a.Built).Select(a => a.Name));
		// Player2's area is placed at the fractions (0.2, 0.3).
		Assert.Equal((0.2f, 0.3f), (Map.Area("Player2").X, Map.Area("Player2").Z));
		// The tile count of 100 is turned into a map fraction with AreaTilesToFraction.
		Assert.Equal(RandomMap.AreaTilesToFraction(100), Map.Area("Player1").Size);

		// With the AI players too, spectators are still left out: slot 6 gives Player5.
		script = Map.Start(s => s.Players[5].Type = "spectator");
		// The two false arguments let AI players in as well.
		Map.Call(script, "CreatePlayerAreas", new Class("playerAreas"), 100, false, false);
		// Seven areas are built once AI players are included and the spectator is left out.
		Assert.Equal(7, Engine.Areas.Count(a => a.Built));
		Assert.Equal("6", Map.Area("Player5").Settings["PlayersArea"]);
	}

	[Fact]
	public void ExternalObjects_ArePlacedInTheirAreas_SkippingWhatCannotBePlaced()
	{
		RMScript script = Map.Start(s => s.ExternalObjects = new List<ExternalObject>
		{
			new ExternalObject { Area = "Player2", Team = 3, Type = "proto", Name = "villagers", Data = "Ro_Civ_Villager", Count = 3, UseQuestTargetIndicator = true },
			new ExternalObject { Area = "Nowhere", Team = 1, Type = "proto", Name = "lost", Data = "Eg_Civ_Villager", Count = 1 },
			new ExternalObject { Area = "Player1", Team = -1, Type = "proto", Name = "noTeam", Data = "Eg_Civ_Villager", Count = 1 },
			new ExternalObject { Area = "Player1", Team = 1, Type = "proto", Name = "noData", Data = "", Count = 1 },
			new ExternalObject { Area = "Player1", Team = 1, Type = "proto", Name = "none", Data = "Eg_Civ_Villager", Count = 0 },
			new ExternalObject { Area = "Free", Team = 0, Type = "proto", Name = "scattered", Data = "BerryBush", Count = 2 },
			new ExternalObject { Area = "Free", Team = 0, Type = "proto", Name = "flag", Data = "Flag", Count = 1, ForceToCenter = true },
			new ExternalObject { Area = "Free", Team = 2, Type = "group", Name = "camp", Data = "Grouping_Camp01", Count = 2, RotateUnitOrientations = true },
			new ExternalObject { Area = "Free", Team = 2, Type = "other", Name = "unknown", Data = "Eg_Civ_Villager", Count = 1 },
		});
		Map.Call(script, "CreatePlayerAreas", new Class("playerAreas"), 100);
		Map.Built("Free", 0.5f, 0.5f, 0.01f);

		Map.Call(script, "PlaceExternalObjects", Map.Field<Class>(script, "mQuestTargetClass"), 0.0f);

		// Only these four get object definitions: "lost" has an unknown area, "noTeam" has team
		// -1, "noData" has empty data, "camp" goes to the groupings and the "other" type is
		// dropped.
		Assert.Equal(new[] { "villagers", "none", "scattered", "flag" }, Engine.ObjectDefs.Select(d => d.Name));
		// Player areas take their objects at the centre, and so does an object forced there.
		Assert.All(Engine.Units.Where(u => u.Proto == "Ro_Civ_Villager"), u => Assert.Equal((3, "80 120"), (u.Owner, Engine.Text(u.X, u.Z))));
		Assert.Equal(3, Engine.ObjectDefs[0].Placed.Count);
		Assert.Equal("200 200", Engine.Text(Engine.Units.Single(u => u.Proto == "Flag").X, Engine.Units.Single(u => u.Proto == "Flag").Z));
		Assert.NotNull(Engine.ObjectDefs[0].QuestTargetIndicator);
		// A count of 0 still gets a definition but places nothing.
		Assert.Empty(Engine.ObjectDefs[1].Placed);
		// Elsewhere they lie anywhere in the area: 1% of the map is a disc of about 23 m.
		Assert.All(Engine.Units.Where(u => u.Proto == "BerryBush"), u => Assert.InRange((u.X - 200.0f) * (u.X - 200.0f) + (u.Z - 200.0f) * (u.Z - 200.0f), 0.0f, 23.0f * 23.0f));
		// 3 villagers + 2 berry bushes + 1 flag = 6 units.
		Assert.Equal(6, Engine.Units.Count);
		Grouping camp = Engine.Groupings.Single();
		Assert.Equal(("camp", "Grouping_Camp01", 2, true), (camp.Name, camp.GroupingName, camp.Placed.Count, camp.RotateUnitOrientations));
		// The grouping takes the quest target class passed to PlaceExternalObjects.
		Assert.Equal("questTargets", camp.Classes.Single().Name);
	}

	[Fact]
	public void CivilizationHelpers_NameThePlayersOwnUnitsAndTechs()
	{
		RMScript script = Map.Start();

		Assert.Equal("Eg_Bldg_TownCenter", script.UtilsCH_GetTownCenter(1));
		Assert.Equal("Ro_Civ_Caravan", script.UtilsCH_GetCaravan(3));
		Assert.Equal("Pe_Bldg_Market", script.UtilsCH_GetPlayerCivUnitBySuffix(2, "Bldg_Market"));
		Assert.Equal(new[] { "Pe_Bldg_Guardtower", "Pe_Bldg_Watchtower", "Pe_Bldg_Fortress" }, new[] { script.UtilsCH_GetGuardtower(2), script.UtilsCH_GetWatchtower(2), script.UtilsCH_GetFortress(2) });
		Assert.Equal(new[] { "Mi_Bldg_Barracks", "Mi_Bldg_ArcheryRange", "Mi_Bldg_Stables" }, new[] { script.UtilsCH_GetCivFactory_INF01(4), script.UtilsCH_GetCivFactory_ARC01(4), script.UtilsCH_GetCivFactory_CAV01(4) });
		Assert.Equal(new List<string> { "In_Bldg_Wall", "In_Bldg_WallGate" }, script.UtilsCH_GetListOfWalls(5));
		Assert.Equal("Ce_Inf_Swordsman", script.UtilsCH_GetCivUnitByClassAndRole(8, RMScript.UnitClassType.Infantry, RMScript.UnitRoleType.AntiInfantry));
		// The role picks the unit within a class: anti-infantry gives the swordsman and
		// anti-cavalry the spearman.
		Assert.Equal("Ce_Inf_Spearman", script.UtilsCH_GetCivUnitByClassAndRole(8, RMScript.UnitClassType.Infantry, RMScript.UnitRoleType.AntiCavalry));
		// A class the civilization has no unit for returns null.
		Assert.Null(script.UtilsCH_GetCivUnitByClassAndRole(8, RMScript.UnitClassType.Ship, RMScript.UnitRoleType.AntiShip));
		// Egyptian is the second row of the age techs, Indian the seventh.
		Assert.Equal((110, 112, 1573), (script.UtilsCH_GetAgeTechID(1, 2), script.UtilsCH_GetAgeTechID(1, 4), script.UtilsCH_GetAgeTechID(5, 2)));
	}

	[Fact]
	public void ReplaceUnit_AddsATriggerOnlyWhereThePlayersOwnNameDiffers()
	{
		RMScript script = Map.Start();

		// Without a player number the trigger is made for player 1, as its effect's text shows.
		script.UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_Market");
		// Player 6's own name is the same, so no trigger is added; the names run 1001 and 1002
		// over three calls, so the index moves on only when a trigger is made.
		script.UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_Market", 6);
		script.UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Inf_Spearman", 3);

		Assert.Equal(new[] { "UtilsCH_REPLACE_1001", "UtilsCH_REPLACE_1002" }, Engine.Triggers.Select(t => t.Name));
		Assert.True(Engine.Triggers[0].Active && Engine.Triggers[0].RunImmediately);
		Assert.Equal("Replace Unit (PlayerID: 1; ProtoUnit: Gr_Bldg_Market; NewProtoUnit: Eg_Bldg_Market)", Engine.Triggers[0].Effects.Single().ToString());
		Assert.Equal("Ro_Inf_Spearman", Engine.Triggers[1].Effects.Single().Params["NewProtoUnit"]);
	}

	[Fact]
	public void Patrol_WalksThePointsInOrderAndBack_RepeatingTheCurrentOrder()
	{
		RMScript script = Map.Start();
		List<RMScript.Vector<float>> points = new List<RMScript.Vector<float>> { new RMScript.Vector<float>(100.0f, 100.0f), new RMScript.Vector<float>(300.0f, 100.0f), new RMScript.Vector<float>(200.0f, 300.0f) };

		script.UtilsCT_createReliablePatrol("guards", 8, 4, points, false, 5.0f, 30.0f);

		string[] locations = { "100,0,100", "300,0,100", "200,0,300" };
		// Only move 0 starts active; the others are fired in turn.
		Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Map.Trigger("UtilsCT_guards1001_MOVE_" + i).Active));
		for (int i = 0; i < 3; i++)
		{
			Trigger move = Map.Trigger("UtilsCT_guards1001_MOVE_" + i);
			// Each move first stores its order i in the ORDER quest var, then sends the army to
			// point i without attack-move.
			Assert.Equal(("UtilsCT_guards1001_ORDER", i.ToString()), (move.Effects[0].Params["QVName"], move.Effects[0].Params["Value"]));
			Assert.Equal((locations[i], "false"), (move.Effects[1].Params["DstPoint"], move.Effects[1].Params["AttackMove"]));

			Trigger repeat = Map.Trigger("UtilsCT_guards1001_REPEAT_" + i);
			Assert.True(repeat.Active && repeat.Loop);
			// Every 30 s the repeat trigger checks that ORDER still equals i and sends the army to
			// point i again.
			Assert.Equal(("30", i.ToString(), locations[i]), (repeat.Conditions[0].Params["Seconds"], repeat.Conditions[1].Params["Value"], repeat.Effects.Single().Params["DstPoint"]));

			// Near its point (5 m) the army is sent on to the next one, after the last to the first.
			Trigger arrive = Map.Trigger("UtilsCT_guards1001_ARRIVE_" + i);
			Assert.Equal((i.ToString(), locations[i], "5"), (arrive.Conditions[0].Params["Value"], arrive.Conditions[1].Params["DstPoint"], arrive.Conditions[1].Params["Distance"]));
			// (i + 1) % 3 wraps the last point (2) round to move 0.
			Assert.Equal(Map.Trigger("UtilsCT_guards1001_MOVE_" + (i + 1) % 3).ID.ToString(), arrive.Effects.Single().Params["EventID"]);
		}
	}

	[Fact]
	public void SpawnAndMove_DeploysAfterTheDelay_AndResendsTheOrderUntilThere()
	{
		RMScript script = Map.Start();
		Dictionary<string, int> units = new Dictionary<string, int> { { "Ce_Inf_Spearman", 2 }, { "Ce_Inf_Swordsman", 3 } };

		// The 20 s delay and 15 m distance are checked on the DEPLOY and REPEAT triggers; the
		// second call differs only in having no delay.
		script.UtilsCT_spawnAndReliablyMove(8, "raiders", units, 20.0f, 15.0f, new RMScript.Vector<float>(300.0f, 300.0f), new RMScript.Vector<float>(120.0f, 80.0f), true, "Agressive");
		script.UtilsCT_spawnAndReliablyMove(8, "now", units, 0.0f, 15.0f, new RMScript.Vector<float>(300.0f, 300.0f), new RMScript.Vector<float>(120.0f, 80.0f), true, "Agressive");

		Army army = Engine.Armies[0];
		Assert.Equal(("UtilsCT_raiders1001_ARMY", 8), (army.Name, army.Owner));
		Trigger deploy = Map.Trigger("UtilsCT_raiders1001_DEPLOY");
		Trigger repeat = Map.Trigger("UtilsCT_raiders1001_REPEAT");
		Assert.Equal("20", deploy.Conditions.Single().Params["Seconds"]);
		// One Army Deploy per dictionary entry, then stance, move and the event that starts the
		// repeat trigger.
		Assert.Equal("Army Deploy, Army Deploy, Army Set Stance, Army Move, Fire Event", Map.Names(deploy.Effects));
		Assert.Equal(("Ce_Inf_Swordsman", "3", "300,0,300"), (deploy.Effects[1].Params["ProtoName"], deploy.Effects[1].Params["Count"], deploy.Effects[1].Params["Location"]));
		Assert.Equal(("Agressive", "120,0,80", "true"), (deploy.Effects[2].Params["Stance"], deploy.Effects[3].Params["DstPoint"], deploy.Effects[3].Params["AttackMove"]));
		Assert.Equal(repeat.ID.ToString(), deploy.Effects[4].Params["EventID"]);
		// The repeat trigger stays off until deploy fires it, then loops.
		Assert.True(!repeat.Active && repeat.Loop);
		// While the army is 15 m or more from 120,0,80, the move order is sent again.
		Assert.Equal((">=", "15", "120,0,80"), (repeat.Conditions[1].Params["Oper"], repeat.Conditions[1].Params["Distance"], repeat.Effects.Single().Params["DstPoint"]));
		// A zero delay gives a deploy trigger with no conditions.
		Assert.Empty(Map.Trigger("UtilsCT_now1002_DEPLOY").Conditions);
	}

	[Fact]
	public void UtilityStartUp_LoadsTheTablesOnce_AndSetsTheTierOnce_WithinTheLevels()
	{
		RMScript script = Map.Start(s => s.Variables["playerLevel"] = JsonDocument.Parse("99").RootElement);
		string[] prefixes = Map.Field<string[]>(script, "m_CivPrefixArray");
		script.UtilsGT_PreInit();
		// Assert.Same shows that the second PreInit kept the same array rather than building new
		// tables.
		Assert.Same(prefixes, Map.Field<string[]>(script, "m_CivPrefixArray"));

		script.UtilsGT_Init();
		// The second Init adds no trigger, so Single finds one.
		script.UtilsGT_Init();
		Trigger tier = Engine.Triggers.Single();
		Assert.Equal(("UtilsGT_PLAYER_TIER_1001", true), (tier.Name, tier.RunImmediately));
		// A playerLevel of 99 sets GT_PlayerTier to 4.
		Assert.Equal(("GT_PlayerTier", "4"), (tier.Effects.Single().Params["QVName"], tier.Effects.Single().Params["Value"]));

		script = Map.Start(s => s.Variables["playerLevel"] = JsonDocument.Parse("5").RootElement);
		script.UtilsGT_Init();
		// A playerLevel of 5 sets the tier to 0.
		Assert.Equal("0", Engine.Triggers.Single().Effects.Single().Params["Value"]);
	}
}
