/*
 * Holds the state, tuning constants, classes, constraints and areas for the RMScript random-map
 * class, along with helpers that place externally defined objects, build player areas and pick a
 * terrain region. CreatePlayerAreas records a place-at-centre flag for each area it builds in
 * mQuestTargetPlaceAtCenter. PlaceExternalObjects reads that flag, together with any per-area
 * constraints in mQuestTargetConstraints, when it places each external object, so player areas
 * must exist before external objects are placed into them. GetRandomTerrain copies the chosen
 * region's base mix, forest, huntable and predator types into instance fields.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
bool isMapSkirmish;
bool isTerrainPickerInitalized;
RMScript.TerrainData selectedData;
string region;
string questMapSize;
int m_NextNuggetIndex;
bool areNuggetsLegendary;
bool m_TODStarted;

// Set by GetRandomTerrain from the picked region.
string baseMix;
string forestType;
string huntableType;
string predatorType;

static Dictionary<string, int> dTechList;

// status of techs that should be inactive by default as absolute fallback
int m_TechStatusInactive;

static string[] m_CivPrefixArray;

static string[] m_CivNameArray;

static Dictionary<string, int> m_COMMON_UNITS;

static Dictionary<string, int>[] m_CUSTOM_UNITS;

static List<FactoryTechInfo>[] m_MILITARY_FACTORIES;

static List<UnitTechInfo>[] m_MILITARY_UNITS;

static string[,] m_SKIRMISH_GUARD_UNITS;

static string[] m_SKIRMISH_HIGH_RESOURCES_UNIT;

static string[] m_CONVERTING_PRIEST_UNITS;

static string[] m_CUSTOM_SURVIVAL_UNIT;

static string[] m_CUSTOM_SIEGE_BUILDING;

static string[] m_CUSTOM_SIEGE_UNIT;

static List<Dictionary<string, int>> m_NODE_CAPTURE_UNITS;

static string[] m_WALL_UNITS;

static List<MiscTechInfo>[] m_MISC_TECH;

static Dictionary<string, List<int>> dAdvisorList;

static List<MilestoneTechInfo>[] m_MILESTONE_TECH;

bool _gtInitComplete = false;
bool _gtPreInitComplete = false;

/// <summary>
/// The five resource tiers rise from very low to very high for food, wood and gold; stone is 0.0 at
/// every tier.
/// </summary>
const float cVeryLowFoodCount = 50.0f;
const float cVeryLowWoodCount = 50.0f;
const float cVeryLowGoldCount = 50.0f;
const float cVeryLowStoneCount = 0.0f;

const float cLowFoodCount = 75.0f;
const float cLowWoodCount = 100.0f;
const float cLowGoldCount = 50.0f;
const float cLowStoneCount = 0.0f;

const float cStandardFoodCount = 200.0f;
const float cStandardWoodCount = 200.0f;
const float cStandardGoldCount = 150.0f;
const float cStandardStoneCount = 0.0f;

const float cHighFoodCount = 600.0f;
const float cHighWoodCount = 800.0f;
const float cHighGoldCount = 600.0f;
const float cHighStoneCount = 0.0f;

const float cVeryHighFoodCount = 1200.0f;
const float cVeryHighWoodCount = 1200.0f;
const float cVeryHighGoldCount = 1200.0f;
const float cVeryHighStoneCount = 0.0f;

const float cAvoidAllDist = 2.0f;
const float cAvoidWaterDist = 10.0f;
const float cBigForestAvoidWaterDist = 25.0f;
const float cOuterForestAvoidWaterDist = 70.0f;
const float cAvoidLandDist = 3.0f;
const float cAvoidCliffDist = 30.0f;
const float cForestAvoidCliffDist = 25.0f;
const float cOasisForestPlayerGroupingDist = 30.0f; // standoff between forest in default oasis woodline group and player bases.
const float cQuestTargetFarDist = 30.0f;
const float cCliffPlayerGroupingDist = 50.0f; // has major impact on Warring Islands
const float cPlayerGroupingDist = 5.0f;
const float cMediumPlayerDist = 25.0f;
const float cMinePlayerDist = 45.0f;
const float cForestVsResourcesDist = 4.0f;
const float cCliffVsCliffDist = 15.0f;
const float cCliffVsForestDist = 50.0f;
const float cOuterForestVsForestDist = 50.0f;
const float cDeerVsGoldDist = 5.0f;
const float cDeerVsGoldBufferDist = 10.0f;
const float cDeerVsStoneDist = 5.0f;
const float cDeerVsStoneBufferDist = 10.0f;
const float cDeerVsTreeDist = 6.0f;
const float cDeerVsTreeBufferDist = 10.0f;
const float cLakeVsLakeDist = 40.0f;
const float cBerryVsBerryDist = 40.0f;
const float cFishNearShoreDist = 6.0f;
const float cFarPlayerGroupingDist = 30.0f; // min range on one-player islands
const float cMinesAvoidPlayers = 30.0f; // for Central Clusters; true distance
const float cMinesAvoidPlayersMapFactor = 5.0f; // for Central Clusters; offset from map border

// Constraint Distances
const float cAvoidForestDist = 5.0f;
const float cAvoidHillDist = 35.0f;
const float cBerryVsForestDist = 10.0f;  //terrible for Afg. Arabi
const float cBigForestVsBigForestDist = 100.0f; //number one problem w/ Afg-Bac
const float cCliffAvoidWaterDist = 70.0f;
const float cDangerousVsDangerousDist = 60.0f;
const float cDangerousVsForestDist = 10.0f;
const float cDeerPlayerGroupingConstraint = 30.0f;
const float cDeerVsDeerDist = 40.0f;
const float cFarPlayerConstraintDist = 60.0f;
const float cFishVsFishDist = 16.0f;
const float cForestAvoidWaterDist = 0.0f;
const float cForestPlayerGroupingConstraintDist = 60.0f;
const float cForestVsForestDist = 50.0f; //Dries Arabi Mudu
const float cGoldVsGoldDist = 75.0f; // 2*Guns in FC_France05
const float cPlayerConstraintDist = 30.0f;
const float cPredatorVsForestDist = 10.0f;
const float cPredatorVsPredatorDist = 80.0f;
const float cQuestTargetConstraintDist = 5.0f;
const float cShortAvoidCliffDist = 2.0f;
const float cStoneVsStoneDist = 75.0f;

// Classes
Class mClassPlayer;    // these all start with "m" beacuse of trigger import
Class mClassCliff;
Class mClassForest;
Class mQuestTargetClass; // class for grouping architecture and monument
Class mClassHill;
Class mClassIsland;
Class mClassLake;
Class mClassMineCluster;
Class mClassSpawner;
Class mClassPath;
Class mClassDangerousAndHerdable; // for Okavango, which has dangerous animals to miss.

// Constraints
Constraint mAvoidAll;
Constraint mAvoidWater;
Constraint mCliffAvoidWater;
Constraint mForestAvoidWater;
Constraint mOuterForestAvoidWater;
Constraint mAvoidLand;
Constraint mAvoidCliff;
Constraint mShortAvoidCliff;
Constraint mPlayerConstraint;
Constraint mQuestTargetConstraint;
Constraint mQuestTargetConstraintFar;
Constraint mCliffPlayerGroupingConstraint; // for keeping cliffs away from players
Constraint mForestPlayerGroupingConstraint; // for keeping big forests away from players
Constraint mOasisForestPlayerGroupingConstraint; // for keeping forest in oasis off the player base.
Constraint mFarPlayerConstraint; // for Guerilla Shuffle
Constraint mMediumPlayerConstraint;
Constraint mForestVsResources; // for when forests are along resources
Constraint mLakeVsLake; // because one of the JPN Lakes ruins everything
Constraint mCliffVsForest; // to keep Cliffs and Forests apart
Constraint mOuterForestVsForest;
Constraint mForestVsForest;
Constraint mBigForestVsBigForest;
Constraint mGoldVsGold;
Constraint mStoneVsStone; // because F_Spain02 exists
Constraint mAvoidHills; // because all of Arabi Mudu
Constraint mDeerVsDeer;
Constraint mDeerVsGold;
Constraint mDeerVsStone;
Constraint mDeerVsTree;
Constraint mBerryVsBerry;
Constraint mBerryVsForest;
Constraint mPredatorVsPredator;
Constraint mPredatorVsForest;
Constraint mDangerousVsDangerous;
Constraint mDangerousVsForest;
Constraint mFishVsFish;
Constraint mFishNearShore;
Constraint mFishAvoidEdgeOfMap;
Constraint mAvoidForest;
Constraint mInsideOasis;
Constraint mDeerPlayerGroupingConstraint;
Constraint mCliffVscliff;
Constraint mForestAvoidCliff;
Constraint mBigForestAvoidWater;
Constraint mInsideCanyon;
Constraint mMinePlayerGroupingConstraint;   // for North America on CCmod
Constraint mMinesAvoidPlayers;  // for North America

// Areas
Area mForest;
Area mBigCliff;

// Quest targets, by area name: extra constraints, and whether they go at the area's centre.
Dictionary<string, List<Constraint>> mQuestTargetConstraints = new Dictionary<string, List<Constraint>>();
Dictionary<string, bool> mQuestTargetPlaceAtCenter = new Dictionary<string, bool>();

/// <summary>
/// Walks the external object entries by index from 0 to cNumberExternalObjects - 1 and places each
/// usable one into its named area. It returns every ObjectDef and Grouping it built, keyed by
/// object name. Because Dictionary.Add throws on a duplicate key, two usable entries with the same
/// name and type make the call throw.
/// </summary>
RMScript.ExternalObjectSet PlaceExternalObjects(Class questTargetClass, float clusterDistance) {
	RMScript.ExternalObjectSet myExternalObjectSet;
	myExternalObjectSet.ObjectList = new Dictionary<string, ObjectDef>(); // list used for tracking ObjectDefs
	myExternalObjectSet.GroupingList = new Dictionary<string, Grouping>(); // list used for tracking Groupings
	// Each skip below increments i before continue; leaving out that increment would loop forever
	// on the same entry.
	int i=0;
	while (i < cNumberExternalObjects)
	{
		// --------------- parsing values for external object into simpler variables

		string areaName = ExternObjGetArea(i); // cannot be empty

		Area area = FindArea(areaName);

		// Entries whose area cannot be found, whose team is negative, or whose data is empty are
		// skipped and never appear in the returned set.
		if (area == null)
		{
			++i;
			continue;
		}

		int team = ExternObjGetTeam(i);

		if (team < 0) {++i; continue;}

		string data = ExternObjGetData(i);
		if (data == "") {++i; continue;}

		List<Constraint> customConstraints = null;
		// When the area has no entry, TryGetValue sets customConstraints to null, and the null
		// checks below then skip adding constraints.
		mQuestTargetConstraints.TryGetValue(areaName, out customConstraints);

		// The entry's own force-to-centre flag wins. Only when it is false is the per-area default
		// consulted, and an area with no default leaves placeAtCenter false.
		bool placeAtCenter = ExternObjGetForceToCenter(i);
		if (!placeAtCenter)
			mQuestTargetPlaceAtCenter.TryGetValue(areaName, out placeAtCenter);

		string objectType = ExternObjGetType(i);   //proto or group

		string objectName = ExternObjGetName(i);

		// --------------- putting things in their place

		if (objectType == "proto")
		{
			ObjectDef myObject = new ObjectDef(objectName);
			// The object is recorded in the returned set before the count check, so an entry with
			// a count of zero is listed but never placed.
			myExternalObjectSet.ObjectList.Add(objectName, myObject);

			int numberToPlace = ExternObjGetCount(i);

			if (numberToPlace > 0)
			{
				if (ExternObjGetUseQuestTargetIndicator(i))
					myObject.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml");

				// The entry's data is added as a single item at clusterDistance. Class,
				// constraints and placement are applied only when AddItem returns true.
				if (myObject.AddItem(data, 1, clusterDistance))
				{
					if (questTargetClass != null)
						myObject.AddToClass(questTargetClass);

					if (customConstraints != null)
						foreach (Constraint constr in customConstraints)
							myObject.AddConstraint(constr);

					// Chooses PlaceAtAreaLoc when placeAtCenter is set and PlaceInArea otherwise;
					// both are called with the same team and count.
					if (placeAtCenter)
						myObject.PlaceAtAreaLoc(team, area, numberToPlace);
					else
						myObject.PlaceInArea(team, area, numberToPlace);
				}
			}
		}
		else if (objectType == "group")
		{
			// For groups, the data string is passed to the Grouping constructor rather than added
			// as an item. Off-map placement is enabled even when the count is zero.
			Grouping myGrouping = new Grouping(objectName, data);
			myGrouping.SetGroupingPlaceOffMapOK(true);
			myExternalObjectSet.GroupingList.Add(objectName, myGrouping);

			int numberToPlace = ExternObjGetCount(i);

			if (numberToPlace > 0)
			{
				if (questTargetClass != null)
					myGrouping.AddToClass(questTargetClass);

				// Rotation type and unit-orientation rotation are read per entry and applied
				// before placement.
				GroupingRotationType groupRotationType = ExternObjGetGroupingRotationType(i);
				myGrouping.SetRotationType(groupRotationType);
				bool rotateUnitOrientations = ExternObjGetGroupingRotateUnitOrientations(i);
				myGrouping.SetRotateUnitOrientations(rotateUnitOrientations);

				if (customConstraints != null)
					foreach (Constraint constr in customConstraints)
						myGrouping.AddConstraint(constr);

				if (placeAtCenter)
					myGrouping.PlaceAtAreaLoc(team, area, numberToPlace);
				else
					myGrouping.PlaceInArea(team, area, numberToPlace);
			}
		}
		++i;
	}

	return myExternalObjectSet;
}

/// <summary>
/// Builds one single-blob area for each included player from 1 to cNumberPlayers - 1, skipping
/// spectators and, when ignoreAI is set, non-human players. Areas are numbered by a separate
/// counter, so their names stay consecutive. For example, with player 1 human, player 2 AI and
/// player 3 human, the areas are Player1 for p = 1 and Player2 for p = 3.
/// </summary>
void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug, bool ignoreAI) {
	int areaPlayerIdNum = 1;
	// The tile count is converted to a map fraction once and used as both the minimum and maximum
	// size of every area.
	float fraction = RandomMap.AreaTilesToFraction(tiles);
	for (int p = 1; p < cNumberPlayers; p++) {
		if (ignoreAI && !RandomMap.IsPlayerHuman(p))
			continue;
		if (RandomMap.IsPlayerSpectator(p))
			continue;
		Area area = new Area("Player" + areaPlayerIdNum);
		// The counter advances here, so the name just built is recovered below as areaPlayerIdNum
		// - 1.
		++areaPlayerIdNum;
		area.SetAsPlayersArea(p);
		area.SetSize(fraction, fraction);
		area.AddToClass(playerAreaClass);
		area.SetCoherence(1.0f);
		// In debug mode each player area is painted with a fixed city tile so it shows on the map.
		if (debug)
			area.SetTerrainType("greek\\citytile01_df");
		area.SetMinBlobs(1);
		area.SetMaxBlobs(1);
		area.SetToPlayerLoc(p);
		// Warnings on a failed build are turned off for these areas.
		area.SetWarnFailure(false);
		area.SetQuest(true);
		area.Build();
		// Every player area built here is marked for centre placement, which PlaceExternalObjects
		// later reads by area name.
		SetQuestTargetPlaceAtCenter("Player" + (areaPlayerIdNum - 1), true);
	}
}

/// <summary>
/// With debug given, ignoreAI defaults to true, so only human players get areas.
/// </summary>
void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug) {
	CreatePlayerAreas(playerAreaClass, tiles, debug, true);
}

/// <summary>
/// With only class and size given, debug defaults to false.
/// </summary>
void CreatePlayerAreas(Class playerAreaClass, int tiles) {
	CreatePlayerAreas(playerAreaClass, tiles, false);
}

/// <summary>
/// Overwrites any earlier value for the same area name.
/// </summary>
void SetQuestTargetPlaceAtCenter(string areaName, bool placeAtCenter) {
	mQuestTargetPlaceAtCenter[areaName] = placeAtCenter;
}

/// <summary>
/// Picks the named region (any case), or a random one when regionName is null; a skirmish map
/// picks only among the regions allowed in player-versus-player games. The first call fills
/// terrainList.
/// </summary>
void GetRandomTerrain(bool isSkirmish, string regionName) {
	// Stored before the filter below, which reads the field rather than the parameter.
	isMapSkirmish = isSkirmish;
	// The flag keeps terrainList from being filled twice; Dictionary.Add would throw on the
	// repeated keys.
	if (!isTerrainPickerInitalized) {
		terrainList.Add("Greek Inland", new TerrainData() { BaseMix = "greek_inland_grass", ForestType = "greek_inland_forest", HuntableType = "Deer", PredatorType = "Wolf", AllowedInPvP = true, RegionType = TerrainPickerRegionType.Greek });
		terrainList.Add("Egyptian Sand", new TerrainData() { BaseMix = "egyptian_sand", ForestType = "egyptian_palm_forest", HuntableType = "Gazelle", PredatorType = "Lion", AllowedInPvP = true, RegionType = TerrainPickerRegionType.Egypt });
		terrainList.Add("Celtic Valley", new TerrainData() { BaseMix = "celtic_valley_grass", ForestType = "celtic_maple_forest", HuntableType = "Elk", PredatorType = "Bear", AllowedInPvP = true, RegionType = TerrainPickerRegionType.Celt });
		isTerrainPickerInitalized = true;
	}
	List<string> regions = new List<string>();
	foreach (KeyValuePair<string, TerrainData> entry in terrainList) {
		// With no name, a skirmish keeps only the regions marked AllowedInPvP and any other map
		// keeps all regions. With a name, only keys that match it under NoCaseCompare are kept.
		// For example, "celtic valley" keeps only "Celtic Valley".
		if (regionName == null ? (!isMapSkirmish || entry.Value.AllowedInPvP) : NoCaseCompare(entry.Key, regionName))
			regions.Add(entry.Key);
	}
	// A named pick always takes the first match. If nothing matches, regions is empty and indexing
	// it throws ArgumentOutOfRangeException.
	region = regions[regionName == null ? RandInt(0, regions.Count - 1) : 0];
	selectedData = terrainList[region];
	baseMix = selectedData.BaseMix;
	forestType = selectedData.ForestType;
	huntableType = selectedData.HuntableType;
	predatorType = selectedData.PredatorType;
}

bool m_MaxTroopCountSet = false;
bool m_AttackManagementSet = false;
}
