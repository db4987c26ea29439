/*
 * Exercises RMScript's terrain builders through Map.Call, which invokes them by name with
 * positional arguments. The tests then inspect the resulting Engine.Areas, Engine.Units and
 * constraint fields read back with Map.Field. Every test begins with Map.Start, and the counts
 * over Engine.Areas depend on that. The helpers Islands and Cliffs assemble long argument lists.
 * Hunt places a hunting area and summarizes what it produced. ApproximateFloats compares float
 * pairs with a tolerance.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TerrainTests
{
	[Fact]
	public void Water_BuildsEachLake_AndTheRiverWithItsShallows()
	{
		RMScript script = Map.Start();
		// Lake passes -1 for both trailing coordinates and Pond passes 0.5 and 0.75. The asserts
		// below show that -1 leaves out any Location setting, while real values become each pond's
		// X and Z. A count of 2 yields areas suffixed 0 and 1.
		Map.Call(script, "createWaterType", null, "Lake", 2, 0.01f, 0.02f, "Lake Water", -2.0f, 1, 3, 5.0f, 10.0f, 0.5f, 5, -1.0f, -1.0f);
		Map.Call(script, "createWaterType", null, "Pond", 2, 0.01f, 0.01f, "Pond Water", -1.0f, 1, 1, 5.0f, 10.0f, 0.5f, 5, 0.5f, 0.75f);

		Assert.True(Map.Area("Lake0").Built && Map.Area("Lake1").Built);
		Assert.False(Map.Area("Lake0").Settings.ContainsKey("Location"));
		Assert.Equal((0.5f, 0.75f), (Map.Area("Pond1").X, Map.Area("Pond1").Z));
		Assert.Equal("Pond Water", Map.Area("Pond0").Settings["WaterType"]);

		// The two river segments meet at (0.5, 0.5). Each shallows segment starts on the river
		// line, at x 0.25 and at x 0.75, so River Shallow1 is centred at the start of the second
		// one, (0.75, 0.5).
		List<RMScript.InfluenceSegment> river = new List<RMScript.InfluenceSegment> { new RMScript.InfluenceSegment(0.1f, 0.5f, 0.5f, 0.5f), new RMScript.InfluenceSegment(0.5f, 0.5f, 0.9f, 0.5f) };
		List<RMScript.InfluenceSegment> shallows = new List<RMScript.InfluenceSegment> { new RMScript.InfluenceSegment(0.25f, 0.5f, 0.25f, 0.55f), new RMScript.InfluenceSegment(0.75f, 0.5f, 0.75f, 0.55f) };
		Map.Call(script, "createRiver", null, "River", 0.05f, 0.06f, "River Water", -3.0f, 0.5f, 5, 0.5f, 0.5f, river, shallows, -0.5f);

		Assert.Equal(2, Map.Area("River").Influences.Count);
		Area shallow = Map.Area("River Shallow1");
		Assert.True(shallow.Built);
		Assert.Equal((0.75f, 0.5f), (shallow.X, shallow.Z));
		Assert.Equal("hill", shallow.Classes.Single().Name);
		Assert.Equal("0.035 0.045", shallow.Settings["Size"]);
	}

	/// <summary>
	/// Builds the createIslands argument list: location fills both coordinate slots, a single
	/// influence point sits at the map centre, and build selects how the areas are built. Every
	/// other value stays fixed across tests.
	/// </summary>
	static object[] Islands(string name, int count, float location, RMScript.buildTerrainSettings build)
	{
		return new object[] { null, name, count, 0.01f, 0.02f, 2.0f, "island_mix", 0.5f, 5, 2, ElevationType.ELEVATION_HILLS, 0.1f, 2, 0.5f, 1.0f, 0.0f, location, location, new List<RMScript.InfluencePoint> { new RMScript.InfluencePoint(0.5f, 0.5f) }, null, build };
	}

	[Fact]
	public void Islands_AreBuiltOneByOne_AllAtOnce_OrLeftToTheCaller()
	{
		RMScript script = Map.Start();
		Map.Call(script, "createIslands", Islands("Isle", 3, -1.0f, RMScript.buildTerrainSettings.eBuildIndividual));
		Map.Call(script, "createIslands", Islands("Bulk", 3, -1.0f, RMScript.buildTerrainSettings.eBuildAllAreas));
		// eNoBuild still creates the three Plan areas but leaves all of them unbuilt.
		Map.Call(script, "createIslands", Islands("Plan", 3, -1.0f, RMScript.buildTerrainSettings.eNoBuild));

		Assert.All(Engine.Areas.Where(a => a.Name.StartsWith("Isle") || a.Name.StartsWith("Bulk")), a => Assert.True(a.Built));
		Assert.Equal(3, Engine.Areas.Count(a => a.Name.StartsWith("Plan") && !a.Built));
		Assert.Equal("Island", Map.Area("Isle2").Classes.Single().Name);
		Assert.Equal("island_mix", Map.Area("Isle2").Settings["Mix"]);
		// The single centre influence point is stored as the text "point 0.5 0.5".
		Assert.Equal("point 0.5 0.5", Map.Area("Bulk0").Influences.Single());
	}

	[Fact]
	public void IslandsAndForests_StopAfterFiveFailuresInARow()
	{
		RMScript script = Map.Start();
		// A location off the map fails to build.
		Map.Call(script, "createIslands", Islands("Far", 10, 2.0f, RMScript.buildTerrainSettings.eBuildIndividual));
		Map.Call(script, "createForest", null, "lost", 10, 0.01f, 0.02f, "oak_forest", 1.0f, 1.0f, 0.0f, 1, 1, 0.0f, 0.0f, 0.5f, 3, 2.0f, 2.0f, false, 0.0f, true);

		// Ten islands and ten forests were requested at off-map locations, yet only five areas of
		// each exist and none is built. Creation gives up once five attempts in a row have failed.
		Assert.Equal(5, Engine.Areas.Count(a => a.Name.StartsWith("Far")));
		Assert.Equal(5, Engine.Areas.Count(a => a.Name.StartsWith("lost")));
		Assert.DoesNotContain(Engine.Areas, a => a.Built);
		// createSingleForest reports its outcome as a bool: false for location 2.0, which lies off
		// the map, and true for 0.5.
		Assert.False((bool)Map.Call(script, "createSingleForest", null, "single", 0.01f, 0.02f, "oak_forest", 1.0f, 1.0f, 0.0f, 1, 1, 0.0f, 0.0f, 0.5f, 3, 2.0f, 2.0f));
		Assert.True((bool)Map.Call(script, "createSingleForest", null, "single", 0.01f, 0.02f, "oak_forest", 1.0f, 1.0f, 0.0f, 1, 1, 0.0f, 0.0f, 0.5f, 3, 0.5f, 0.5f));
		Assert.Equal("forest", RandomMap.FindArea("single").Classes.Single().Name);
	}

	[Fact]
	public void OasisAndForests_BuildEachForest_WithTheOasisConstraintOnTheLast()
	{
		RMScript script = Map.Start();
		// coolForest passes true and 10 before the final flag. The constraint checked below reads
		// "area coolForest2 <= 10", which binds it to the last of the three forests at that
		// distance.
		Map.Call(script, "createForest", null, "coolForest", 3, 0.01f, 0.02f, "oak_forest", 1.0f, 1.0f, 0.0f, 1, 1, 0.0f, 0.0f, 0.5f, 3, -1.0f, -1.0f, true, 10.0f, true);
		Map.Call(script, "createForest", null, "bare", 1, 0.01f, 0.02f, "oak_forest", 1.0f, 1.0f, 0.0f, 1, 1, 0.0f, 0.0f, 0.5f, 3, -1.0f, -1.0f, false, 0.0f, false);

		Assert.Equal(3, Engine.Areas.Count(a => a.Name.StartsWith("coolForest") && a.Built && a.Classes.Single().Name == "forest"));
		Assert.Equal("oak_forest", Map.Area("coolForest1").Settings["ForestType"]);
		Assert.Empty(Map.Area("bare0").Classes);
		// bare passed false and 0, so it got no class and left the coolForest2 constraint in
		// place.
		Assert.Equal("area coolForest2 <= 10", Map.Field<Constraint>(script, "mInsideOasis").Rule);

		// createOasis replaces the oasis constraint with one bound to its own forest, at distance
		// 4.
		Map.Call(script, "createOasis", null, "Oasis", 0.02f, 0.01f, "palm_forest", "Oasis Water", 0.5f, 0.5f);
		Assert.Equal("Oasis Water", Map.Area("Oasis Water0").Settings["WaterType"]);
		Area forest = Map.Area("Oasis Forest0");
		Assert.Equal(("palm_forest", 0.5f, 0.5f), (forest.Settings["ForestType"], forest.X, forest.Z));
		Assert.Equal("area Oasis Forest0 <= 4", Map.Field<Constraint>(script, "mInsideOasis").Rule);
	}

	[Fact]
	public void PlayerForests_LieAwayFromTheCentreOfEachPlayerButSpectators()
	{
		// Player 5 is made a spectator. Built areas are named "player forest " followed by the
		// player digit and an index, and only players 1–4 and 6–8 get one.
		RMScript script = Map.Start(s => s.Players[5].Type = "spectator");
		Map.Call(script, "createPlayerForests", 1, null);

		Assert.Equal(new[] { 1, 2, 3, 4, 6, 7, 8 }, Engine.Areas.Where(a => a.Built).Select(a => int.Parse(a.Name.Substring("player forest ".Length, 1))));
		Area forest = Map.Area("player forest 10");
		// The forest's size must lie between the fractions for 200 and 220 tiles.
		Assert.InRange(forest.Size, RandomMap.AreaTilesToFraction(200), RandomMap.AreaTilesToFraction(220));
		// Player 1 starts at (0.3, 0.2): the forest is 30 tiles (0.15) out, on the far side from the centre.
		float dx = forest.X - 0.3f;
		float dz = forest.Z - 0.2f;
		Assert.Equal(0.15f, (float)System.Math.Sqrt(dx * dx + dz * dz), 3);
		// The direction from the centre (0.5, 0.5) to player 1's start is (-0.2, -0.3). A
		// non-negative dot product with the forest's offset means the forest points away from the
		// centre.
		Assert.True(dx * -0.2f + dz * -0.3f >= 0.0f);
		// Player 6 starts at the centre itself: the fixed diagonal points to the lower left.
		Assert.True(Map.Area("player forest 60").X < 0.5f || Map.Area("player forest 60").Z < 0.5f);
	}

	[Fact]
	public void Paths_LayPiecesAlongEachLeg()
	{
		RMScript script = Map.Start();
		List<RMScript.InfluencePoint> waypoints = new List<RMScript.InfluencePoint> { new RMScript.InfluencePoint(0.1f, 0.1f), new RMScript.InfluencePoint(0.5f, 0.1f), new RMScript.InfluencePoint(0.5f, 0.5f) };
		// Three waypoints make two legs, each split into 4 pieces named "road" plus the leg index
		// and the piece index, giving road00 to road13.
		Map.Call(script, "createPath", waypoints, 4, "road", "road_texture", 0.001f, 0.002f, 0.5f, 2, 0.0f);

		Assert.Equal(new[] { "road00", "road01", "road02", "road03", "road10", "road11", "road12", "road13" }, Engine.Areas.Where(a => a.Built && a.Classes.Single().Name == "path").Select(a => a.Name));
		// The second piece of the first leg runs from a quarter to half of it; its centre is at 3/8.
		Assert.Equal(0.25f, Map.Area("road01").X, 4);
		Assert.Equal(0.1f, Map.Area("road01").Z, 4);
		// The last piece of each leg ends at the next waypoint: its centre is at 7/8.
		Assert.Equal(0.45f, Map.Area("road03").X, 4);
		Assert.Equal(0.45f, Map.Area("road13").Z, 4);
		Assert.Equal("road_texture", Map.Area("road12").Settings["TerrainType"]);

		// GetPoint(0.25) gives (0.2 + 0.25 × 0.4, 0.4 + 0.25 × 0.4) = (0.3, 0.5). The midpoint is
		// the fraction 0.5, which gives (0.4, 0.6).
		new RMScript.InfluenceSegment(0.2f, 0.4f, 0.6f, 0.8f).GetPoint(0.25f, out float x, out float z);
		Assert.Equal((0.3f, 0.5f), (x, z), new ApproximateFloats());
		new RMScript.InfluenceSegment(0.2f, 0.4f, 0.6f, 0.8f).GetMidpoint(out x, out z);
		Assert.Equal((0.4f, 0.6f), (x, z), new ApproximateFloats());
	}

	/// <summary>
	/// Treats two pairs as equal when both items differ by less than 1e-5. GetHashCode returns 0
	/// for every pair, so pairs that are equal within the tolerance never hash apart.
	/// </summary>
	class ApproximateFloats : IEqualityComparer<(float, float)>
	{
		public bool Equals((float, float) a, (float, float) b) { return System.Math.Abs(a.Item1 - b.Item1) < 1e-5f && System.Math.Abs(a.Item2 - b.Item2) < 1e-5f; }
		public int GetHashCode((float, float) a) { return 0; }
	}

	/// <summary>
	/// Builds the createCliffs argument list in the same way as Islands: location fills both
	/// coordinate slots, alongside the constraint flag and the build mode.
	/// </summary>
	static object[] Cliffs(string name, int count, float location, bool constraint, RMScript.buildTerrainSettings build)
	{
		return new object[] { null, name, count, 0.01f, 0.02f, "cliff_type", 2, 0.3f, 0.1f, 0.5f, 0, 1, 2, 5.0f, 10.0f, 0.5f, 3, 6.0f, 1.0f, 0.5f, false, "cliff_mix", location, location, constraint, null, build };
	}

	[Fact]
	public void HillsAndCliffs_AreBuilt_AndCliffsStopAfterTwoFailuresInARow()
	{
		RMScript script = Map.Start();
		// Every hill must be built as a peak with the hill class and a BaseHeight between 2 and
		// 10.
		Map.Call(script, "createHills", null, "hill", 3, 100, 200, 0.5f, 0.7f, 2, 4, 1, 2, 5.0f, 10.0f, 4.0f, 10.0f, 8.0f, 2);
		Map.Call(script, "createCliffs", Cliffs("cliff", 2, -1.0f, true, RMScript.buildTerrainSettings.eBuildIndividual));
		Map.Call(script, "createCliffs", Cliffs("wall", 3, -1.0f, true, RMScript.buildTerrainSettings.eBuildAllAreas));
		Map.Call(script, "createCliffs", Cliffs("edge", 5, 2.0f, false, RMScript.buildTerrainSettings.eBuildIndividual));

		foreach (Area hill in Engine.Areas.Where(a => a.Name.StartsWith("hill")))
		{
			Assert.True(hill.Built);
			Assert.Equal(("ElevationPeak", "hill"), (hill.Settings["ElevationType"], hill.Classes.Single().Name));
			// BaseHeight is parsed with the invariant culture, so the check does not depend on the
			// machine's decimal separator.
			Assert.InRange(float.Parse(hill.Settings["BaseHeight"], System.Globalization.CultureInfo.InvariantCulture), 2.0f, 10.0f);
		}
		// The 2 cliff areas and the 3 wall areas make five built cliff-class areas.
		Assert.Equal(5, Engine.Areas.Count(a => (a.Name.StartsWith("cliff") || a.Name.StartsWith("wall")) && a.Built && a.Classes.Single().Name == "cliff"));
		// Only individual building makes the canyon constraint, bound to the last cliff.
		Assert.Equal("area cliff1 <= 1", Map.Field<Constraint>(script, "mInsideCanyon").Rule);
		// Five edge cliffs were requested off the map, but only two areas exist, because cliffs
		// give up after two failures in a row.
		Assert.Equal(2, Engine.Areas.Count(a => a.Name.StartsWith("edge")));
	}

	[Fact]
	public void MapConstraints_UseThePickedRegionsAnimals()
	{
		RMScript script = Map.Start();
		Map.Call(script, "GetRandomTerrain", true, "Egyptian Sand");
		// The constraint distances asserted below come from this argument list. The region picked
		// just above supplies the animal types Gazelle and Lion.
		Map.Call(script, "createMapConstraints", 5.0f, 35.0f, 10.0f, 100.0f, 70.0f, 60.0f, 10.0f, 30.0f, 40.0f, 60.0f, 16.0f, 0.0f, 60.0f, 50.0f, 75.0f, 30.0f, 10.0f, 80.0f, 5.0f, 2.0f, 75.0f, 2);

		Assert.Equal("type Gazelle >= 40", Map.Field<Constraint>(script, "mDeerVsDeer").Rule);
		Assert.Equal("type Lion >= 80", Map.Field<Constraint>(script, "mPredatorVsPredator").Rule);
		Assert.Equal("class player >= 40", Map.Field<Constraint>(script, "mMinesAvoidPlayers").Rule);
		Assert.Equal("class questTargets >= 5", Map.Field<Constraint>(script, "mQuestTargetConstraint").Rule);
		Assert.Equal(10.0f, Map.Field<Constraint>(script, "mDeerVsGold").BufferDistance);
	}

	[Fact]
	public void TerrainPicker_PicksTheNamedRegion_OrOneBySeed()
	{
		RMScript script = Map.Start();
		// The region name is matched regardless of case, and the canonical "Celtic Valley" is
		// stored together with its mix, forest, huntable and predator.
		Map.Call(script, "GetRandomTerrain", false, "CELTIC valley");

		Assert.Equal("Celtic Valley", Map.Field<string>(script, "region"));
		Assert.Equal(("celtic_valley_grass", "celtic_maple_forest", "Elk", "Bear"), (Map.Field<string>(script, "baseMix"), Map.Field<string>(script, "forestType"), Map.Field<string>(script, "huntableType"), Map.Field<string>(script, "predatorType")));
		Assert.Equal(RMScript.TerrainPickerRegionType.Celt, Map.Field<RMScript.TerrainData>(script, "selectedData").RegionType);

		HashSet<string> regions = new HashSet<string>();
		// With no name given, the region comes from the seed. The test expects exactly three
		// distinct regions across seeds 1 to 10.
		for (int seed = 1; seed <= 10; seed++)
		{
			RMScript seeded = Map.Start(s => s.Seed = seed);
			Map.Call(seeded, "GetRandomTerrain", true, null);
			regions.Add(Map.Field<string>(seeded, "region"));
		}
		Assert.Equal(3, regions.Count);
	}

	[Fact]
	public void HuntingArea_PlacesTheHerdAndTheRegionsDecorations()
	{
		Map.Start();
		// Sets up a deer hunting area in Celtic Alps with 4 animals, all of which Place must spawn
		// as deer units.
		RMScript.DeerHuntingArea deer = new RMScript.DeerHuntingArea("Celtic Alps", 4);

		Assert.True(deer.Place());
		Assert.Equal("Celt\\forestfloor41_df", deer.MainArea.Settings["TerrainType"]);
		Assert.True(deer.Animals.CreateHerd);
		Assert.Equal(4, Engine.Units.Count(u => u.Proto == "deer"));
		// Besides the herd, placement adds one or two Celtic alpine pines.
		Assert.InRange(Engine.Units.Count(u => u.Proto == "TreeCeltAlpPine"), 1, 2);
	}

	[Fact]
	public void HuntingAreas_FollowTheirRegionTables()
	{
		// The generic table has no Indian branch, so it falls back to the Greek default.
		Assert.Equal(("Greek\\forestfloor11_df", "TreeGreekPine Env_Greek"), Hunt(() => new RMScript.GenericHuntingArea("Indian Marsh", "boar", 3)));
		// The lower-case "indian marsh" still reaches the Indian branch of the deer table.
		Assert.Equal(("Indian\\ForestFloor01_df", "TreeIndianPalm"), Hunt(() => new RMScript.DeerHuntingArea("indian marsh", 2)));
		Assert.Equal(("Persian\\PersianRock_ForestFloor_df", "TreeEgyptianSycamore"), Hunt(() => new RMScript.DeerHuntingArea("Persian Rock", 2)));
		Assert.Equal(("Greek\\forestfloor21_df", "TreeGreekOak Env_Greek"), Hunt(() => new RMScript.GenericHuntingArea("Greek Inland", "boar", 3)));
	}

	// The area's floor and its decorations' protos in order, bush or rocks inside cut to "Env_Greek".
	static (string, string) Hunt(System.Func<RMScript.HuntingArea> make)
	{
		Map.Start();
		RMScript.HuntingArea area = make();
		area.Place();
		// Units whose proto matches the first animal item are dropped, so only the decorations
		// remain.
		return (area.MainArea.Settings["TerrainType"], string.Join(" ", Engine.Units.Select(u => u.Proto).Where(p => p != area.Animals.Items[0].Proto).Select(p => p.StartsWith("Env_Greek") ? "Env_Greek" : p).Distinct()));
	}

	[Fact]
	public void AnimalPicking_SkipsAnimalsExcludedFromTheRegion()
	{
		Map.Start();
		RMScript.AnimalCollective animals = new RMScript.AnimalCollective();
		List<RMScript.AnimalCollective.AnimalData> list = new List<RMScript.AnimalCollective.AnimalData>
		{
			new RMScript.AnimalCollective.AnimalData { Protounit = "Boar", ExcludeList = new List<string> { "Greek Inland" } },
			new RMScript.AnimalCollective.AnimalData { Protounit = "Deer" },
		};

		// Boar lists Greek Inland as excluded, so all 20 draws for that region return Deer. In
		// Celtic Valley, Boar must appear in at least one of 20 draws.
		Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("Deer", animals.GetRandomAnimalData(list, "Greek Inland").Protounit));
		Assert.Contains("Boar", Enumerable.Range(0, 20).Select(i => animals.GetRandomAnimalData(list, "Celtic Valley").Protounit));
	}

	[Fact]
	public void UnitDataSet_TakesTheTiersCount_AndOneOutsideTiersOneToFive()
	{
		// The count is the value for the tier given in the last argument: tier 3 gives 6 and tier
		// 5 gives 10. Tiers 0 and 6 give 1 and set MaintainCount to -1.
		Assert.Equal(6, new RMScript.UnitDataSet("Pe_Inf_Spearman", 2, 4, 6, 8, 10, 3).UnitCount);
		Assert.Equal(10, new RMScript.UnitDataSet("Pe_Inf_Spearman", 2, 4, 6, 8, 10, 5).UnitCount);
		Assert.Equal(1, new RMScript.UnitDataSet("Pe_Inf_Spearman", 2, 4, 6, 8, 10, 0).UnitCount);
		Assert.Equal(1, new RMScript.UnitDataSet("Pe_Inf_Spearman", 2, 4, 6, 8, 10, 6).UnitCount);
		Assert.Equal(-1, new RMScript.UnitDataSet("Pe_Inf_Spearman", 2, 4, 6, 8, 10, 6).MaintainCount);
	}
}
