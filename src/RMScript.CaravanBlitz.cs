/*
 * Holds the map's shared fields and three placement helpers. Several fields are counters whose
 * values make generated trigger names unique, and the helpers append to them through the CH and CT
 * methods. placeConvertableTownCenter places one town centre for the team-2 owner, reveals it to
 * player 1, adds two AI patrol points beside it and builds triggers that hand it between the team
 * owners whenever only one side's military is near. addEnemyMarket marks a small buffer area and
 * passes its spot to the camp builder with the player's own market and caravan.
 * placeBerryBushesRandomly retries random map spots until enough clusters are placed or too many
 * attempts fail.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
    #region Fields
    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList =
        new Dictionary<TerrainPickerRegionType, AnimalCollective>();
    private Class playerGroupingClass = new Class("player Grouping");

    /// <summary>
    /// Passed to no method shown here.
    /// </summary>
    private string m_PopupTextResourceBonus = "{61954}";

    /// <summary>
    /// Each CT or CH helper call adds its value to its trigger names and then increments it, so the
    /// first replacement trigger is named "UtilsCH_REPLACE_1001" and the next
    /// "UtilsCH_REPLACE_1002".
    /// </summary>
    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;
    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;
    /// <summary>
    /// Eight entries, as many as the rows in the tables below.
    /// </summary>
    private int[] m_TechData_Start = new int[] 
    {   
        74,
        113,
        780,
        833,
        1916,
        1420,
        1576,
        2364
    };
    /// <summary>
    /// One row per civilization index from UtilsCH_GetPlayerCivIndex. UtilsCH_GetAgeTechID reads
    /// column nAge - 2, so age 3 of row 1 gives 111.
    /// </summary>
    private int[,] m_TechData_Age = new int[,] 
    {   
        {
            0, 
            1, 
            2 
        },
        {
            110, 
            111, 
            112 
        },
        {
            773, 
            774, 
            775
        },
        {
            830, 
            831, 
            832
        },
        {
            1917,
            1918,
            1919
        },
        {
            1483,
            1418,
            1419
        },
        {
            1573,
            1574,
            1575
        },
        {
            2365,
            2366,
            2367
        }
    };
    /// <summary>
    /// Same eight-by-three layout as m_TechData_Age. Unlike m_TechData_Age, UtilsCH_GetAgeTechID
    /// does not read it.
    /// </summary>
    private int[,] m_TechData_ChampionAge = new int[,] 
    {   
        {
            0, 
            1498, 
            1179
        },
        {
            110, 
            111, 
            112
        },
        {
            1777, 
            1499, 
            1181
        },
        {
            1757,
            1500,
            1180
        },
        {
            1917,
            1992,
            1993
        },
        {
            1483,
            1501,
            1505
        },
        {
            1744,
            1646,
            1648
        },
        {
            2365,
            2467,
            2468
        }
    };
    /// <summary>
    /// Same eight-by-three layout.
    /// </summary>
    private int[,] m_TechData_DummyAge = new int[,] 
    {   
        {
            -1, -1, -1
        },
        {
            442, 443, 444
        },
        {
            -1, -1, -1
        },
        {
            -1, -1, -1
        },
        {
            -1, -1, -1
        },
        {
            1484, -1, -1
        },
        {
            -1, -1, -1
        },
        {
            -1, -1, -1
        }
    };
    private int _gtCurrentTrackingIndex = 1001;
    private readonly int _gtLevelsPerTier = 5;

    private readonly int _gtMaxPlayerLevel = 40;

    /// <summary>
    /// These three arrays run in parallel with five entries each, so any index used on one must
    /// stay below five on all of them.
    /// </summary>
    private readonly float[] _gtNuggetHp = {150, 180, 225, 450, 700};
    private readonly float[] _gtNuggetMeleeDps = { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
    private readonly float[] _gtNuggetRangedDps = { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };

    private readonly string _gtPlayerTier =
        "GT_PlayerTier";

    private readonly int _gtStartingPlayerLevel = 20;

    private int m_CurrentCampIndex = 1001;
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;
    private int m_MaxPopAllowed = 180;
    /// <summary>
    /// The conversion triggers check these two IDs to find the town centre's current owner. They
    /// only alternate correctly when the team1OwnerID and team2OwnerID passed to
    /// placeConvertableTownCenter are these same players.
    /// </summary>
    private int team1TCOwner = 6;
    private int team2TCOwner = 7;
    private int enemyPlayer1 = 2;
    private int enemyPlayer2 = 4;
    private int enemyPlayer3 = 5;
    private int coOpPlayer = 3;
    /// <summary>
    /// The mercenary player's military can take a town centre for team 2 and blocks team 1 from
    /// converting it.
    /// </summary>
    private int mercenaryPlayer = 8;
    private string messageTCAcquired = "{1000}";
    private string messageTCLost = "{2000}";
    #endregion

    #region Utils - Custom Additions
    /// <summary>
    /// Places the town centre and revealer at location.X and location.Z as given, while
    /// tcLocationsList receives the unit's position in meters.
    /// </summary>
    private void placeConvertableTownCenter(int team1OwnerID, int team2OwnerID, int associatedEnemyID,
        ref List<Vector<float>> tcLocationsList, List<Constraint> tcPlacementConstraints, List<int> team1PlayerIDs, List<int> team2PlayerIDs,
        Vector<float> location, float innerPlacementRadius, float outerPlacementRadius, float convertRadius,
        Class addToClass, Class landPatrolAddToClass, Constraint landPatrolConstraint,
        string uniquePlacementString)
    {
        ObjectDef objDef = new ObjectDef("convertableTC" + uniquePlacementString);
        objDef.AddItem(UtilsCH_GetTownCenter(team2OwnerID), 1, 0f);
        objDef.AddToClass(addToClass);
        if (tcPlacementConstraints != null)
        {
            for (int i = 0; i < tcPlacementConstraints.Count; i++)
            {
                objDef.AddConstraint(tcPlacementConstraints[i]);
            }
        }
        objDef.SetMinDistance(innerPlacementRadius);
        objDef.SetMaxDistance(outerPlacementRadius);

        // If placement fails, the method logs and returns before any trigger is built and before
        // tcLocationsList grows.
        if (objDef.PlaceAtLoc(team2OwnerID, location.X, location.Z, 1) != 1)
        {
            RandomMap.Info("Shared_CaravanBlitzAgain: placeConvertableTownCenter: Failed to place the town center.");
            return;
        }

        // Index 0 is the only unit requested, since PlaceAtLoc was asked for one.
        int tcID = objDef.GetUnitPlaced(0);

        // player team will be replacing with cpu targeted tc, but defaulting to player tc
        CreateTrigger(uniquePlacementString + "SetAItcID", true, true);
        TriggerEffect_AIFunc(associatedEnemyID, "setTargetTCID", tcID);

        float tcPosX = 0;
        float tcPosZ = 0;
        // Every trigger below checks the unit's real position, which may differ from location
        // because of the min and max distances above.
        RandomMap.GetUnitPosition(tcID, out tcPosX, out tcPosZ);
        string tcTriggerString = RandomMap.GetTriggerLocationString(tcPosX, tcPosZ);

        // Actually, we want to place the Spyglass "spy eye" to reveal the TC to Player1 all game long -- it's exactly
        // the same mechanism we use to give the player visibility of his own TC. We can place relative to the TC with respect to zero or 
        // all of the other objects we place. We can otherwise place it as the very last thing we do before
        // player spawning. I chose to keep it near the TC and have the relationship be explicit.
        ObjectDef tcRevealDef = new ObjectDef(uniquePlacementString + "TCRevealer");
        // Owned by player 1, so only that player gets the reveal.
        tcRevealDef.AddItem("SpyglassRevealer", 1, 5.0f);
        tcRevealDef.PlaceAtLoc(1, RandomMap.XMetersToFraction(tcPosX), RandomMap.ZMetersToFraction(tcPosZ), 1);

        tcLocationsList.Add(new Vector<float>(tcPosX, tcPosZ));

        // add land patrol points
        ObjectDef patrolDef1 = new ObjectDef(uniquePlacementString + "landPatrol1");
        patrolDef1.AddToClass(landPatrolAddToClass);
        patrolDef1.AddItem("AILandPoint1", 1, 0f);
        // Min and max distance are both 15, so each point sits on a 15-meter ring around the town
        // centre, wherever landPatrolConstraint allows.
        patrolDef1.SetMinDistance(15.0f);
        patrolDef1.SetMaxDistance(15.0f);
        patrolDef1.AddConstraint(landPatrolConstraint);
        patrolDef1.PlaceAtLoc(associatedEnemyID, RandomMap.XMetersToFraction(tcPosX), RandomMap.ZMetersToFraction(tcPosZ), 1);

        ObjectDef patrolDef2 = new ObjectDef(uniquePlacementString + "landPatrol2");
        patrolDef2.AddToClass(landPatrolAddToClass);
        patrolDef2.AddItem("AILandPoint2", 1, 0f);
        patrolDef2.SetMinDistance(15.0f);
        patrolDef2.SetMaxDistance(15.0f);
        patrolDef2.AddConstraint(landPatrolConstraint);
        patrolDef2.PlaceAtLoc(associatedEnemyID, RandomMap.XMetersToFraction(tcPosX), RandomMap.ZMetersToFraction(tcPosZ), 1);

        // Created inactive and fired only by a team-1 conversion. The next trigger is the same for
        // a loss, showing messageTCLost instead.
        int conversionBellsAndWhistlesTriggerID = CreateTrigger(uniquePlacementString + "ConvertedBellsAndWhistles",
            false, false);
        TriggerEffect_FlashUnits(tcID, 3.0f);
        for (int i = 0; i < team1PlayerIDs.Count; i++)
        {
            TriggerEffect_FlareMinimap(team1PlayerIDs[i], 3.0f, tcTriggerString, "true");
        }
        TriggerEffect_PopupText(messageTCAcquired, 0.5f, 0.25f);

        int lostConversionBellsAndWhistlesTriggerID = CreateTrigger(uniquePlacementString + "EnemyConvertedBellsAndWhistles",
            false, false);
        TriggerEffect_FlashUnits(tcID, 3.0f);
        for (int i = 0; i < team1PlayerIDs.Count; i++)
        {
            TriggerEffect_FlareMinimap(team1PlayerIDs[i], 3.0f, tcTriggerString, "true");
        }
        TriggerEffect_PopupText(messageTCLost, 0.5f, 0.25f);

        // One trigger per team-1 player. Example: a player's soldier within convertRadius, no
        // team-2 or mercenary military there and a town centre of team2TCOwner within 1 meter of
        // the spot, and the unit converts to team1OwnerID.
        for (int i = 0; i < team1PlayerIDs.Count; i++)
        {
            int team1PlayerID = team1PlayerIDs[i];
            CreateTrigger(uniquePlacementString + "convertToT1P" + team1PlayerID,
                true,
                false,
                true,
                2,
                false,
                false);
            TriggerCondition_Timer(5.0f);
            // A town centre of team2TCOwner within 1 meter of its own spot shows that team 2 still
            // holds it, so the trigger cannot convert a team-1 town centre again.
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team2TCOwner, "AbstractTownCenter",
                1.0f, ">=", 1);
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team1PlayerID, "Military",
                convertRadius, ">=", 1);
            for (int j = 0; j < team2PlayerIDs.Count; j++)
            {
                TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team2PlayerIDs[j], "Military",
                    convertRadius, "==", 0);
            }
            // Mercenaries also block this conversion, so team 1 cannot convert while they are
            // near.
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, mercenaryPlayer, "Military",
                convertRadius, "==", 0);

            TriggerEffect_Convert(tcID, team1OwnerID);
            TriggerEffect_FireEvent(conversionBellsAndWhistlesTriggerID);
        }

        // The team-2 conversion does not check mercenaries, since these count for team 2 here.
        for (int i = 0; i < team2PlayerIDs.Count; i++)
        {
            int team2PlayerID = team2PlayerIDs[i];
            CreateTrigger(uniquePlacementString + "convertToT2P" + team2PlayerID,
                true,
                false,
                true,
                2,
                false,
                false);
            TriggerCondition_Timer(5.0f);
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team1TCOwner, "AbstractTownCenter",
                1.0f, ">=", 1);
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team2PlayerID, "Military",
                convertRadius, ">=", 1);
            for (int j = 0; j < team1PlayerIDs.Count; j++)
            {
                TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team1PlayerIDs[j], "Military",
                    convertRadius, "==", 0);
            }

            TriggerEffect_Convert(tcID, team2OwnerID);
            TriggerEffect_FireEvent(lostConversionBellsAndWhistlesTriggerID);
        }

        // The mercenary player converts the town centre for team 2 with no team-2 units present.
        // The name reuses the convertToT2P pattern with the mercenary's ID.
        CreateTrigger(uniquePlacementString + "convertToT2P" + mercenaryPlayer,
                true,
                false,
                true,
                2,
                false,
                false);
        TriggerCondition_Timer(5.0f);
        TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team1TCOwner, "AbstractTownCenter",
            1.0f, ">=", 1);
        TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, mercenaryPlayer, "Military",
            convertRadius, ">=", 1);
        for (int j = 0; j < team1PlayerIDs.Count; j++)
        {
            TriggerCondition_UnitsInAreaOfPosition(tcTriggerString, team1PlayerIDs[j], "Military",
                convertRadius, "==", 0);
        }

        TriggerEffect_Convert(tcID, team2OwnerID);
        TriggerEffect_FireEvent(lostConversionBellsAndWhistlesTriggerID);
    }

    private void addEnemyMarket(int playerID,
        Area placementLocationArea,
        Class marketBufferClass,
        List<Constraint> constraints)
    {
        float fx = 0;
        float fz = 0;
        // fx and fz come from the placement area and are passed unchanged to the new area and the
        // camp.
        placementLocationArea.GetLocation(ref fx, ref fz);

        Area marketPlacementArea = new Area("marketPlacementArea" + playerID);
        marketPlacementArea.SetLocation(fx, fz);
        // Both sides use the X conversion of one meter. The area serves only to put the spot into
        // marketBufferClass.
        marketPlacementArea.SetSize(RandomMap.XMetersToFraction(1), RandomMap.XMetersToFraction(1));
        marketPlacementArea.SetCoherence(1);
        marketPlacementArea.AddToClass(marketBufferClass);
        marketPlacementArea.Build();

        // The market and caravan names come from the player's own civilization prefix, so each
        // enemy gets its own civilization's buildings.
        UtilsCA_MakeCampAtLoc(playerID,
            UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Bldg_Market"),
            UtilsCH_GetCaravan(playerID),
            10.0f,
            15.0f,
            null,
            mClassSpawner,
            fx,
            fz,
            null,
            0,
            0,
            false,
            null,
            20,
            constraints);
    }

    private void placeBerryBushesRandomly(string uniqueName,
        int numberOfClusters,
        int berriesPerCluster,
        List<Constraint> constraints,
        List<Class> addToClasses)
    {
        ObjectDef berryDef = new ObjectDef(uniqueName + "berries");
        // Each cluster is berriesPerCluster bushes within a cluster distance of 2.
        berryDef.AddItem("BerryBush",
            berriesPerCluster,
            2);

        if (addToClasses != null)
        {
            for (int i = 0; i < addToClasses.Count; i++)
            {
                berryDef.AddToClass(addToClasses[i]);
            }
        }
        if (constraints != null)
        {
            for (int i = 0; i < constraints.Count; i++)
            {
                berryDef.AddConstraint(constraints[i]);
            }
        }

        // failCounter is not reset after a success, so the whole run stops after 100 failed tries.
        // With numberOfClusters 3 it makes at most 102 attempts.
        int berryClusterCounter = 0;
        int failCounter = 0;
        // The body runs before the test, so one cluster is tried even when numberOfClusters is 0
        // or less.
        do
        {
            // The 0.01 to 0.99 range keeps the tried spots off the outermost edge of the map.
            float fx = RandomMap.RandFloat(0.01f, 0.99f);
            float fz = RandomMap.RandFloat(0.01f, 0.99f);

            // Placed for player 0. Any count above zero counts as one cluster.
            if (berryDef.PlaceAtLoc(0, fx, fz, 1) > 0)
            {
                berryClusterCounter++;
            }
            else
            {
                failCounter++;
            }
        } while (berryClusterCounter < numberOfClusters && failCounter < 100);
    }
    #endregion
}
