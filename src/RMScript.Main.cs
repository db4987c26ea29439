/*
 * Builds a 1v3 map with an optional human co-op partner and registers the triggers that run the
 * scenario. Main lays out player areas, then connectors to the center, town centers, enemy
 * markets, a patrolling mercenary army, forests and berries, and wraps the work between
 * preInitSetup and postInitSetup. The UtilsAH_ helpers build deploy and drop-off triggers that
 * share two quest variables: each deploy adds to ATTACK_TROOPS_TOTAL, and once
 * UtilsAH_SetMaxDeployedTroopCount's trigger sees the cap, ATTACK_COMPLETE becomes 1 and every
 * deploy condition fails. m_CurrentObjectIndex gives each placed marker a unique name.
 */
using RM;
using RM.Vectors;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	// Call this AFTER you've created/initialized the area in code,
	// otherwise slock will be very mad.
	int UtilsAH_AddTrigger_DEPLOY(int nArmyID, int nPlayer, UnitDataSet UnitData, string strSpawnLoc, int TrackingIndex)
	{
		// The trigger name comes from TrackingIndex, so index 3 gives "UtilsAH_A3_DEPLOY". The
		// effect and condition calls that follow attach to this new trigger, so it has to be
		// created first.
		int triggerID = CreateTrigger("UtilsAH_A" + TrackingIndex + "_DEPLOY", true, false);
		TriggerEffect_ArmyDeploy(nPlayer, nArmyID, UnitData.UnitType, strSpawnLoc, UnitData.UnitCount, "true");
		// Every deploy adds its count to ATTACK_TROOPS_TOTAL, and that total is what the cap
		// trigger from UtilsAH_SetMaxDeployedTroopCount compares against.
		TriggerEffect_QuestVarModify("ATTACK_TROOPS_TOTAL", "+", UnitData.UnitCount);
		// Both conditions gate the deploy: the player has to be under m_MaxPopAllowed, and
		// ATTACK_COMPLETE has to still be 0, which stops being true once the troop cap is reached.
		TriggerCondition_PlayerPopulation(nPlayer, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		return triggerID;
	}
	/// <summary>
	/// List overload: one trigger deploys every set with a positive UnitCount, and sets with zero
	/// or negative counts are skipped. An empty list still yields a trigger that has only the two
	/// gating conditions.
	/// </summary>
	int UtilsAH_AddTrigger_DEPLOY2(int nArmyID, int nPlayer, List<UnitDataSet> UnitData, string strSpawnLoc, int TrackingIndex)
	{
		int triggerID = CreateTrigger("UtilsAH_A" + TrackingIndex + "_DEPLOY", true, false);
		foreach (UnitDataSet UnitSet in UnitData)
		{
			// The count is checked before the deploy and the total update, so a zero-sized set
			// adds neither units nor count to ATTACK_TROOPS_TOTAL.
			if (UnitSet.UnitCount > 0)
			{
				TriggerEffect_ArmyDeploy(nPlayer, nArmyID, UnitSet.UnitType, strSpawnLoc, UnitSet.UnitCount, "false");
				TriggerEffect_QuestVarModify("ATTACK_TROOPS_TOTAL", "+", UnitSet.UnitCount);
				if (UnitSet.MaintainCount > 0)
				{
					// Need to make sure all of this happens at once. Otherwise, if the units start attacking and die before
					// everything is deployed, it might lock things up.
					TriggerCondition_PlayerUnitCount(nPlayer, UnitSet.UnitType, "<=", UnitSet.MaintainCount);
				}
			}
		}

		// These gating conditions are added after the loop, so they apply to the whole trigger and
		// not to any single set.
		TriggerCondition_PlayerPopulation(nPlayer, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		return triggerID;
	}
	/// <summary>
	/// Single-set overload that, unlike UtilsAH_AddTrigger_DEPLOY, can hold the trigger back while
	/// the player already has more than MaintainCount of the unit type. There is no UnitCount check
	/// here.
	/// </summary>
	int UtilsAH_AddTrigger_DEPLOY2(int nArmyID, int nPlayer, UnitDataSet UnitData, string strSpawnLoc, int TrackingIndex)
	{
		int triggerID = CreateTrigger("UtilsAH_A" + TrackingIndex + "_DEPLOY", true, false);
		TriggerEffect_ArmyDeploy(nPlayer, nArmyID, UnitData.UnitType, strSpawnLoc, UnitData.UnitCount, "true");
		TriggerEffect_QuestVarModify("ATTACK_TROOPS_TOTAL", "+", UnitData.UnitCount);

		// A MaintainCount of 0 or less adds no unit-count condition, so only population and
		// ATTACK_COMPLETE gate the trigger. For example, MaintainCount 10 lets the trigger deploy
		// only while the player has 10 or fewer of that type.
		if (UnitData.MaintainCount > 0)
		{
			TriggerCondition_PlayerUnitCount(nPlayer, UnitData.UnitType, "<=", UnitData.MaintainCount);
		}

		TriggerCondition_PlayerPopulation(nPlayer, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
		
		return triggerID;
	}
	/// <summary>
	/// Chains three triggers. The caller's deploy trigger fires the drop trigger, the drop trigger
	/// deploys units at strDropLoc once its conditions hold, and it then fires the attack trigger,
	/// which sends nDropArmyID toward strAttackLoc.
	/// </summary>
	void UtilsAH_AddTrigger_DROPOFF(int nTransportArmyID, int nDropArmyID, int nPlayer, List<UnitDataSet> UnitData, string strDropLoc, 
									string strAttackLoc, int triggerToDeployTroops, int TrackingIndex)
	{
		// Make the units attack-move towards the target area (but do NOT deploy them).
		int attackTriggerID = CreateTrigger("UtilsAH_A" + TrackingIndex + "_DROPOFF_ATTACK", false, false);
		// The attack trigger holds only the move effect, so its units start moving only when the
		// drop trigger fires it.
		TriggerEffect_ArmyMove(nPlayer, nDropArmyID, strAttackLoc, "true");

		// Make the units deploy at the landing spot.
		int dropTriggerID = CreateTrigger("UtilsAH_A" + TrackingIndex + "_DROPOFF", false, false);
		foreach (UnitDataSet dataset in UnitData)
		{
			if (dataset.UnitCount > 0)
			{
				// Units are deployed into nDropArmyID, the same army the attack trigger moves.
				TriggerEffect_ArmyDeploy(nPlayer, nDropArmyID, dataset.UnitType, strDropLoc, dataset.UnitCount, "false");
				TriggerEffect_QuestVarModify("ATTACK_TROOPS_TOTAL", "+", dataset.UnitCount);
			}
		}

		// These conditions belong to the drop trigger, which is still the current trigger at this
		// point.
		TriggerCondition_PlayerPopulation(nPlayer, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
		// An ID of 0 or less means no transport is used, so there is no distance condition and the
		// drop waits only on population and ATTACK_COMPLETE.
		if (nTransportArmyID > 0)					// If we're using a transport, make sure it's there before deploying.
			TriggerCondition_ArmyDistanceToPoint(nPlayer, nTransportArmyID, strDropLoc, "<", 5.0f);

		// Still attached to the drop trigger, so the attack move begins right after the deploy.
		TriggerEffect_FireEvent(attackTriggerID);
		// Switching makes the next effect go to the caller's trigger. Swapping these two lines
		// would have the drop trigger fire itself instead of being fired by the deploy trigger.
		SwitchToTrigger(triggerToDeployTroops);
		TriggerEffect_FireEvent(dropTriggerID);
	}
	public string UtilsAH_ConvertAreaToTriggerString(string strAreaName)
	{
		// Defaults: no edge-distance constraint and the "Qst_SpawnPoint2" marker.
		return UtilsAH_ConvertAreaToTriggerString(strAreaName, 0.0f, "Qst_SpawnPoint2");
	}
	public string UtilsAH_ConvertAreaToTriggerString(string strAreaName, float nMinEdgeConstraint)
	{
		return UtilsAH_ConvertAreaToTriggerString(strAreaName, nMinEdgeConstraint, "Qst_SpawnPoint2");
	}
	/// <summary>
	/// Finds a point inside the named area by placing a marker object there and reading back its
	/// position. It returns "0,0,0" when no area has that name.
	/// </summary>
	string UtilsAH_ConvertAreaToTriggerString(string strAreaName, float nMinEdgeConstraint, string strMarkerType)
	{
		string convertedString = "0,0,0";

		Area targetArea = FindArea(strAreaName);
		if (targetArea != null)
		{
			// m_CurrentObjectIndex keeps marker and constraint names unique across calls, and it
			// is incremented only when a marker is actually placed.
			ObjectDef targetMarker = new ObjectDef("MARKER_" + m_CurrentObjectIndex);
			targetMarker.AddItem(strMarkerType, 1, 0.0f);
			// A value of 0 or less adds no constraint. A positive value keeps the marker at least
			// that far inside the area's edge.
			if (nMinEdgeConstraint > 0.0f)
			{
				Constraint tempConstraint = new EdgeDistanceConstraint("tempConstraint_" + m_CurrentObjectIndex, targetArea, nMinEdgeConstraint);
				targetMarker.AddConstraint(tempConstraint);
			}
			targetMarker.PlaceInArea(0, targetArea, 1);
			// The marker is placed for player 0, so the placed unit is looked up under player 0 as
			// well.
			int unitID = targetMarker.GetUnitPlacedOfPlayer(0);
			float xPos = 0.0f;
			float zPos = 0.0f;
			GetUnitPosition(unitID, out xPos, out zPos); //,Have no idea why, but this was getting mad
			m_CurrentObjectIndex++;
			convertedString = GetTriggerLocationString(xPos, zPos);
		}

		return convertedString;
	}
	/// <summary>
	/// Same marker approach as UtilsAH_ConvertAreaToTriggerString, but it returns the raw position
	/// as a vector and always uses "Qst_SpawnPoint2" with no edge constraint.
	/// </summary>
	Vector<float> UtilsAH_GetAreaLocationVector(string strAreaName)
	{
		Area targetArea = FindArea(strAreaName);
		if (targetArea != null)
		{
			ObjectDef targetMarker = new ObjectDef("MARKER_" + m_CurrentObjectIndex);
			targetMarker.AddItem("Qst_SpawnPoint2", 1, 0.0f);
			targetMarker.PlaceInArea(0, targetArea, 1);
			m_CurrentObjectIndex++;
			int unitID = targetMarker.GetUnitPlacedOfPlayer(0);
			float xPos = -1.0f;
			float zPos = -1.0f;
			GetUnitPosition(unitID, out xPos, out zPos);

			return new Vector<float>(xPos, zPos);
		}

		// When the area is missing, the call is logged and (-1, -1) is returned, so callers have
		// to test for that pair instead of null.
		Info("UtilsAH_GetAreaLocationVector: Failed to find area " + strAreaName);
		return new Vector<float>(-1.0f, -1.0f);
	}
	/// <summary>
	/// Places a grouping exactly at a point given in meters, which PlaceAtLoc needs as map
	/// fractions. A null or empty grouping name places nothing. The name is built as prefix plus
	/// index, so "Camp" and 2 give "Camp2_GROUPING_".
	/// </summary>
	public void UtilsAH_AddGrouping(int playerID, string strCampGrouping, float LocX, float LocZ, string strPrefix, int nCampIndex, bool bRotate)
	{
		if (!(string.IsNullOrEmpty(strCampGrouping)))
		{
			Grouping campGrouping = new Grouping(strPrefix + nCampIndex + "_GROUPING_", strCampGrouping);
			campGrouping.SetGroupingPlaceOffMapOK(true);			// Setting this to "true" so that clouds can go near the edge of the map.
			// With a minimum and maximum distance of 0, the grouping sits at the given point and
			// is not scattered around it.
			campGrouping.SetMinDistance(0.0f);
			campGrouping.SetMaxDistance(0.0f);
			if (bRotate)
			{
				// Rotation is applied only when bRotate is set; otherwise the grouping keeps its
				// default orientation.
				campGrouping.SetRotationType(RM.GroupingRotationType.normalToTerrainAndRandomRotateAroundNormal);
				campGrouping.SetRotateUnitOrientations(true);
			}
			campGrouping.PlaceAtLoc(playerID, XMetersToFraction(LocX), ZMetersToFraction(LocZ), 1);
		}
	}
	/// <summary>
	/// Only the first call has any effect, because m_MaxTroopCountSet blocks later calls even if
	/// they pass a different nMaxCount. With 50, once deploys add up to 50 or more, ATTACK_COMPLETE
	/// becomes 1 and every UtilsAH deploy trigger stops.
	/// </summary>
	public void UtilsAH_SetMaxDeployedTroopCount(int nMaxCount)
	{
		if (!m_MaxTroopCountSet)
		{
			m_MaxTroopCountSet = true;
			CreateTrigger("ATTACK_TROOPS_TOTAL", true, false);
			TriggerCondition_QuestVarCheck("ATTACK_TROOPS_TOTAL", ">=", nMaxCount);
			TriggerEffect_QuestVarSet("ATTACK_COMPLETE", 1);
		}
	}

	public override void Main()
	{
		// Preload the utility script.
		UtilsGT_PreInit();

		// The second argument is the progress fraction, rising from 0.01 here to 1.0 when the map
		// is done.
		SetStatusText("", 0.01f);

		// Registers the AI-to-TC-owner trigger before any area or object is made.
		preInitSetup();

		// Team 1 is player 1 plus the co-op slot and team 2 is the three enemies. Both lists go to
		// placeConvertableTownCenter.
		List<int> team1 = new List<int>() { 1, coOpPlayer };
		List<int> team2 = new List<int>() { enemyPlayer1, enemyPlayer2, enemyPlayer3 };
		
		GetRandomTerrain(true, null);

		// Map size, etc.
		SetMapSize(400.0f, 400.0f);
		// Hills-type elevation noise for the whole map. Areas made later can set their own heights
		// on top of it.
		SetMapElevationParameters(ElevationType.ELEVATION_HILLS, 0.02f, 7, 0.5f, 6.0f);

		// Set up the terrain and height map.
		InitializeAsLandWithMix(baseMix, 4.0f, 4.0f);
		SetSkipBeautify(false);

		createRandomMapClasses();

		// Area classes.
		Class openArea = new Class("openArea");
		Class berryBush = new Class("berryBush");
		Class landPatrol = new Class("landPatrol");
		Class marketBufferAreaClass = new Class("marketBufferAreaClass");

		// Build a list of classes and minDistances for each...
		// Order: quest target classes, players, open area class, forestClass

		// Quest Targets -> Quest Targets
		Constraint krShortQuestTargetConstraint = new ClassDistanceConstraint("avoidQuestTargetsShort", mQuestTargetClass, 20);
		Constraint krQuestTargetConstraint = new ClassDistanceConstraint("quest target constraint", mQuestTargetClass, 30);
		Constraint krMedQuestTargetConstraint = new ClassDistanceConstraint("avoidQuestTargetsMedium", mQuestTargetClass, 75);
		Constraint krFarQuestTargetConstraint = new ClassDistanceConstraint("avoidQuestTargetsFar", mQuestTargetClass, 100);
		// Quest Targets -> Player
		Constraint krPlayerConstraint = new ClassDistanceConstraint("avoidPlayers", mClassPlayer, 10);
		Constraint krPlayerOtherConstraint = new ClassDistanceConstraint("skirtPlayers", mClassPlayer, 1);
		// Quest Targets -> Open Area
		Constraint krOpenAreaConstraint = new ClassDistanceConstraint("skirtOpenArea", openArea, 1);
		// Quest Targets -> Cliffs
		Constraint krLandPatrolConstraint = new ClassDistanceConstraint("avoidLandPatrol", landPatrol, cCliffVsCliffDist);
		// Quest Targets -> Spawners
		Constraint krSpawnerConstraint = new ClassDistanceConstraint("avoidSpawnerObjects", mClassSpawner, 7.0f);

		// Forest -> Forest
		Constraint krForestForestConstraint = new ClassDistanceConstraint("forestVsForest", mClassForest, 30);
		// Forest -> Quest Targets (gauranteed to have a passable space under forest)
		Constraint krQTForestConstraint = new ClassDistanceConstraint("avoidforest", mClassForest, 5.0f);

		// Berry Bush -> Berry Bush
		Constraint krBerryBushConstraint = new ClassDistanceConstraint("berryVsBerry", berryBush, 10.0f);

		// MarketBufferArea_Class Constraint
		Constraint krMarketBufferAreaConstraint = new ClassDistanceConstraint("avoidMarketBufferAreaClass", marketBufferAreaClass, 20);
		
		// Avoid spawn class
		Constraint krSpawnerClassConstraint = new ClassDistanceConstraint("avoidSpawnerClass", mClassSpawner, 50);

		// Various constraint lists.
		List<Constraint> QuestTargetConstraintList = new List<Constraint>() { krMedQuestTargetConstraint, krPlayerConstraint };
		List<Constraint> krCliffConstraintList     = new List<Constraint>() { krPlayerOtherConstraint, krOpenAreaConstraint, krQuestTargetConstraint, krSpawnerConstraint};
		List<Constraint> krForestConstraintList    = new List<Constraint>() { krShortQuestTargetConstraint, krSpawnerConstraint, krForestForestConstraint };
		List<Constraint> krBerryConstraintList     = new List<Constraint>() { krPlayerOtherConstraint, krSpawnerConstraint, krQTForestConstraint, krBerryBushConstraint };
		List<Constraint> krMarketBufferAreaConstraintList = new List<Constraint>() { krMarketBufferAreaConstraint, krSpawnerClassConstraint, krFarQuestTargetConstraint };

		// Player areas. The rest of the map is balanced around these points, such as lakes, cliffs and mines.
		Vector<float> player1Loc  = new Vector<float>(0.25f, 0.25f); //southwest
		// 1v2 adjustment: make sure human player is always closest to the human-controlled player in co-op
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			// With a human co-op partner, player 1 moves to (0.3, 0.2) so that player 2's spot at
			// (0.2, 0.3) gets its own space.
			player1Loc = new Vector<float>(0.3f, 0.2f);
		}
		Vector<float> player2Loc  = new Vector<float>(0.20f, 0.30f); //northwest
		Vector<float> player3Loc  = new Vector<float>(0.75f, 0.75f); //northeast
		Vector<float> player4Loc  = new Vector<float>(0.8f, 0.45f); //middle-east
		Vector<float> player5Loc  = new Vector<float>(0.45f, 0.8f); //middle-north

		// The "Main" clearing location, where the map is generally balanced around (note that it is very close to the center of the map).
		Vector<float> mainLoc     = new Vector<float>(0.5f, 0.5f);
		
		// Enemy start locations, in the order player 3, 4, 5. Index 0 sets where the mercenaries
		// spawn, and the patrol loop picks from all three.
		List<Vector<float>> teamStartLocs = new List<Vector<float>>();
		teamStartLocs.Add(player3Loc);
		teamStartLocs.Add(player4Loc);
		teamStartLocs.Add(player5Loc);

		// Filled by placeConvertableTownCenter through ref, and read later when building mercenary
		// patrol points.
		List<Vector<float>> TCLocs = new List<Vector<float>>();

		// Create Player1's area.
		Area player1Area = new Area("Player1");
		player1Area.SetSize(0.05f, 0.05f);
		// A human co-op partner shrinks player 1's area from 0.05 to 0.035, matching the size of
		// the other player areas.
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			player1Area.SetSize(0.035f, 0.035f);
		}
		player1Area.SetLocation(player1Loc.X, player1Loc.Z);
		player1Area.AddToClass(this.mClassPlayer);
		player1Area.AddToClass(openArea);
		player1Area.SetCoherence(0.7f);
		// Player 1 is built on its own before anything else, so the areas that follow, with their
		// player-class constraints, see it.
		player1Area.Build();

		// Create player2's area.
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			// Player 2's area is only defined and built when the co-op slot is human.
			Area player2Area	  = new Area("Player2");
			player2Area.SetSize(0.035f, 0.035f);
			player2Area.SetLocation(player2Loc.X, player2Loc.Z);
			player2Area.AddToClass(this.mClassPlayer);
			player2Area.AddToClass(openArea);
			// krPlayerOtherConstraint keeps player 2 at least 1 away from the mClassPlayer class,
			// which player 1's area has just joined.
			player2Area.AddConstraint(krPlayerOtherConstraint);
			player2Area.SetCoherence(0.7f);
			player2Area.Build();
		}

		SetStatusText("", 0.1f);
		
		// Create player3, 4, and 5 areas.
		Area player3Area = new Area("Player3");
		// Areas 3 to 5 are only defined here, not built, and the BuildAllAreas call below builds
		// them together.
		player3Area.SetSize(0.035f, 0.035f);
		player3Area.SetLocation(player3Loc.X, player3Loc.Z);
		player3Area.AddToClass(this.mClassPlayer);
		player3Area.AddToClass(openArea);
		// A distance of 10 from mClassPlayer keeps the enemy areas off player 1's area and off
		// each other.
		player3Area.AddConstraint(krPlayerConstraint);
		player3Area.SetCoherence(0.7f);

		Area player4Area = new Area("Player4");
		player4Area.SetSize(0.035f, 0.035f);
		player4Area.SetLocation(player4Loc.X, player4Loc.Z);
		player4Area.AddToClass(this.mClassPlayer);
		player4Area.AddToClass(openArea);
		player4Area.AddConstraint(krPlayerConstraint);
		player4Area.SetCoherence(0.7f);

		Area player5Area = new Area("Player5");
		player5Area.SetSize(0.035f, 0.035f);
		player5Area.SetLocation(player5Loc.X, player5Loc.Z);
		player5Area.AddToClass(this.mClassPlayer);
		player5Area.AddToClass(openArea);
		player5Area.AddConstraint(krPlayerConstraint);
		player5Area.SetCoherence(0.7f);

		// Build the 3 other player areas here so that the medium hill areas
		// can core nicely around whatever they end up being right next to.
		BuildAllAreas();
		SetStatusText("", 0.3f);

		// Create the "main" clearing area in the center of the map.
		Area mainClearingArea = new Area("mainClearing");
		mainClearingArea.SetLocation(mainLoc.X, mainLoc.Z);
		mainClearingArea.SetSize(0.15f, 0.25f);
		// The two segments cross near the center, (0.3,0.6)-(0.6,0.3) and (0.4,0.4)-(0.6,0.6),
		// pulling the clearing into an X shape and not a round blob.
		mainClearingArea.AddInfluenceSegment(0.3f, 0.6f, 0.6f, 0.3f);
		mainClearingArea.AddInfluenceSegment(0.4f, 0.4f, 0.6f, 0.6f);
		mainClearingArea.SetCoherence(0.6f);
		mainClearingArea.AddToClass(openArea);
		// Keeps the clearing 10 away from every player area that has already been built.
		mainClearingArea.AddConstraint(krPlayerConstraint);
		mainClearingArea.Build();

		// Create the area that connects player 1 to the center of the map.
		Area playerConnectorArea = new Area("playerConnector");
		playerConnectorArea.SetLocation(player1Loc.X, player1Loc.Z);
		playerConnectorArea.SetSize(0.05f, 0.05f);
		// The segment runs from player 1's spot to the center, so the open strip links the two.
		playerConnectorArea.AddInfluenceSegment(player1Loc.X, player1Loc.Z, mainLoc.X, mainLoc.Z);
		playerConnectorArea.SetCoherence(0.75f);
		playerConnectorArea.AddToClass(openArea);
		playerConnectorArea.Build();

		// Create the area that connects player 2 to the center of the map.
		Area coopPlayerConnectorArea = new Area("coopPlayerConnector");
		coopPlayerConnectorArea.SetLocation(player2Loc.X, player2Loc.Z);
		coopPlayerConnectorArea.SetSize(0.05f, 0.05f);
		coopPlayerConnectorArea.AddInfluenceSegment(player2Loc.X, player2Loc.Z, mainLoc.X, mainLoc.Z);
		coopPlayerConnectorArea.SetCoherence(0.75f);
		coopPlayerConnectorArea.AddToClass(openArea);
		// The co-op connector is always defined but built only when player 2 exists, so no strip
		// is cut toward an empty spot.
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			coopPlayerConnectorArea.Build();
		}

		// Create the area that connects player 3 to center of map.
		Area enemy1ConnectorArea = new Area("enemy1Connector");
		enemy1ConnectorArea.SetLocation(player3Loc.X, player3Loc.Z);
		enemy1ConnectorArea.SetSize(0.05f, 0.05f);
		enemy1ConnectorArea.AddInfluenceSegment(player3Loc.X, player3Loc.Z, mainLoc.X, mainLoc.Z);
		enemy1ConnectorArea.SetCoherence(0.75f);
		enemy1ConnectorArea.AddToClass(openArea);
		enemy1ConnectorArea.Build();

		// Create the area that connects player 4 to center of map.
		Area enemy2ConnectorArea = new Area("enemy2Connector");
		enemy2ConnectorArea.SetLocation(player4Loc.X, player4Loc.Z);
		enemy2ConnectorArea.SetSize(0.05f, 0.05f);
		enemy2ConnectorArea.AddInfluenceSegment(player4Loc.X, player4Loc.Z, mainLoc.X, mainLoc.Z);
		enemy2ConnectorArea.SetCoherence(0.75f);
		enemy2ConnectorArea.AddToClass(openArea);
		enemy2ConnectorArea.Build();

		// Create the area that connects player 5 to center of map.
		Area enemy3ConnectorArea = new Area("enemy3Connector");
		enemy3ConnectorArea.SetLocation(player5Loc.X, player5Loc.Z);
		enemy3ConnectorArea.SetSize(0.05f, 0.05f);
		enemy3ConnectorArea.AddInfluenceSegment(player5Loc.X, player5Loc.Z, mainLoc.X, mainLoc.Z);
		enemy3ConnectorArea.SetCoherence(0.75f);
		enemy3ConnectorArea.AddToClass(openArea);
		enemy3ConnectorArea.Build();

		SetStatusText("", 0.4f);

		// TCs.
		placeConvertableTownCenter(team1TCOwner, team2TCOwner, enemyPlayer1, ref TCLocs, QuestTargetConstraintList, team1, team2, new Vector<float>(0.5f, 0.5f), XFractionToMeters(0.05f), XFractionToMeters(0.1f), cCliffVsCliffDist, mQuestTargetClass, landPatrol, krLandPatrolConstraint, "TC1");
		placeConvertableTownCenter(team1TCOwner, team2TCOwner, enemyPlayer2, ref TCLocs, QuestTargetConstraintList, team1, team2, new Vector<float>(0.6f, 0.3f), XFractionToMeters(0.05f), XFractionToMeters(0.1f), cCliffVsCliffDist, mQuestTargetClass, landPatrol, krLandPatrolConstraint, "TC2");
		placeConvertableTownCenter(team1TCOwner, team2TCOwner, enemyPlayer3, ref TCLocs, QuestTargetConstraintList, team1, team2, new Vector<float>(0.3f, 0.6f), XFractionToMeters(0.05f), XFractionToMeters(0.1f), cCliffVsCliffDist, mQuestTargetClass, landPatrol, krLandPatrolConstraint, "TC3");

		// Mercenaries!
		addEnemyMarket(enemyPlayer1, player3Area, marketBufferAreaClass, krMarketBufferAreaConstraintList);
		addEnemyMarket(enemyPlayer2, player4Area, marketBufferAreaClass, krMarketBufferAreaConstraintList);
		addEnemyMarket(enemyPlayer3, player5Area, marketBufferAreaClass, krMarketBufferAreaConstraintList);

		ObjectDef mercArmy = new ObjectDef("mercArmy");
		// 15 units of the mercenary player's anti-infantry infantry type, with a spacing value of
		// 5.0.
		mercArmy.AddItem(UtilsCH_GetCivUnitByClassAndRole(mercenaryPlayer, UnitClassType.Infantry, UnitRoleType.AntiInfantry), 15, 5.0f);
		// The army is placed between cCliffVsCliffDist and 20 from player 3's start spot, which is
		// teamStartLocs[0].
		mercArmy.SetMinDistance(cCliffVsCliffDist);
		mercArmy.SetMaxDistance(20.0f);
		// Joining mQuestTargetClass makes later placements that avoid quest targets keep clear of
		// the army.
		mercArmy.AddToClass(mQuestTargetClass);
		mercArmy.PlaceAtLoc(mercenaryPlayer, teamStartLocs[0].X, teamStartLocs[0].Z);

		int nMercenaryArmyID = CreateArmy(mercenaryPlayer, "mercenaryArmy");
		// The army is made from the objects placed by mercArmy's definition, found through its
		// mID.
		AddUnitsToArmy(mercenaryPlayer, nMercenaryArmyID, mercArmy.mID);

		List<Vector<float>> patrolPoints = new List<Vector<float>>();
		// Five rounds of four points each give 20 patrol points. Each round adds two different
		// enemy start spots and then two different TC spots.
		for (int p = 0; p < 5; p++)
		{
			// RandInt is called with 0 and Count - 1, giving an index into the three start
			// locations.
			int patrolPoint = RandInt(0, teamStartLocs.Count - 1);
			// Start locations are fractions and are converted to meters here, while TCLocs entries
			// go in without conversion.
			patrolPoints.Add(new Vector<float>(XFractionToMeters(teamStartLocs[patrolPoint].X), ZFractionToMeters(teamStartLocs[patrolPoint].Z)));

			int lastPoint = patrolPoint;
			// Rerolls until the index differs from the last one, so the two points of a pair are
			// never the same. For example, a first pick of 1 rerolls until it lands on 0 or 2.
			// This needs at least two entries in the list.
			do
			{
				patrolPoint = RandInt(0, teamStartLocs.Count - 1);
			} while (lastPoint == patrolPoint);

			patrolPoints.Add(new Vector<float>(XFractionToMeters(teamStartLocs[patrolPoint].X), ZFractionToMeters(teamStartLocs[patrolPoint].Z)));

			patrolPoint = RandInt(0, TCLocs.Count - 1);
			patrolPoints.Add(TCLocs[patrolPoint]);

			// The same no-repeat rule applies to the TC pair, which relies on TCLocs holding at
			// least two entries.
			lastPoint = patrolPoint;
			do
			{
				patrolPoint = RandInt(0, TCLocs.Count - 1);
			} while (patrolPoint == lastPoint);

			patrolPoints.Add(TCLocs[patrolPoint]);
		}

		// The patrol runs over all 20 points for nMercenaryArmyID.
		UtilsCT_createReliablePatrol("mercArmy", mercenaryPlayer, nMercenaryArmyID, patrolPoints, true, 5.0f, 30.0f);

		CreateTrigger("secondaryObjective", true, false);
		// The objective completes when the whole mercenary army is dead. The quest ID and
		// objective name come from variables, with -1 and "" as defaults.
		TriggerCondition_ArmyIsDead(mercenaryPlayer, nMercenaryArmyID);
		TriggerEffect_QuestObjectiveComplete(VariableGet("questID", -1), VariableGet("secondaryObjectiveName", ""));

		SetStatusText("", 0.5f);

		// The map's templates use Greek unit names for player 1, and each name is swapped for the
		// matching unit of the player's actual civ.
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_Market");
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Civ_Caravan");
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Inf_Spearman");
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_Barracks");
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_ArcheryRange");
		UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_Stables");
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			// The co-op player's templates use Celtic names, so those are the ones swapped for
			// player 2.
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Bldg_Market", coOpPlayer);
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Civ_Caravan", coOpPlayer);
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Inf_Spearman", coOpPlayer);
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Bldg_Barracks", coOpPlayer);
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Bldg_ArcheryRange", coOpPlayer);
			UtilsCH_ReplaceUnitToMatchPlayerCiv("Ce_Bldg_Stables", coOpPlayer);
		}
		// External objects join mQuestTargetClass, which the constraint lists below avoid.
		PlaceExternalObjects(mQuestTargetClass, 0.0f);

		SetStatusText("", 0.6f);

		// Create trees (forests)!
		int numForests = 35;
		// 35 forests use krCliffConstraintList, which keeps them off player areas, open areas,
		// quest targets and spawners.
		createForest(krCliffConstraintList,
					 "forest",
					 numForests,
					 0.01f, // fMinSize,
					 0.03f, // fMaxSize,
					 forestType, // mix? currently thanks to test_fix.xml 
					 1.0f,
					 1.0f,
					 0f, // fEdgeWidth,
					 1, // iEdgeType,
					 1, // iDispersionType,
					 0f, // fDispersionWeight,
					 0f, // fDispersionPointWeight,
					 0.5f, // fShrinkiness,
					 3, // iClumpiness,
					 -1f, // fVariationAmount,
					 -1f, // fBaseHeight,
					 false,  // bLayToTerrain,
					 0f, // fYOffset
					 true);

		SetStatusText("", 0.8f);
		
		// Smaller forests throughout inner area of map.
		int numSmallerForests = 10;

		// Ten smaller forests use krForestConstraintList, which stays 20 from quest targets and 30
		// from other forests. That list does not avoid open areas, so these can fall inside the
		// center clearing.
		createForest(krForestConstraintList,
					 "smallInnerForest",
					 numSmallerForests,
					 0.005f, // fMinSize,
					 0.005f, // fMaxSize,
					 forestType,// mix? currently thanks to test_fix.xml
					 1.0f,// decalScaleX
					 1.0f,// decalScaleZ
					 0f, // fEdgeWidth,
					 1, // iEdgeType,
					 1, // iDispersionType,
					 0f, // fDispersionWeight,
					 0f, // fDispersionPointWeight,
					 0.5f, // fShrinkiness,
					 3, // iClumpiness,
					 -1f, // fVariationAmount,
					 -1f, // fBaseHeight,
					 false,  // bLayToTerrain,
					 0f, // fYOffset
					 true);

		SetStatusText("", 0.9f);

		// Berry bushes sprinkled about the map.
		int numBerryBushes = 15;
		
		// Berry bushes keep 10 apart from each other, 5 from forests and clear of players and
		// spawners.
		placeBerryBushesRandomly("berries", numBerryBushes, 3, krBerryConstraintList, new List<Class>() {berryBush});

		// Sets up the player-tier trigger only after the map is placed.
		UtilsGT_Init();
		
		Dictionary<string, int> listOfLandedUnits = new Dictionary<string, int>();
		// Two units of the mercenary player's anti-cavalry infantry type.
		listOfLandedUnits.Add(UtilsCH_GetCivUnitByClassAndRole(mercenaryPlayer, UnitClassType.Infantry, UnitRoleType.AntiCavalry), 2);
		
		// Spawns the two units at player 3's spot and moves them toward player 1's spot, with both
		// fractions converted to meters.
		UtilsCT_spawnAndReliablyMove(mercenaryPlayer, "popcornAttackers", listOfLandedUnits, 0.00f, cCliffVsCliffDist, new Vector<float>(XFractionToMeters(player3Loc.X), ZFractionToMeters(player3Loc.Z)), new Vector<float>(XFractionToMeters(player1Loc.X), ZFractionToMeters(player1Loc.Z)), true, "Agressive");

		// Runs last, so its triggers are registered after all map objects exist.
		postInitSetup();

		SetStatusText("Done.", 1.0f);
	}
	private void preInitSetup()
	{
		// Each enemy AI is told team2TCOwner through an AI function call inside a trigger.
		CreateTrigger("associateAIsAndTCOwners", true, true);
		TriggerEffect_AIFunc(enemyPlayer1, "setAssociatedTCOwnerID", team2TCOwner);
		TriggerEffect_AIFunc(enemyPlayer2, "setAssociatedTCOwnerID", team2TCOwner);
		TriggerEffect_AIFunc(enemyPlayer3, "setAssociatedTCOwnerID", team2TCOwner);
	}

	private void postInitSetup()
	{
		// Increase initial pop cap for players.
		CreateTrigger("setPlayerMarketPop", true, true);
		// Each market player 1 builds adds 200 population cap.
		TriggerEffect_ModifyProtounit(1, UtilsCH_GetPlayerCivUnitBySuffix(1, "Bldg_Market"), ModifyProtoUnitFields.PopCapAddition, 200.0f);
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			TriggerEffect_ModifyProtounit(coOpPlayer, UtilsCH_GetPlayerCivUnitBySuffix(coOpPlayer, "Bldg_Market"), ModifyProtoUnitFields.PopCapAddition, 200.0f);
		}

		// Advance ages for players.
		CreateTrigger("setPlayerAge", true, true);
		// Sets player 1's age-2 tech to m_TechStatusActive.
		TriggerEffect_SetTechStatus(1, UtilsCH_GetAgeTechID(1, 2), m_TechStatusActive);
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			TriggerEffect_SetTechStatus(coOpPlayer, UtilsCH_GetAgeTechID(coOpPlayer, 2), m_TechStatusActive);
		}

		// Every 15 seconds, grant gold to the AIs
		CreateTrigger("enemyGoldTrickle", true, false, true);
		// A 15-second timer; every time it fires, each enemy gets 40 gold, which comes to 160 gold
		// per enemy per minute.
		TriggerCondition_Timer(15.0f); 
		TriggerEffect_GrantResources(enemyPlayer1, "gold", 40);
		TriggerEffect_GrantResources(enemyPlayer2, "gold", 40);
		TriggerEffect_GrantResources(enemyPlayer3, "gold", 40);

		// Make players see the mercenaries.
		CreateTrigger("LOSToMercenaryForce", true, true);
		// Gives player 1 line of sight to the mercenary player's units.
		TriggerEffect_PlayerLOSChange(1, "true", mercenaryPlayer);
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			TriggerEffect_PlayerLOSChange(coOpPlayer, "true", mercenaryPlayer);
		}
		// Disable building by players, since they were conceptualized with only one player in mind.
		CreateTrigger("DisableBuildings", true, true);
		// Towers and fortresses are forbidden and disabled for player 1.
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetGuardtower(1));
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetFortress(1));
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetWatchtower(1));

		// The three basic military factories are also disabled, so the player relies on the market
		// and caravan units swapped in above.
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetCivFactory_ARC01(1));
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetCivFactory_CAV01(1));
		TriggerEffect_ForbidAndDisableUnit(1, UtilsCH_GetCivFactory_INF01(1));
		// The wall list is built for player 1's own civ, and every entry in it is forbidden.
		List<string> walls = UtilsCH_GetListOfWalls(1);
		for (int i = 0; i < walls.Count; i++)
		{
			TriggerEffect_ForbidAndDisableUnit(1, walls[i]);
		}
		if (RandomMap.IsPlayerHuman(coOpPlayer))
		{
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetGuardtower(coOpPlayer));
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetFortress(coOpPlayer));
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetWatchtower(coOpPlayer));
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetCivFactory_ARC01(coOpPlayer));
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetCivFactory_CAV01(coOpPlayer));
			TriggerEffect_ForbidAndDisableUnit(coOpPlayer, UtilsCH_GetCivFactory_INF01(coOpPlayer));
			// The same bans apply to the co-op player, with a wall list built for its own civ.
			walls = UtilsCH_GetListOfWalls(coOpPlayer);
			for (int i = 0; i < walls.Count; i++)
			{
				TriggerEffect_ForbidAndDisableUnit(coOpPlayer, walls[i]);
			}
		}
	}
}
