/*
 * Runs the whole map script twice: once through Host.Main on caravan-blitz.json with console
 * output captured, and once through RMScript.Main directly with the co-op slot turned into an AI
 * player. Both read the engine's record afterwards (built areas, placed units, armies and trigger
 * parameters), and the first also searches the captured text for a trigger listing.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class CaravanBlitzTests
{
	[Fact]
	public void Main_ThroughTheHost_LaysOutTheWholeMap()
	{
		StringWriter output = new StringWriter();
		// Console.Out is kept so that the finally block restores it even if Main throws; otherwise
		// later output would go on into the StringWriter.
		TextWriter console = Console.Out;
		Console.SetOut(output);
		int exitCode;
		try
		{
			exitCode = Host.Main(new[] { "caravan-blitz.json" });
		}
		finally
		{
			Console.SetOut(console);
		}

		// The host returns 0 and reports "Done." when the run succeeds.
		Assert.Equal(0, exitCode);
		Assert.Equal("Done.", Engine.StatusText);
		foreach (string name in new[] { "Player1", "Player2", "Player3", "Player4", "Player5", "mainClearing", "playerConnector", "coopPlayerConnector", "enemy1Connector", "enemy2Connector", "enemy3Connector" })
			Assert.True(Map.Area(name).Built, name);

		// Three town centres of the owner of team 2 (Northern), each with its conversion triggers.
		Assert.Equal(3, Engine.Units.Count(u => u.Proto == "No_Bldg_TownCenter" && u.Owner == 7));
		TriggerPart convert = Map.Trigger("TC2convertToT1P3").Effects[0];
		Assert.Equal("Convert", convert.Name);
		Assert.Equal("6", convert.Params["PlayerID"]);

		// A market camp per enemy, in the enemy's own civilization.
		foreach ((int player, string market) in new[] { (2, "Pe_Bldg_Market"), (4, "Mi_Bldg_Market"), (5, "In_Bldg_Market") })
			Assert.Single(Engine.Units, u => u.Owner == player && u.Proto == market);
		Assert.Equal("Timer, Army Distance to Point, Player Unit Count, Player Population, Quest Var Check", Map.Names(Map.Trigger("UtilsCA_CAMPL_1001_TRIGGER_SPAWN").Conditions));

		// The mercenaries patrol twenty points and back to the first; killing them completes the objective.
		Assert.Equal(15, Engine.Armies.Single(a => a.Name == "mercenaryArmy").Units.Count);
		// The last arrive trigger (19) fires move 0, closing the patrol over points 0 to 19.
		Assert.Equal(Map.Trigger("UtilsCT_mercArmy1001_MOVE_0").ID.ToString(), Map.Trigger("UtilsCT_mercArmy1001_ARRIVE_19").Effects[0].Params["EventID"]);
		Assert.Equal("Army Is Dead", Map.Trigger("secondaryObjective").Conditions.Single().Name);
		Assert.Equal("7", Map.Trigger("secondaryObjective").Effects.Single().Params["QuestID"]);

		// Forests, berries, the popcorn attackers and the start-up triggers.
		Assert.Equal(45, Engine.Areas.Count(a => a.Built && a.Classes.Any(c => c.Name == "forest")));
		Assert.Equal(45, Engine.Units.Count(u => u.Proto == "BerryBush"));
		Assert.Equal("Ce_Inf_Spearman", Map.Trigger("UtilsCT_popcornAttackers1002_DEPLOY").Effects[0].Params["ProtoName"]);
		Assert.Equal("2", Map.Trigger("UtilsGT_PLAYER_TIER_1001").Effects.Single().Params["Value"]);
		Assert.Equal("Ro_Bldg_Market", Map.Trigger("setPlayerMarketPop").Effects[1].Params["ProtoUnit"]);
		// The trigger listing in the captured console output marks this replace trigger as active
		// and run immediately.
		Assert.Contains("UtilsCH_REPLACE_1012 (active, run immediately)", output.ToString());
	}

	[Fact]
	public void Main_WithoutAHumanCoOpPlayer_LeavesOutTheCoOpParts()
	{
		Scenario scenario = Map.Scenario();
		// Players[3] becomes an AI, so there is no human co-op player.
		scenario.Players[3].Type = "ai";
		Engine.Start(scenario);
		// Main runs on its own, without the preparation Map.Start performs.
		new RMScript().Main();

		Assert.Null(RandomMap.FindArea("Player2"));
		Assert.False(Map.Area("coopPlayerConnector").Built);
		// Without a co-op player, Player1's area has size 0.05 and X fraction 0.25.
		Assert.Equal(0.05f, Map.Area("Player1").Size);
		Assert.Equal(0.25f, Map.Area("Player1").X);
		Assert.Equal(6, Engine.Triggers.Count(t => t.Name.StartsWith("UtilsCH_REPLACE")));
		Assert.Single(Map.Trigger("LOSToMercenaryForce").Effects);
		Assert.Single(Map.Trigger("setPlayerAge").Effects);
		Assert.Equal(8, Map.Trigger("DisableBuildings").Effects.Count);
		// The co-op player's scenario objects stand in its area, which isn't built.
		Assert.DoesNotContain(Engine.Units, u => u.Owner == 3);
	}
}
