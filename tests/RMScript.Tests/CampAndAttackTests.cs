/*
 * Exercises the camp and attack helpers of RMScript on a 400 m map made by Map.Start, then reads
 * the engine's recorded units, armies, object definitions and triggers to check names, parameters
 * and how the triggers link up. The camp tests follow the chain start → spawn → move → loop
 * through the EventID parameters of trigger effects. They also check that both camp variants draw
 * on one index counter, which begins at 1001. The attack tests reach private helpers by reflection
 * through Map.Call and check how the deploy, delay, loop, drop-off and movement triggers fire one
 * another. Each test begins with its own Map.Start.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CampAndAttackTests
{
	[Fact]
	public void CampAtLocForceArmy_PlacesTheFactoryAndChainsItsTriggers()
	{
		RMScript script = Map.Start();
		Class spawner = new Class("spawner");

		// On the 400 m map the fractions 0.25 and 0.75 place the factory at 0.25 × 400 = 100 m and
		// 0.75 × 400 = 300 m, which the next assertion checks; this is the first camp, so every
		// name carries CAMPL_1001.
		int spawnID = script.UtilsCA_MakeCampAtLocForceArmy(2, "Pe_Bldg_Market", "Pe_Civ_Caravan", 10.0f, 15.0f, "200,0,200", spawner, 0.25f, 0.75f, "STOP_CAMPS", 3, 25.0f);

		Unit factory = Engine.Units.Single();
		Assert.Equal(("Pe_Bldg_Market", 2, 100.0f, 300.0f), (factory.Proto, factory.Owner, factory.X, factory.Z));
		// The spawn army holds the placed factory and nothing else.
		Assert.Equal(new List<int> { factory.ID }, Engine.Armies.Single(a => a.Name == "UtilsCA_CAMPL_1001_ARMY_SPAWN").Units);
		Army deploy = Engine.Armies.Single(a => a.Name == "UtilsCA_CAMPL_1001_ARMY_DEPLOY");

		// The loop trigger starts inactive, repeats, and waits the 25 s given as the last
		// argument.
		Trigger loop = Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_LOOP");
		Assert.True(loop.Loop);
		Assert.False(loop.Active);
		Assert.Equal("25", loop.Conditions.Single().Params["Seconds"]);
		Trigger move = Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_MOVE");
		// The move trigger's one effect fires the loop trigger.
		Assert.Equal(loop.ID.ToString(), move.Effects.Single().Params["EventID"]);

		Trigger spawn = Engine.Triggers[spawnID];
		Assert.Equal("UtilsCA_CAMPL_1001_TRIGGER_SPAWN", spawn.Name);
		Assert.False(spawn.Active);
		// With a quest var name given there are six conditions, and the fourth checks STOP_CAMPS;
		// the camp built by Main in CaravanBlitzTests has five, with no check ahead of Player
		// Population.
		Assert.Equal("Timer, Army Distance to Point, Player Unit Count, Quest Var Check, Player Population, Quest Var Check", Map.Names(spawn.Conditions));
		Assert.Equal("STOP_CAMPS", spawn.Conditions[3].Params["QVName"]);
		// SrcArmy joins owner and army ID with a colon, here player 2 and the deploy army.
		Assert.Equal("2:" + deploy.ID, spawn.Effects[0].Params["SrcArmy"]);
		// Units deploy at the factory's position (100,0,300), not at the "200,0,200" argument.
		Assert.Equal("100,0,300", spawn.Effects[0].Params["Location"]);
		Assert.Equal(move.ID.ToString(), spawn.Effects[1].Params["EventID"]);

		// The start trigger waits the 10 s start delay and then fires the inactive spawn trigger.
		Trigger start = Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_START");
		Assert.Equal("10", start.Conditions.Single().Params["Seconds"]);
		Assert.Equal(spawnID.ToString(), start.Effects.Single().Params["EventID"]);
	}

	[Fact]
	public void CampInArea_WithoutAreaOrFactory_ReturnsMinusOneAndMakesNothing()
	{
		RMScript script = Map.Start();
		Area area = Map.Built("campArea", 0.5f, 0.5f, 0.01f);

		// A null area makes the call return -1.
		Assert.Equal(-1, script.UtilsCA_MakeCampInArea(2, "Pe_Bldg_Market", "Pe_Civ_Caravan", 0.0f, 10.0f, null, new Class("spawner"), null, 0.0f, 0.0f));
		// An empty factory name returns -1 as well, even with a built area.
		Assert.Equal(-1, script.UtilsCA_MakeCampInArea(2, "", "Pe_Civ_Caravan", 0.0f, 10.0f, null, new Class("spawner"), area, 0.0f, 0.0f));
		// Neither failed call leaves any trigger or army behind.
		Assert.Empty(Engine.Triggers);
		Assert.Empty(Engine.Armies);

		// The index did not advance; the start delay leaves the spawn trigger to the start trigger.
		int spawnID = script.UtilsCA_MakeCampInArea(2, "Pe_Bldg_Market", "Pe_Civ_Caravan", 5.0f, 10.0f, null, new Class("spawner"), area, 0.0f, 0.0f);
		// The spawn trigger is created before the start trigger, so the start trigger sits at
		// index 1.
		Assert.Equal(new[] { "UtilsCA_CAMPA_1001_TRIGGER_SPAWN", "UtilsCA_CAMPA_1001_TRIGGER_START" }, Engine.Triggers.Select(t => t.Name));
		Assert.False(Engine.Triggers[spawnID].Active);
		Assert.Equal(spawnID.ToString(), Engine.Triggers[1].Effects.Single().Params["EventID"]);
	}

	[Fact]
	public void Camps_ShareTheIndex_AndBothKeepTheMaintainCount()
	{
		RMScript script = Map.Start();
		Class spawner = new Class("spawner");
		Area area = Map.Built("campArea", 0.5f, 0.5f, 0.01f);

		// In an area: edge and class distances above zero add their constraints; "<" on the maintain count.
		script.UtilsCA_MakeCampInArea(2, "Pe_Bldg_Market", "Pe_Civ_Caravan", 0.0f, 10.0f, null, spawner, area, 4.0f, 20.0f, null, 3);
		// At a location: "<" on the maintain count.
		script.UtilsCA_MakeCampAtLoc(2, "Pe_Bldg_Market", "Pe_Civ_Caravan", 0.0f, 10.0f, null, spawner, 0.2f, 0.2f, null, 3);

		Trigger inArea = Map.Trigger("UtilsCA_CAMPA_1001_TRIGGER_SPAWN");
		// The in-area camp took 1001 and this one 1002, so both variants share one counter.
		Trigger atLoc = Map.Trigger("UtilsCA_CAMPL_1002_TRIGGER_SPAWN");
		// A maintain count of 3 becomes the third condition, "< 3", in both variants.
		Assert.Equal(("<", "3"), (inArea.Conditions[2].Params["Oper"], inArea.Conditions[2].Params["Count"]));
		Assert.Equal(("<", "3"), (atLoc.Conditions[2].Params["Oper"], atLoc.Conditions[2].Params["Count"]));
		// The edge distance 4.0 and class distance 20.0 each add one constraint to the first
		// object definition, in that order.
		Assert.Equal(new[] { "UtilsCA_CAMPA_1001_EDGE", "UtilsCA_CAMPA_1001_CLASS" }, Engine.ObjectDefs[0].Constraints.Select(c => c.Name));

		// Without a start delay the spawn triggers stay active and get no start trigger.
		Assert.True(inArea.Active && atLoc.Active);
		Assert.DoesNotContain(Engine.Triggers, t => t.Name.EndsWith("_TRIGGER_START"));
		Assert.DoesNotContain(Engine.Triggers, t => t.Name.EndsWith("_TRIGGER_MOVE"));
	}

	[Fact]
	public void CampAtLoc_WithoutFactory_SpawnsAtTheLocationInMeters_AndFastSpawnersGetPriority4()
	{
		RMScript script = Map.Start();

		// Two camps without a factory: the first spawns every 5 s with target "0,0,0", the second
		// every 6 s with a null target.
		script.UtilsCA_MakeCampAtLoc(2, null, "Pe_Civ_Caravan", 0.0f, 5.0f, "0,0,0", new Class("spawner"), 0.5f, 0.25f);
		script.UtilsCA_MakeCampAtLoc(2, null, "Pe_Civ_Caravan", 0.0f, 6.0f, null, new Class("spawner"), 0.5f, 0.25f);

		Trigger fast = Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_SPAWN");
		// With no factory name no unit is placed.
		Assert.Empty(Engine.Units);
		// A 5 s spawner gets priority 4 while a 6 s one keeps 0, so the cut lies between the two.
		Assert.Equal(4, fast.Priority);
		Assert.Equal(0, Map.Trigger("UtilsCA_CAMPL_1002_TRIGGER_SPAWN").Priority);
		// Without a factory the spawn trigger drops the Army Distance to Point and Player Unit
		// Count conditions and keeps three.
		Assert.Equal("Timer, Player Population, Quest Var Check", Map.Names(fast.Conditions));
		// The fractions 0.5 and 0.25 of 400 m give the spawn location 200,0,100.
		Assert.Equal("200,0,100", fast.Effects[0].Params["Location"]);
		// The move trigger gets the loop trigger's ID, -1 without force-army.
		Assert.Equal("-1", Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_MOVE").Effects.Single().Params["EventID"]);
	}

	[Fact]
	public void AttackTriggers_DeployDelayAndLoop_FormTheAttackCycle()
	{
		RMScript script = Map.Start();
		// Init runs twice; Map.Trigger uses Single, so the lookups of the ATTACK_COMPLETE triggers
		// below would throw if the second call had added duplicates.
		Map.Call(script, "UtilsAH_InitAttackManagement");
		Map.Call(script, "UtilsAH_InitAttackManagement");
		int army = RandomMap.CreateArmy(2, "attackers");
		// The swordsman set has a count of 0 and is left out of the deploy effects.
		List<RMScript.UnitDataSet> units = new List<RMScript.UnitDataSet> { new RMScript.UnitDataSet("Pe_Inf_Spearman", 4), new RMScript.UnitDataSet("Pe_Inf_Swordsman", 0), new RMScript.UnitDataSet("Pe_Cav_Rider", 6) };

		int deployID = (int)Map.Call(script, "UtilsAH_AddTrigger_DEPLOY", army, 2, units, "100,0,100", 2);
		// A zero delay adds no DELAY trigger and leaves the deploy trigger active.
		Map.Call(script, "UtilsAH_AddTrigger_DELAY", 0.0f, deployID, 2);
		Assert.True(Engine.Triggers[deployID].Active);
		// A 30 s delay adds UtilsAH_A2_DELAY and turns the deploy trigger off, so only the delay
		// trigger starts it.
		Map.Call(script, "UtilsAH_AddTrigger_DELAY", 30.0f, deployID, 2);
		Map.Call(script, "UtilsAH_AddTrigger_LOOP", 60.0f, deployID, 2, army, 2, true);
		script.UtilsAH_SetAttackComplete(600.0f);
		script.UtilsAH_SetMaxDeployedTroopCount(50);
		// The second call does not replace the first limit: the ATTACK_TROOPS_TOTAL condition
		// still reads ">= 50".
		script.UtilsAH_SetMaxDeployedTroopCount(80);

		Trigger init = Map.Trigger("UtilsAH_ATTACK_COMPLETE_1");
		Assert.True(init.RunImmediately);
		Assert.Equal("0", init.Effects.Single().Params["Value"]);
		Trigger complete = Map.Trigger("UtilsAH_ATTACK_COMPLETE_2");
		Assert.Equal(("600", "1"), (complete.Conditions.Single().Params["Seconds"], complete.Effects.Single().Params["Value"]));
		Trigger maxTroops = Map.Trigger("ATTACK_TROOPS_TOTAL");
		Assert.Equal((">=", "50"), (maxTroops.Conditions.Single().Params["Oper"], maxTroops.Conditions.Single().Params["Value"]));

		Trigger deploy = Engine.Triggers[deployID];
		// "A2" comes from the index argument 2 passed to each attack helper.
		Assert.Equal("UtilsAH_A2_DEPLOY", deploy.Name);
		Assert.False(deploy.Active);
		// One Army Deploy and one Quest Var Modify per nonzero set, with counts 4 and 6.
		Assert.Equal(new[] { "4", "6" }, deploy.Effects.Where(e => e.Name == "Army Deploy").Select(e => e.Params["Count"]));
		Assert.Equal(new[] { "4", "6" }, deploy.Effects.Where(e => e.Name == "Quest Var Modify").Select(e => e.Params["Value"]));
		Assert.Equal("180", deploy.Conditions[0].Params["Count"]);
		Trigger delay = Map.Trigger("UtilsAH_A2_DELAY");
		Assert.Equal(("30", deployID.ToString()), (delay.Conditions.Single().Params["Seconds"], delay.Effects.Single().Params["EventID"]));
		Trigger loop = Map.Trigger("UtilsAH_A2_LOOP");
		Assert.Equal("Timer, Army Is Dead", Map.Names(loop.Conditions));
		Assert.Equal(deployID.ToString(), loop.Effects.Single().Params["EventID"]);
		// The deploy trigger's last effect fires the loop trigger, and the loop fires deploy again
		// once its timer runs out and the army is dead, which closes the attack cycle.
		Assert.Equal(loop.ID.ToString(), deploy.Effects.Last().Params["EventID"]);
	}

	[Fact]
	public void AttackDeploy2AndDropOff_CapUnitsAndWaitForTheTransport()
	{
		RMScript script = Map.Start();
		// Sets can carry a third value; the spearman set's 8 becomes the Player Unit Count limit
		// checked below.
		int deployID = (int)Map.Call(script, "UtilsAH_AddTrigger_DEPLOY2", 1, 2, new List<RMScript.UnitDataSet> { new RMScript.UnitDataSet("Pe_Inf_Spearman", 4, 8), new RMScript.UnitDataSet("Pe_Cav_Rider", 2) }, "100,0,100", 3);
		// The single-set overload takes one UnitDataSet instead of a list; its third value 9
		// becomes the limit.
		int singleID = (int)Map.Call(script, "UtilsAH_AddTrigger_DEPLOY2", 1, 2, new RMScript.UnitDataSet("Pe_Inf_Spearman", 5, 9), "100,0,100", 4);
		Map.Call(script, "UtilsAH_AddTrigger_DROPOFF", 0, 2, 2, new List<RMScript.UnitDataSet> { new RMScript.UnitDataSet("Pe_Inf_Spearman", 3) }, "50,0,50", "300,0,300", deployID, 3);
		// A nonzero first argument (5) adds an Army Distance to Point condition for army 5 of
		// player 2, which the A4 drop-off waits on; with 0 the A3 drop-off has none.
		Map.Call(script, "UtilsAH_AddTrigger_DROPOFF", 5, 2, 2, new List<RMScript.UnitDataSet> { new RMScript.UnitDataSet("Pe_Inf_Spearman", 3) }, "50,0,50", "300,0,300", singleID, 4);

		Trigger deploy = Engine.Triggers[deployID];
		Assert.Equal("Player Unit Count, Player Population, Quest Var Check", Map.Names(deploy.Conditions));
		// The deploy runs only while the player has at most 8 units.
		Assert.Equal(("<=", "8"), (deploy.Conditions[0].Params["Oper"], deploy.Conditions[0].Params["Count"]));
		Assert.Equal("9", Engine.Triggers[singleID].Conditions[0].Params["Count"]);

		Trigger drop = Map.Trigger("UtilsAH_A3_DROPOFF");
		Assert.Equal("Player Population, Quest Var Check", Map.Names(drop.Conditions));
		Assert.Equal(Map.Trigger("UtilsAH_A3_DROPOFF_ATTACK").ID.ToString(), drop.Effects.Last().Params["EventID"]);
		// Deploy fires the drop-off, and the drop-off's last effect fires its DROPOFF_ATTACK
		// trigger.
		Assert.Equal(drop.ID.ToString(), deploy.Effects.Last().Params["EventID"]);
		Assert.Equal("Army Distance to Point", Map.Trigger("UtilsAH_A4_DROPOFF").Conditions.Last().Name);
		Assert.Equal("2:5", Map.Trigger("UtilsAH_A4_DROPOFF").Conditions.Last().Params["SrcArmy"]);
	}

	[Fact]
	public void AttackMovement_LinksTheMovesInOrder_ThenPatrolsOrReturnsToCamp()
	{
		RMScript script = Map.Start();
		List<string> targets = new List<string> { "100,0,100", "200,0,200", "300,0,300" };
		int patrolDeploy = RandomMap.CreateTrigger("patrolDeploy", true, false);
		int returnDeploy = RandomMap.CreateTrigger("returnDeploy", true, false);
		int dropDeploy = RandomMap.CreateTrigger("dropDeploy", true, false);

		// Each call builds moves for the three targets; the fourth argument picks patrol (true) or
		// return to camp (false), and the last picks the drop-off variant.
		int patrolLast = (int)Map.Call(script, "UtilsAH_AddTrigger_MOVEMENT", 1, 2, targets, true, patrolDeploy, 1, "0,0,0", false);
		int returnLast = (int)Map.Call(script, "UtilsAH_AddTrigger_MOVEMENT", 1, 2, targets, false, returnDeploy, 2, "10,0,10", false);
		int dropLast = (int)Map.Call(script, "UtilsAH_AddTrigger_MOVEMENT", 1, 2, targets, false, dropDeploy, 3, "10,0,10", true);

		// Local helpers that read, as strings, a trigger's last EventID and a trigger's ID.
		string Event(string name) => Map.Trigger(name).Effects.Last().Params["EventID"];
		string ID(string name) => Map.Trigger(name).ID.ToString();

		// Patrol: deploy fires move 0, 0 -> 1 -> 2 -> 0.
		Assert.Equal(ID("UtilsAH_A1_MOVE_0"), Map.Trigger("patrolDeploy").Effects.Single().Params["EventID"]);
		Assert.Equal(ID("UtilsAH_A1_MOVE_1"), Event("UtilsAH_A1_MOVE_0"));
		Assert.Equal(ID("UtilsAH_A1_MOVE_2"), Event("UtilsAH_A1_MOVE_1"));
		Assert.Equal(ID("UtilsAH_A1_MOVE_0"), Event("UtilsAH_A1_MOVE_2"));
		// For a patrol the call returns the last move trigger's ID.
		Assert.Equal(ID("UtilsAH_A1_MOVE_2"), patrolLast.ToString());
		// Move 1 has the single condition Army Owned.
		Assert.Equal("Army Owned", Map.Trigger("UtilsAH_A1_MOVE_1").Conditions.Single().Name);

		// Return: the last move fires the loop trigger, which sends the army to camp and then to move 0.
		Assert.Equal(ID("UtilsAH_A2_MOVE_LOOP"), Event("UtilsAH_A2_MOVE_2"));
		Trigger back = Map.Trigger("UtilsAH_A2_MOVE_LOOP");
		Assert.Equal(("10,0,10", ID("UtilsAH_A2_MOVE_0")), (back.Effects.Single().Params["DstPoint"], back.Effects.Single().Params["EventID"]));
		Assert.Equal("19", back.Conditions[0].Params["Seconds"]);
		Assert.Equal("Timer, Quest Var Check, Army Owned", Map.Names(back.Conditions));
		Assert.Equal(ID("UtilsAH_A2_MOVE_2"), returnLast.ToString());

		// Drop-off: a quick loop trigger of priority 4, returned instead of the last move.
		Trigger quick = Map.Trigger("UtilsAH_A3_MOVE_LOOP");
		Assert.Equal(("2", 4, true), (quick.Conditions[0].Params["Seconds"], quick.Priority, quick.RunImmediately));
		// In the drop-off variant the call returns the quick loop trigger, not move 2.
		Assert.Equal(quick.ID, dropLast);
		// The moves themselves keep priority 0; only the loop trigger gets 4.
		Assert.Equal(0, Map.Trigger("UtilsAH_A3_MOVE_2").Priority);
	}

	[Fact]
	public void AreaPositions_LieInsideTheBuiltArea_OrFallBackForAnUnknownArea()
	{
		RMScript script = Map.Start();
		Map.Built("target", 0.5f, 0.5f, 0.02f);

		// The result reads "x,y,z"; parsing with the invariant culture keeps the decimal point
		// readable under any locale.
		string[] position = script.UtilsAH_ConvertAreaToTriggerString("target").Split(',');
		float x = float.Parse(position[0], System.Globalization.CultureInfo.InvariantCulture);
		float z = float.Parse(position[2], System.Globalization.CultureInfo.InvariantCulture);
		// The area is 2% of 400 x 400 m: a disc of about 32 m around (200, 200).
		Assert.InRange((x - 200.0f) * (x - 200.0f) + (z - 200.0f) * (z - 200.0f), 0.0f, 32.0f * 32.0f);
		// The conversion leaves one Qst_SpawnPoint2 unit on the map.
		Assert.Equal("Qst_SpawnPoint2", Engine.Units.Single().Proto);
		RMScript.Vector<float> vector = (RMScript.Vector<float>)Map.Call(script, "UtilsAH_GetAreaLocationVector", "target");
		// The vector's X falls within 200 ± 32 m, the same disc.
		Assert.InRange(vector.X, 168.0f, 232.0f);

		// An unknown area gives "0,0,0" as a string and (-1, -1) as a vector.
		Assert.Equal("0,0,0", script.UtilsAH_ConvertAreaToTriggerString("missing", 5.0f));
		RMScript.Vector<float> none = (RMScript.Vector<float>)Map.Call(script, "UtilsAH_GetAreaLocationVector", "missing");
		Assert.Equal((-1.0f, -1.0f), (none.X, none.Z));
		// Across both lookups of "missing", exactly one info line is recorded, and it names the
		// area.
		Assert.Contains("missing", Engine.InfoLines.Single());

		script.UtilsAH_AddGrouping(2, "Grouping_Camp01", 100.0f, 200.0f, "CAMP_", 7, true);
		// An empty grouping name adds no grouping, so Single finds only the first.
		script.UtilsAH_AddGrouping(2, "", 100.0f, 200.0f, "CAMP_", 8, true);
		Grouping grouping = Engine.Groupings.Single();
		// The grouping is named from the prefix, the index and "_GROUPING_": "CAMP_" + 7 gives
		// "CAMP_7_GROUPING_".
		Assert.Equal(("CAMP_7_GROUPING_", "Grouping_Camp01"), (grouping.Name, grouping.GroupingName));
		Assert.Equal((2, 100.0f, 200.0f), grouping.Placed.Single());
		Assert.Equal(GroupingRotationType.normalToTerrainAndRandomRotateAroundNormal, grouping.RotationType);
	}
}
