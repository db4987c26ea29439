using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	const string kCtAH_ATTACK_COMPLETE_NAME = "UtilsAH_ATTACK_COMPLETE_";
	/// <summary>
	/// Trigger names are prefix + tracking index + suffix, so these shared prefixes stay unique
	/// only through the index and the suffix. Example: index 2 gives "UtilsAH_A2_DEPLOY",
	/// "UtilsAH_A2_LOOP" and, for the first target, "UtilsAH_A2_MOVE_0".
	/// </summary>
	const string kCtAH_START_TRIGGER_NAME_MOVE = "UtilsAH_A";
	const string kCtAH_START_TRIGGER_NAME_LOOP = "UtilsAH_A";
	const string kCtAH_START_TRIGGER_NAME_DELAY = "UtilsAH_A";
	const string kCtAH_START_TRIGGER_NAME_DEPLOY = "UtilsAH_A";
	const string kCtAH_END_TRIGGER_NAME_MOVE = "_MOVE_"; // There can be multiple of this trigger per system.  Also add counter.
	const string kCtAH_END_TRIGGER_NAME_LOOP = "_LOOP";
	const string kCtAH_END_TRIGGER_NAME_DELAY = "_DELAY";
	const string kCtAH_END_TRIGGER_NAME_DEPLOY = "_DEPLOY";

	#region SpawnOnPlayerArea Base Pack Implementations

	//These implementations are called from the base packs when spawning Bases or Camps
	//Several implementations exist to support the various implementations that are currently needed.  It would be nice if we
	//could funnel everything to one method someday, but currently continue support to what has been written.

	public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
	{
		// These overloads only fill in defaults: no grouping, zero offsets, no rotation, no quest
		// variable, MaintainCount -1 (no unit-count limit) and army ID -1 (a new deploy army is
		// created). Area camps always pass bForceArmy false.
		return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, nPredefinedArmyID);
	}
	public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount)
	{
		return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, -1);
	}
	public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate)
	{
		return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, strCampGrouping, offsetX, offsetZ, bRotate, null, -1, -1);
	}
	public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strReqQuestVar, int MaintainCount)
	{
		return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, null, 0.0f, 0.0f, false, strReqQuestVar, MaintainCount, -1);
	}
	public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist)
	{
		return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, null, 0.0f, 0.0f, false, null, -1, -1);
	}

	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, int nPredefinedArmyID)
	{
		// At-location overloads also default to no extra factory constraints, zero min and max
		// factory distance and a 19 second loop delay.
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, factoryConstraints, minFactoryDistance, maxFactoryDistance, 19.0f, nPredefinedArmyID);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, factoryConstraints, minFactoryDistance, maxFactoryDistance, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, factoryConstraints, 0.0f, 0.0f, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, null, 0.0f, 0.0f, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, null, -1, null, 0.0f, 0.0f, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, null, 0.0f, 0.0f, false, strReqQuestVar, MaintainCount, null, 0.0f, 0.0f, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, null, 0.0f, 0.0f, false, null, -1, null, 0.0f, 0.0f, 19.0f, -1);
	}

	/// <summary>
	/// ForceArmy adds a repeating trigger that resends the deploy army to the target every 19
	/// seconds, or every nLoopDelay in the overload below. It only has an effect when strTargetLoc
	/// is set.
	/// </summary>
	public int UtilsCA_MakeCampAtLocForceArmy(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, true, cSpawnerClass, locX, locZ, null, 0.0f, 0.0f, false, strReqQuestVar, MaintainCount, null, 0.0f, 0.0f, 19.0f, -1);
	}
	public int UtilsCA_MakeCampAtLocForceArmy(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount, float nLoopDelay)
	{
		return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, true, cSpawnerClass, locX, locZ, null, 0.0f, 0.0f, false, strReqQuestVar, MaintainCount, null, 0.0f, 0.0f, nLoopDelay, -1);
	}

	//
	//MAKE CAMP UTILS
	//

	private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
	{
		// Returns -1 before any army or trigger is made and before the camp index advances, so
		// callers get -1 instead of a spawn trigger ID.
		if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit)) // Currently if you dont specify a CampFactory then this system is incomplete
			return -1;

		float originalX = 0;
		float originalZ = 0;

		string strMakeCamp = "UtilsCA_CAMPA_";
		string strTrueParam = "true";

		string strSpawnTriggerLoc = null;

		// The move to target location trigger.  (only used to trigger above).
		int triggerToMove = -1;

		// The trigger to deploy new units to the camp.
		int triggerToDeployTroops = -1;

		// Use Army Group from Older script?  If targetLoc is empty then grouping does this.
		int nDeployArmyID = (nPredefinedArmyID == -1 ? RandomMap.CreateArmy(playerID, strMakeCamp + m_CurrentCampIndex + "_ARMY_DEPLOY") : nPredefinedArmyID);

		#region SPAWN FACTORY

		// Spawn Factory
		ObjectDef campFactory = new ObjectDef(strMakeCamp + m_CurrentCampIndex + "_FACTORY");
		campFactory.AddItem(strFactoryUnit, 1, 0.0f); // add 1 at index 0
		// Joining the spawner class is what lets class-distance constraints of later camps keep
		// their factories nClassDist away from this one.
		campFactory.AddToClass(cSpawnerClass);
		// Dont overlap other spawners ( this class ).

		if (nEdgeDist > 0.0f)
		{
			// Edge and class distances of zero or less add no constraint.
			Constraint edgeDistance = new EdgeDistanceConstraint(strMakeCamp + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
			campFactory.AddConstraint(edgeDistance);
		}
		if (nClassDist > 0.0f)
		{
			Constraint classDistance = new ClassDistanceConstraint(strMakeCamp + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
			campFactory.AddConstraint(classDistance);
		}

		campFactory.PlaceInArea(playerID, spawnArea, 1);

		// this tells us where the area went, because it might have been scaled or rejected
		RandomMap.GetUnitPosition(campFactory.GetUnitPlacedOfPlayer(playerID), out originalX, out originalZ);
		// Units deploy at the factory's actual position, so the camp follows wherever placement
		// put it.
		strSpawnTriggerLoc = RandomMap.GetTriggerLocationString(originalX, originalZ);

		// Add the factory to our army of units that will spawn here
		int factoryArmy = RandomMap.CreateArmy(playerID, strMakeCamp + m_CurrentCampIndex + "_ARMY_SPAWN");
		RandomMap.AddUnitsToArmy(playerID, factoryArmy, campFactory.mID);
		#endregion

		#region GROUPINGS

		// Add our units
		if (!string.IsNullOrEmpty(strCampGrouping))
		{
			// The grouping sits at the placed factory position plus the offsets, and takes the
			// camp index so its names match this camp.
			UtilsAH_AddGrouping(playerID, strCampGrouping, originalX + offsetX, originalZ + offsetZ, strMakeCamp, m_CurrentCampIndex, bRotate);
		}
		#endregion

		#region MOVEMENT TRIGGER

		// Move Triggers
		if (!string.IsNullOrEmpty(strTargetLoc))
		{
			// Conditions and effects go to the trigger last created or switched to, so each call
			// here belongs to the CreateTrigger just above it. In this version the loop period is
			// fixed at 19 seconds.
			if (bForceArmy)
			{
				CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
				TriggerCondition_Timer(19.0f);
				TriggerEffect_ArmyMove(playerID, nDeployArmyID, strTargetLoc, strTrueParam);
			}

			// This trigger has no condition of its own; the spawn trigger below fires it after
			// each deploy.
			triggerToMove = CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
			TriggerEffect_ArmyMove(playerID, nDeployArmyID, strTargetLoc, strTrueParam);
		}
		#endregion

		#region SPAWNER TRIGGER

		// Spawner
		triggerToDeployTroops = CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);// loop
		TriggerCondition_Timer(nSpawnInterval);

		// Will remove itself at end of trigger
		if (factoryArmy > -1)
		{
			// strSpawnTriggerLoc is the factory's own placed position, so this holds only while
			// the factory army stays within 10 of it.
			TriggerCondition_ArmyDistanceToPoint(playerID, factoryArmy, strSpawnTriggerLoc, "<", 10.0f);
		}

		// Allow our units to go non-idle. Only if we specify something in here
		if (MaintainCount > 0)
		{
			// "<" keeps the count at MaintainCount at most, as the at-location version does. The
			// count covers every unit of this type the player owns, including those from other camps.
			TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
		}

		// Testing adding ability to shut off spawners.
		if (!string.IsNullOrEmpty(strReqQuestVar))
		{
			TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
		}

		// Dont allow us to spawn a ton of things.
		TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
		// ATTACK_COMPLETE is shared by every camp and attack trigger; UtilsAH_SetAttackComplete
		// sets it to 1, which stops all of them. The population cap above applies whatever
		// MaintainCount is.
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		// How many units to deploy
		TriggerEffect_ArmyDeploy(playerID, nDeployArmyID, strDeployUnit, strSpawnTriggerLoc, 1, strTrueParam);

		// Fire move event once we have Deployed, may not need to do this anymore.
		if (triggerToMove > -1)
		{
			// Each deploy sends the whole deploy army to the target again, not only the new unit.
			TriggerEffect_FireEvent(triggerToMove);
		}
		#endregion

		#region DELAY TRIGGER

		// SetTriggerActive must run while the spawn trigger is still current, before the start
		// trigger is created, or it would act on another trigger. With a delay, the spawn trigger
		// starts inactive until the start trigger fires it after nStartDelay seconds.
		if (nStartDelay > 0.0f)
		{
			RandomMap.SetTriggerActive(false);

			CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_START", true, false);
			TriggerCondition_Timer(nStartDelay);
			TriggerEffect_FireEvent(triggerToDeployTroops);
		}
		#endregion

		// The index advances only after every name for this camp is built. It is shared with the
		// at-location version, whose "CAMPL" prefix keeps names apart.
		m_CurrentCampIndex++;
		// The spawn trigger ID is returned so callers can link further triggers to it.
		return triggerToDeployTroops;
	}
	private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
	{
		float originalX = 0;
		float originalZ = 0;

		string strMakeCamp = "UtilsCA_CAMPL_";
		string strTrueParam = "true";
		
		string strSpawnTriggerLoc = null;

		// The move to target location trigger.  (only used to trigger above).
		int triggerToMove = -1;
		// Stays -1 unless bForceArmy adds a loop trigger; it is handed to the move effect below.
		int triggerReset = -1;

		// trigger to deploy new units to the camp.  Currently lock onto this prime trigger?
		int triggerToDeployTroops = -1;

		// The army holding the factory unit, if one was placed.
		int factoryArmy = -1;

		// Use Army Group from Older script?  If targetLoc is empty then grouping does this.
		int nDeployArmyID = (nPredefinedArmyID == -1 ? RandomMap.CreateArmy(playerID, strMakeCamp + m_CurrentCampIndex + "_ARMY_DEPLOY") : nPredefinedArmyID);

		#region SPAWN FACTORY UNIT

		// If a factory unit name exists, spawn one at the location.
		if (!string.IsNullOrEmpty(strFactoryUnit))
		{
			// Spawn Factory
			ObjectDef campFactory = new ObjectDef(strMakeCamp + m_CurrentCampIndex + "_FACTORY");
			campFactory.AddItem(strFactoryUnit, 1, 0.0f); // add 1 at index 0

			// This radius is used to create a buffer area.  Can be overriden by passing in spawn constraints.
			campFactory.SetMinDistance(minFactoryDistance);
			// Wrappers that omit these distances pass 0 for both.
			campFactory.SetMaxDistance(maxFactoryDistance);

			// Dont overlap other spawners ( this class ).
			campFactory.AddToClass(cSpawnerClass);

			// For better filtering.
			if (factoryConstraints != null)
			{
				foreach (Constraint c in factoryConstraints)
				{
					campFactory.AddConstraint(c);
				}
			}

			campFactory.PlaceAtLoc(playerID, locX, locZ, 1);

			// this tells us where the area went, because it might have been scaled or rejected
			RandomMap.GetUnitPosition(campFactory.GetUnitPlacedOfPlayer(playerID), out originalX, out originalZ);
			strSpawnTriggerLoc = RandomMap.GetTriggerLocationString(originalX, originalZ);

			// Add the factory to our army of units that will spawn here
			factoryArmy = RandomMap.CreateArmy(playerID, strMakeCamp + m_CurrentCampIndex + "_ARMY_SPAWN");
			RandomMap.AddUnitsToArmy(playerID, factoryArmy, campFactory.mID);
		}
		else
		{
			// Without a factory, locX and locZ are map fractions converted to meters, and
			// factoryArmy stays -1, so the spawner gets no factory-distance condition.
			originalX = RandomMap.XFractionToMeters(locX);
			originalZ = RandomMap.ZFractionToMeters(locZ);
			strSpawnTriggerLoc = RandomMap.GetTriggerLocationString(originalX, originalZ);
		}
		#endregion

		#region GROUPINGS

		// Add our units
		if (!string.IsNullOrEmpty(strCampGrouping))
		{
			// The offsets are added to positions in meters, so they are in meters too.
			UtilsAH_AddGrouping(playerID, strCampGrouping, originalX + offsetX, originalZ + offsetZ, strMakeCamp, m_CurrentCampIndex, bRotate);
		}
		#endregion

		#region MOVEMENT TRIGGER

		// Move Triggers
		if (!string.IsNullOrEmpty(strTargetLoc))
		{
			if (bForceArmy)
			{
				// Unlike the area version, the loop period here is nLoopDelay and the loop
				// trigger's ID is passed to the move effect.
				triggerReset = CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
				TriggerCondition_Timer(nLoopDelay);
				TriggerEffect_ArmyMove(playerID, nDeployArmyID, strTargetLoc, strTrueParam);
			}

			triggerToMove = CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
			TriggerEffect_ArmyMove(playerID, nDeployArmyID, strTargetLoc, strTrueParam, triggerReset);
		}
		#endregion

		#region SPAWNER TRIGGER

		// Spawner
		triggerToDeployTroops = CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);// loop
		// Only spawners with an interval of 5 seconds or less get priority 4; the call follows
		// CreateTrigger directly so it applies to the spawn trigger.
		if (nSpawnInterval <= 5.0f) RandomMap.SetTriggerPriority(4);  // 4 is used for power cooldown.
		TriggerCondition_Timer(nSpawnInterval);

		// Will remove itself at end of trigger
		if (factoryArmy > -1)
		{
			TriggerCondition_ArmyDistanceToPoint(playerID, factoryArmy, strSpawnTriggerLoc, "<", 10.0f);
		}

		// Allow our units to go non-idle. Only if we specify something in here
		if (MaintainCount > 0)
		{
			// "<" keeps the count at MaintainCount at most: with 3, deploys stop once 3 exist. The
			// count covers every unit of this type the player owns.
			TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
		}

		// Testing adding ability to shut off spawners.
		if (!string.IsNullOrEmpty(strReqQuestVar))
		{
			TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
		}

		// Dont allow us to spawn a ton of things.
		TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		// How many units to deploy
		TriggerEffect_ArmyDeploy(playerID, nDeployArmyID, strDeployUnit, strSpawnTriggerLoc, 1, strTrueParam);

		// Fire move event once we have Deployed, may not need to do this anymore.
		if (triggerToMove > -1)
		{
			TriggerEffect_FireEvent(triggerToMove);
		}
		#endregion

		#region DELAY TRIGGER

		if (nStartDelay > 0.0f)
		{
			// Must run while the spawn trigger is current, before the start trigger below becomes
			// current.
			RandomMap.SetTriggerActive(false);

			CreateTrigger(strMakeCamp + m_CurrentCampIndex + "_TRIGGER_START", true, false);
			TriggerCondition_Timer(nStartDelay);
			TriggerEffect_FireEvent(triggerToDeployTroops);
		}
		#endregion
		m_CurrentCampIndex++;
		return triggerToDeployTroops;
	}

	#endregion

	#region Attack Helper AH Implementation

	/// <summary>
	/// Only the first call acts; it adds an immediate trigger setting ATTACK_COMPLETE to 0 so every
	/// check against 0 starts out passing.
	/// </summary>
	private void UtilsAH_InitAttackManagement()
	{
		if (!m_AttackManagementSet)
		{
			m_AttackManagementSet = true;
			UtilsAH_AddTrigger_ATTACK_COMPLETE(0.0f, false);
		}
	}
	/// <summary>
	/// Each call adds another trigger. After nDelay seconds, or at once for 0 or less,
	/// ATTACK_COMPLETE becomes 1 and every spawn, deploy and return-to-camp trigger checking it
	/// stops.
	/// </summary>
	public void UtilsAH_SetAttackComplete(float nDelay)
	{
		UtilsAH_AddTrigger_ATTACK_COMPLETE(nDelay, true);
	}
	private int UtilsAH_AddTrigger_ATTACK_COMPLETE(float nDelay, bool bAttackComplete)
	{
		// The counter keeps names unique across repeated calls, e.g. "UtilsAH_ATTACK_COMPLETE_0",
		// then "UtilsAH_ATTACK_COMPLETE_1".
		int triggerInit = CreateTrigger(kCtAH_ATTACK_COMPLETE_NAME + m_CurrentForceCompleteIndex, true, false);
		int nBoolValue = 0;
		if (bAttackComplete)
			nBoolValue = 1;

		if (nDelay > 0.0f)
		{
			TriggerCondition_Timer(nDelay);
		}
		else
		{
			RandomMap.SetTriggerRunImmediately(true);
		}

		TriggerEffect_QuestVarSet("ATTACK_COMPLETE", nBoolValue);

		m_CurrentForceCompleteIndex++;
		return triggerInit;
	}

	// This next function should be the starting function.  It loops around the whole system of attacking and such at specified intervals. 
	private void UtilsAH_AddTrigger_DELAY(float nDelay, int triggerToDeployTroops, int TrackingIndex)
	{
		// With nDelay of 0 or less nothing is added and the deploy trigger keeps its state.
		// Otherwise the deploy trigger is made inactive and this delay trigger fires it. The
		// deploy trigger is left current on return.
		if (nDelay > 0.0f)
		{
			CreateTrigger(kCtAH_START_TRIGGER_NAME_DELAY + TrackingIndex + kCtAH_END_TRIGGER_NAME_DELAY, true, false);
			TriggerCondition_Timer(nDelay);
			TriggerEffect_FireEvent(triggerToDeployTroops);
			RandomMap.SwitchToTrigger(triggerToDeployTroops);
			RandomMap.SetTriggerActive(false);
		}
	}

	private void UtilsAH_AddTrigger_LOOP(float nLoopInterval, int triggerToDeployTroops, int TrackingIndex, int nArmyID, int nPlayer, bool bLoopArmyCheck)
	{
		// Cycle: the deploy trigger fires this loop trigger, and after nLoopInterval this trigger
		// fires the deploy trigger again. With bLoopArmyCheck the repeat also waits until the army
		// is dead.
		int loopTriggerID = CreateTrigger(kCtAH_START_TRIGGER_NAME_LOOP + TrackingIndex + kCtAH_END_TRIGGER_NAME_LOOP, false, false);
		TriggerCondition_Timer(nLoopInterval);
		TriggerEffect_FireEvent(triggerToDeployTroops);
		if (bLoopArmyCheck)
		{
			// Means that I didn't deploy my army.  Return to Start to deploy after time hopefully.
			TriggerCondition_ArmyIsDead(nPlayer, nArmyID);
		}
		// Switching back is what makes the FireEvent below belong to the deploy trigger; the
		// deploy trigger also stays current on return.
		RandomMap.SwitchToTrigger(triggerToDeployTroops);
		TriggerEffect_FireEvent(loopTriggerID);
	}

	private int UtilsAH_AddTrigger_MOVEMENT(int nArmyID, int nPlayer, List<string> TargetLocList, bool bPatrol, int triggerToDeployTroops, int TrackingIndex, string strSpawnLoc, bool bDropOff)
	{
		// TargetLocList must hold at least one target, because the linking below needs the first
		// and last move trigger IDs.
		int nCount = TargetLocList.Count;
		RandomMap.RandInt(0, nCount - 1);

		int firstMoveTrigger = -1;
		int lastMoveTrigger = -1;
		int lastLoopTrigger = -1;

		for (int i = 0; i < nCount; i++)
		{
			string strTargetLoc = TargetLocList[i];

			// Example name for tracking index 2 and the third target: "UtilsAH_A2_MOVE_2".
			int moveTriggerID = CreateTrigger(kCtAH_START_TRIGGER_NAME_MOVE + TrackingIndex + kCtAH_END_TRIGGER_NAME_MOVE + i, false, false);
			TriggerEffect_ArmyMove(nPlayer, nArmyID, strTargetLoc, "true");

			// Our move is generic, and actually just runs itself again until one of its patrol locs differs from the starting point.  
			TriggerCondition_ArmyOwned(nPlayer, nArmyID, nPlayer);

			// The deploy trigger fires the first move. Each later move is linked by pointing the
			// previous move's EventID at it, so the moves run in list order.
			if (i == 0)
			{
				RandomMap.SwitchToTrigger(triggerToDeployTroops);
				TriggerEffect_FireEvent(moveTriggerID);
				firstMoveTrigger = moveTriggerID;
			}
			else
			{
				RandomMap.SwitchToTrigger(lastMoveTrigger);
				RandomMap.SetTriggerEffectParamInt("EventID", moveTriggerID, false);
			}

			lastMoveTrigger = moveTriggerID;
		}

		// Patrol points the last move back at the first, so the route repeats with no return to
		// camp.
		if (bPatrol)
		{
			RandomMap.SwitchToTrigger(lastMoveTrigger);
			RandomMap.SetTriggerEffectParamInt("EventID", firstMoveTrigger, false); // Last Trigger is connected back to first Trigger
			lastLoopTrigger = lastMoveTrigger;
		}
		else
		{
			// Create Loop Trigger First, then bind to Last Move Trigger.
			int loopTriggerID = CreateTrigger(kCtAH_START_TRIGGER_NAME_MOVE + TrackingIndex + kCtAH_END_TRIGGER_NAME_MOVE + "LOOP", false, false);
			// When not patrolling, this loop trigger follows the last move, waits, then sends the
			// army back to the spawn location and restarts at the first move. It needs
			// ATTACK_COMPLETE to be 0 and the army to still be owned.
			float delay = 19.0f;

			// Try out something hacky here.
			if (bDropOff)
			{
				// Drop-off waits only 2 seconds, gives the loop trigger priority 4 and immediate
				// run, and returns the loop trigger; otherwise the last move trigger is returned.
				delay = 2.0f;
				RandomMap.SetTriggerPriority(4);
				RandomMap.SetTriggerRunImmediately(true);
				lastLoopTrigger = loopTriggerID;
			}
			else
			{
				lastLoopTrigger = lastMoveTrigger;
			}

			TriggerCondition_Timer(delay);
			TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
			TriggerCondition_ArmyOwned(nPlayer, nArmyID, nPlayer);

			TriggerEffect_ArmyMove(nPlayer, nArmyID, strSpawnLoc, "true", firstMoveTrigger); // if all of my army dies, go back to Camp before taking orders again
			RandomMap.SwitchToTrigger(lastMoveTrigger);
			RandomMap.SetTriggerEffectParamInt("EventID", loopTriggerID, false);
		}

		// Return our last loop trigger that can be used.  We will use it instead of the last move.
		return lastLoopTrigger;
	}

	private int UtilsAH_AddTrigger_DEPLOY(int nArmyID, int nPlayer, List<UnitDataSet> UnitData, string strSpawnLoc, int TrackingIndex)
	{
		// One trigger deploys every unit type in UnitData at strSpawnLoc.
		int triggerToDeployTroops = CreateTrigger(kCtAH_START_TRIGGER_NAME_DEPLOY + TrackingIndex + kCtAH_END_TRIGGER_NAME_DEPLOY, true, false);

		foreach (UnitDataSet uds in UnitData)
		{
			// Entries with a count of 0 or less add no units and nothing to ATTACK_TROOPS_TOTAL.
			if (uds.UnitCount > 0)
			{
				TriggerEffect_ArmyDeploy(nPlayer, nArmyID, uds.UnitType, strSpawnLoc, uds.UnitCount, "false");
				// ATTACK_TROOPS_TOTAL grows each time this trigger runs: entries of 4 and 6 add 10
				// per run.
				TriggerEffect_QuestVarModify("ATTACK_TROOPS_TOTAL", "+", uds.UnitCount);
			}
		}

		TriggerCondition_PlayerPopulation(nPlayer, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

		return triggerToDeployTroops;
	}

	#endregion
}
