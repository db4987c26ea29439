/*
 * Builds the trigger scripting and terrain setup for a random map. Each TriggerEffect_ and
 * TriggerCondition_ wrapper adds one named effect or condition, then fills its named parameters.
 * The Set calls name no target, so they rely on the item just added. createRandomMapClasses must
 * run before createMapConstraints, because many constraints are built on the class fields. The
 * area builders for forests, hills and cliffs then combine those classes and constraints with
 * their own settings. createForest and createCliffs also overwrite the shared fields mForest,
 * mInsideOasis, mBigCliff and mInsideCanyon, which keep only the most recently made value.
 */
using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap {
	/// <summary>
	/// Adds an AI defend plan for one army. The army is named by its owning player ID plus the army
	/// ID, passed together through SetTriggerEffectParamArmy. The area is given as a position
	/// string, not as coordinates.
	/// </summary>
	public void TriggerEffect_AICreateDefendPlan(int armyPlayerID, int armyID, string strPlanName, string strPos, float engageRange, int evaluationFrequency, float gatherDist) {
		AddTriggerEffect("AI Create Defend Plan");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("PlanName", strPlanName, false);
		SetTriggerEffectParam("Area", strPos, false);
		SetTriggerEffectParamFloat("EngageRange", engageRange, false);
		SetTriggerEffectParamInt("EvaluationFrequency", evaluationFrequency, false);
		SetTriggerEffectParamFloat("GatherDistance", gatherDist, false);
	}
	/// <summary>
	/// Adds a single effect that takes only the quest variable's name.
	/// </summary>
	public void TriggerEffect_QuestVarEcho(string strQuestVar) {
		AddTriggerEffect("Quest Var Echo");
		SetTriggerEffectParam("QVName", strQuestVar, false);
	}
	/// <summary>
	/// The operator travels as text in strOp, separate from the integer operand. The Quest Var
	/// Check condition further down uses the same QVName, Oper and Value parameter names.
	/// </summary>
	public void TriggerEffect_QuestVarModify(string strQuestVar, string strOp, int val) {
		AddTriggerEffect("Quest Var Modify");
		SetTriggerEffectParam("QVName", strQuestVar, false);
		SetTriggerEffectParam("Oper", strOp, false);
		SetTriggerEffectParamInt("Value", val, false);
	}
	/// <summary>
	/// Differs from QuestVarModify only in having no operator: the value is assigned as given.
	/// </summary>
	public void TriggerEffect_QuestVarSet(string strQuestVar, int val) {
		AddTriggerEffect("Quest Var Set");
		SetTriggerEffectParam("QVName", strQuestVar, false);
		SetTriggerEffectParamInt("Value", val, false);
	}
	/// <summary>
	/// The objective is found by quest ID plus objective name. The Complete wrapper below uses the
	/// same two parameters.
	/// </summary>
	public void TriggerEffect_QuestObjectiveFail(int questID, string strObjectiveName) {
		AddTriggerEffect("Quest Objective : Fail");
		SetTriggerEffectParamInt("QuestID", questID, false);
		SetTriggerEffectParam("ObjectiveName", strObjectiveName, false);
	}
	public void TriggerEffect_QuestObjectiveComplete(int questID, string strObjectiveName) {
		AddTriggerEffect("Quest Objective : Complete");
		SetTriggerEffectParamInt("QuestID", questID, false);
		SetTriggerEffectParam("ObjectiveName", strObjectiveName, false);
	}
	/// <summary>
	/// The unit is named by proto-unit name, not by ID. UnforbidAndEnableUnit fills the same two
	/// parameters.
	/// </summary>
	public void TriggerEffect_ForbidAndDisableUnit(int playerID, string strUnit) {
		AddTriggerEffect("Forbid and Disable Unit");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoUnit", strUnit, false);
	}
	public void TriggerEffect_ModifyUnit() {
	}
	/// <summary>
	/// Convenience overload that always passes the relativity string "Absolute" to the
	/// five-argument version.
	/// </summary>
	public void TriggerEffect_ModifyProtounit(int playerID, string strUnit, ModifyProtoUnitFields field, float delta) {
		TriggerEffect_ModifyProtounit(playerID, strUnit, field, delta, "Absolute");
	}
	public void TriggerEffect_ModifyProtounit(int playerID, string strUnit, ModifyProtoUnitFields field, float delta, string strRelativity) {
		AddTriggerEffect("Modify ProtoUnit");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoUnit", strUnit, false);
		// The ModifyProtoUnitFields enum value is sent as its underlying integer, so the order of
		// the enum members decides which field is changed.
		SetTriggerEffectParamInt("Field", (int)field, false);
		SetTriggerEffectParamFloat("Delta", delta, false);
		SetTriggerEffectParam("Relativity", strRelativity, false);
	}
	public void TriggerEffect_UnforbidAndEnableUnit(int playerID, string strUnit) {
		AddTriggerEffect("Unforbid and Enable Unit");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoUnit", strUnit, false);
	}
	/// <summary>
	/// This and the two destroy wrappers below name their parameter "Player", where most other
	/// effects use "PlayerID".
	/// </summary>
	public void TriggerEffect_SetPlayerDefeated(int playerID) {
		AddTriggerEffect("Set Player Defeated");
		SetTriggerEffectParamInt("Player", playerID, false);
	}
	public void TriggerEffect_PlayerDestroyAllUnits(int playerID) {
		AddTriggerEffect("Player Destroy All Units");
		SetTriggerEffectParamInt("Player", playerID, false);
	}
	public void TriggerEffect_PlayerDestroyAllBuildings(int playerID) {
		AddTriggerEffect("Player Destroy All Buildings");
		SetTriggerEffectParamInt("Player", playerID, false);
	}
	/// <summary>
	/// The flash flag is a string, stored through the plain text setter. Several other wrappers
	/// here (AttackMove, Clear, BlackmapOnly, ActiveState, Fog, Black, On) take booleans as strings
	/// in the same way.
	/// </summary>
	public void TriggerEffect_FlareMinimap(int playerID, float duration, string strPos, string strFlashBool) {
		AddTriggerEffect("Flare Minimap");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParamFloat("Duration", duration, false);
		SetTriggerEffectParam("Position", strPos, false);
		SetTriggerEffectParam("Flash", strFlashBool, false);
	}
	/// <summary>
	/// Colour is passed as three separate float channels after the flash limit.
	/// </summary>
	public void TriggerEffect_FlashUI(string strName, int flashLimit, float colorR, float colorG, float colorB) {
		AddTriggerEffect("Flash UI");
		SetTriggerEffectParam("Name", strName, false);
		SetTriggerEffectParamInt("FlashLimit", flashLimit, false);
		SetTriggerEffectParamFloat("ColorR", colorR, false);
		SetTriggerEffectParamFloat("ColorG", colorG, false);
		SetTriggerEffectParamFloat("ColorB", colorB, false);
	}
	/// <summary>
	/// Start and stop times are integers. eventID is stored as "Event", unlike ArmyMove and
	/// FireEvent, which use "EventID".
	/// </summary>
	public void TriggerEffect_CounterAddTimer(string strName, int startTime, int endTime, string strMsg, int eventID) {
		AddTriggerEffect("Counter:Add Timer");
		SetTriggerEffectParam("Name", strName, false);
		SetTriggerEffectParamInt("Start", startTime, false);
		SetTriggerEffectParamInt("Stop", endTime, false);
		SetTriggerEffectParam("Msg", strMsg, false);
		SetTriggerEffectParamInt("Event", eventID, false);
	}
	public void TriggerEffect_SetLighting(string setName, float fadeTime) {
		AddTriggerEffect("Set Lighting");
		SetTriggerEffectParam("SetName", setName, false);
		SetTriggerEffectParamFloat("FadeTime", fadeTime, false);
	}
	/// <summary>
	/// Builds at a destination point given as a position string, using the source army given by
	/// player ID and army ID.
	/// </summary>
	public void TriggerEffect_ArmyBuildBuilding(int armyPlayerID, int armyID, string strUnit, string strPos) {
		AddTriggerEffect("Army Build Building");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("ProtoUnit", strUnit, false);
		SetTriggerEffectParam("DstPoint", strPos, false);
	}
	public void TriggerEffect_ArmyFlash(int armyPlayerID, int armyID, float duration) {
		AddTriggerEffect("Army Flash");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParamFloat("Duration", duration, false);
	}
	/// <summary>
	/// playerIDConvert is the new owner. armyPlayerID only helps identify the army.
	/// </summary>
	public void TriggerEffect_ArmyConvert(int armyPlayerID, int armyID, int playerIDConvert) {
		AddTriggerEffect("Army Convert");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParamInt("PlayerID", playerIDConvert, false);
	}
	/// <summary>
	/// The overload below is the same effect with an extra EventID parameter. Call that one when an
	/// event should be linked to the move.
	/// </summary>
	public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove) {
		AddTriggerEffect("Army Move");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("DstPoint", strDestPos, false);
		SetTriggerEffectParam("AttackMove", strBoolAttackMove, false);
	}
	public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove, int eventID) {
		AddTriggerEffect("Army Move");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("DstPoint", strDestPos, false);
		SetTriggerEffectParam("AttackMove", strBoolAttackMove, false);
		SetTriggerEffectParamInt("EventID", eventID, false);
	}
	/// <summary>
	/// Forwards to the full overload with a heading of 0.
	/// </summary>
	public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, string strBoolClear) {
		TriggerEffect_ArmyDeploy(armyPlayerID, armyID, strUnit, strPos, count, 0, strBoolClear);
	}
	/// <summary>
	/// The count sets how many of strUnit are deployed at strPos. Heading is an integer.
	/// </summary>
	public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, int heading, string strBoolClear) {
		AddTriggerEffect("Army Deploy");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("ProtoName", strUnit, false);
		SetTriggerEffectParam("Location", strPos, false);
		SetTriggerEffectParamInt("Count", count, false);
		SetTriggerEffectParamInt("Heading", heading, false);
		SetTriggerEffectParam("Clear", strBoolClear, false);
	}
	public void TriggerEffect_ArmySetStance(int armyPlayerID, int armyID, string stanceStr) {
		AddTriggerEffect("Army Set Stance");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerEffectParam("Stance", stanceStr, false);
	}
	/// <summary>
	/// Sets the status both ways. DiplomacyOneWay below fills the same three parameters under a
	/// different effect name.
	/// </summary>
	public void TriggerEffect_Diplomacy(int player1ID, string strStatus, int player2ID) {
		AddTriggerEffect("Diplomacy");
		SetTriggerEffectParamInt("Player1", player1ID, false);
		SetTriggerEffectParam("Status", strStatus, false);
		SetTriggerEffectParamInt("Player2", player2ID, false);
	}
	public void TriggerEffect_DiplomacyOneWay(int player1ID, string strStatus, int player2ID) {
		AddTriggerEffect("Diplomacy One Way");
		SetTriggerEffectParamInt("Player1", player1ID, false);
		SetTriggerEffectParam("Status", strStatus, false);
		SetTriggerEffectParamInt("Player2", player2ID, false);
	}
	/// <summary>
	/// The resource is named by string, and the amount is an integer.
	/// </summary>
	public void TriggerEffect_GrantResources(int playerID, string strResource, int amount) {
		AddTriggerEffect("Grant Resources");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ResName", strResource, false);
		SetTriggerEffectParamInt("Amount", amount, false);
	}
	/// <summary>
	/// The revealer is created under strRevealerName. RevealerSetActiveState later finds it by that
	/// same name, so the two names must match.
	/// </summary>
	public void TriggerEffect_RevealerCreate(int playerID, string strRevealerName, string strPos, float distLOS, string strBoolBlackmapOnly) {
		AddTriggerEffect("Revealer : Create");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("RevealerName", strRevealerName, false);
		SetTriggerEffectParam("RevealerLoc", strPos, false);
		SetTriggerEffectParamFloat("RevealerLOS", distLOS, false);
		SetTriggerEffectParam("BlackmapOnly", strBoolBlackmapOnly, false);
	}
	public void TriggerEffect_RevealerSetActiveState(string strRevealerName, string strBool) {
		AddTriggerEffect("Revealer : Set Active State");
		SetTriggerEffectParam("RevealerName", strRevealerName, false);
		SetTriggerEffectParam("ActiveState", strBool, false);
	}
	/// <summary>
	/// Passes one integer parameter to the AI function named in strFuncName.
	/// </summary>
	public void TriggerEffect_AIFunc(int playerID, string strFuncName, int parameter) {
		AddTriggerEffect("AI Func");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("FnName", strFuncName, false);
		SetTriggerEffectParamInt("Parameter", parameter, false);
	}
	/// <summary>
	/// Like UnitCreate below, but adds a count and a heading.
	/// </summary>
	public void TriggerEffect_UnitCreateMulti(int playerID, string strUnit, string strPos, int count, int heading) {
		AddTriggerEffect("Unit Create Multi");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoName", strUnit, false);
		SetTriggerEffectParam("Location", strPos, false);
		SetTriggerEffectParamInt("Count", count, false);
		SetTriggerEffectParamInt("Heading", heading, false);
	}
	public void TriggerEffect_UnitCreate(int playerID, string strUnit, string strPos) {
		AddTriggerEffect("Unit Create");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoName", strUnit, false);
		SetTriggerEffectParam("Location", strPos, false);
	}
	public void TriggerEffect_SetTechStatus(int playerID, int techID, int statusToSet) {
		AddTriggerEffect("Set Tech Status");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParamInt("TechID", techID, false);
		SetTriggerEffectParamInt("Status", statusToSet, false);
	}
	/// <summary>
	/// The argument is named triggerID but is stored in the "EventID" parameter.
	/// </summary>
	public void TriggerEffect_FireEvent(int triggerID) {
		AddTriggerEffect("Fire Event");
		SetTriggerEffectParamInt("EventID", triggerID, false);
	}

	public void TriggerEffect_RenderFogBlackMap(string boolShowFog, string boolShowBlackMap) {
		AddTriggerEffect("Render Fog/Black Map");
		SetTriggerEffectParam("Fog", boolShowFog, false);
		SetTriggerEffectParam("Black", boolShowBlackMap, false);
	}
	public void TriggerEffect_PlaySoundSet(string strSetName) {
		AddTriggerEffect("Play SoundSet");
		SetTriggerEffectParam("SetName", strSetName, false);
	}
	/// <summary>
	/// Units are set through SetTriggerEffectParamUnit rather than as a plain integer, here and in
	/// the next two wrappers.
	/// </summary>
	public void TriggerEffect_AttachEffect(int unitID, string filename) {
		AddTriggerEffect("Attach Effect");
		SetTriggerEffectParamUnit("SrcObject", unitID, false);
		SetTriggerEffectParam("Filename", filename, false);
	}
	public void TriggerEffect_Convert(int unitID, int playerID) {
		AddTriggerEffect("Convert");
		SetTriggerEffectParamUnit("SrcObject", unitID, false);
		SetTriggerEffectParamInt("PlayerID", playerID, false);
	}
	public void TriggerEffect_FlashUnits(int unitID, float duration) {
		AddTriggerEffect("Flash Units");
		SetTriggerEffectParamUnit("SrcObject", unitID, false);
		SetTriggerEffectParamFloat("Duration", duration, false);
	}
	/// <summary>
	/// The screen position is given as two floats.
	/// </summary>
	public void TriggerEffect_PopupText(string strText, float posX, float posY) {
		AddTriggerEffect("Popup Text");
		SetTriggerEffectParam("Text", strText, false);
		SetTriggerEffectParamFloat("PosX", posX, false);
		SetTriggerEffectParamFloat("PosY", posY, false);
	}
	/// <summary>
	/// The "On" flag is text, as in the other string-boolean wrappers.
	/// </summary>
	public void TriggerEffect_PlayerLOSChange(int playerID, string strBoolOn, int otherPlayerID) {
		AddTriggerEffect("Player LOS Change");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("On", strBoolOn, false);
		SetTriggerEffectParamInt("OtherPlayerID", otherPlayerID, false);
	}

	// Each condition helper adds one condition to the current trigger, which must hold with the
	// trigger's other conditions before its effects run.
	public void TriggerCondition_Timer(float seconds) {
		AddTriggerCondition("Timer");
		SetTriggerConditionParamFloat("Seconds", seconds, false);
	}
	/// <summary>
	/// The condition counterpart of QuestVarModify. It compares the variable with val using the
	/// operator text in strOp.
	/// </summary>
	public void TriggerCondition_QuestVarCheck(string strQuestVar, string strOp, int val) {
		AddTriggerCondition("Quest Var Check");
		SetTriggerConditionParam("QVName", strQuestVar, false);
		SetTriggerConditionParam("Oper", strOp, false);
		SetTriggerConditionParamInt("Value", val, false);
	}
	public void TriggerCondition_PlayerPopulation(int playerID, string strOp, int count) {
		AddTriggerCondition("Player Population");
		SetTriggerConditionParamInt("PlayerID", playerID, false);
		SetTriggerConditionParam("Oper", strOp, false);
		SetTriggerConditionParamInt("Count", count, false);
	}
	/// <summary>
	/// Counts only units of the given proto-unit for the player, compared by strOp against count.
	/// </summary>
	public void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int count) {
		AddTriggerCondition("Player Unit Count");
		SetTriggerConditionParamInt("PlayerID", playerID, false);
		SetTriggerConditionParam("ProtoUnit", strUnit, false);
		SetTriggerConditionParam("Oper", strOp, false);
		SetTriggerConditionParamInt("Count", count, false);
	}
	/// <summary>
	/// The distance is measured from the army to a position string, and the comparison operator is
	/// text.
	/// </summary>
	public void TriggerCondition_ArmyDistanceToPoint(int armyPlayerID, int armyID, string strPos, string strOp, float distance) {
		AddTriggerCondition("Army Distance to Point");
		SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerConditionParam("DstPoint", strPos, false);
		SetTriggerConditionParam("Oper", strOp, false);
		SetTriggerConditionParamFloat("Distance", distance, false);
	}
	public void TriggerCondition_ArmyOwned(int armyPlayerID, int armyID, int ownerID) {
		AddTriggerCondition("Army Owned");
		SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID, false);
		SetTriggerConditionParamInt("PlayerID", ownerID, false);
	}
	public void TriggerCondition_ArmyIsDead(int armyPlayerID, int armyID) {
		AddTriggerCondition("Army Is Dead");
		SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID, false);
	}
	/// <summary>
	/// Parameters are set in the order Position, PlayerID, UnitType, Distance, Oper, Count,
	/// matching the method's argument order.
	/// </summary>
	public void TriggerCondition_UnitsInAreaOfPosition(string strPos, int playerID, string strUnitType, float distance, string strOp, int count) {
		AddTriggerCondition("Units in Area of Position");
		SetTriggerConditionParam("Position", strPos, false);
		SetTriggerConditionParamInt("PlayerID", playerID, false);
		SetTriggerConditionParam("UnitType", strUnitType, false);
		SetTriggerConditionParamFloat("Distance", distance, false);
		SetTriggerConditionParam("Oper", strOp, false);
		SetTriggerConditionParamInt("Count", count, false);
	}

	/// <summary>
	/// Creates the classes that areas join through AddToClass. The class distance constraints in
	/// createMapConstraints refer to these fields, so this must run first.
	/// </summary>
	private void createRandomMapClasses() {
		mClassPlayer = new Class("player");
		mClassCliff = new Class("cliff");
		mClassForest = new Class("forest");
		mQuestTargetClass = new Class("questTargets");
		mClassHill = new Class("hill");
		mClassIsland = new Class("Island");
		mClassLake = new Class("lake");
		mClassMineCluster = new Class("mine cluster");
		mClassSpawner = new Class("spawner");
		mClassPath = new Class("path");
		mClassDangerousAndHerdable = new Class("dangerous and herdables");
	}

	/// <summary>
	/// Fills the constraint fields that later area and object placement uses. Distances come either
	/// from the arguments or from c-prefixed values not passed in, so only some distances can
	/// change per call.
	/// </summary>
	private void createMapConstraints(
		float avoidForestDist,
		float avoidHillDist,
		float berryVsForestDist,
		float bigForestVsBigForestDist,
		float cliffAvoidWaterDist,
		float dangerousVsDangerousDist,
		float dangerousVsForestDist,
		float deerPlayerGroupingConstraint,
		float deerVsDeerDist,
		float farPlayerConstraintDist,
		float fishVsFishDist,
		float forestAvoidWaterDist,
		float forestPlayerGroupingConstraintDist,
		float forestVsForestDist,
		float goldVsGoldDist,
		float playerConstraintDist,
		float predatorVsForestDist,
		float predatorVsPredatorDist,
		float questTargetConstraintDist,
		float shortAvoidCliffDist,
		float stoneVsStoneDist,
		int settingMapSize
	) {
		// All This are setting up types and distances
		mAvoidAll = new TypeDistanceConstraint("avoid all", "all", cAvoidAllDist);
		// The water and land constraints all test the "Land" terrain. Only the boolean and the
		// distance differ: the avoid-water family passes false, and mAvoidLand passes true.
		mAvoidWater = new TerrainDistanceConstraint("avoid water", "Land", false, cAvoidWaterDist);
		mBigForestAvoidWater = new TerrainDistanceConstraint("big forest avoid water", "Land", false, cBigForestAvoidWaterDist);
		mCliffAvoidWater = new TerrainDistanceConstraint("cliff avoid water", "Land", false, cliffAvoidWaterDist);
		mOuterForestAvoidWater = new TerrainDistanceConstraint("outer forest avoid water", "Land", false, cOuterForestAvoidWaterDist);
		mForestAvoidWater = new TerrainDistanceConstraint("forest avoid water", "Land", false, forestAvoidWaterDist);
		mAvoidLand = new TerrainDistanceConstraint("land constraint", "Land", true, cAvoidLandDist);
		// Class distance constraints keep clear of any area that joined the given class. The Type
		// constraints instead match objects by a type name such as "BerryBush" or "MineGold".
		mAvoidCliff = new ClassDistanceConstraint("avoid cliff", mClassCliff, cAvoidCliffDist);
		mForestAvoidCliff = new ClassDistanceConstraint("forest avoid cliff", mClassCliff, cForestAvoidCliffDist);
		mShortAvoidCliff = new ClassDistanceConstraint("short avoid cliff", mClassCliff, shortAvoidCliffDist);
		// Several grouping and keep-away constraints share mClassPlayer and differ only in
		// distance, so the same player areas can be avoided at short, medium or long range.
		mForestPlayerGroupingConstraint = new ClassDistanceConstraint("forest player grouping constraint", mClassPlayer, forestPlayerGroupingConstraintDist);
		mOasisForestPlayerGroupingConstraint = new ClassDistanceConstraint("Oasis forest player grouping constraint", mClassPlayer, cOasisForestPlayerGroupingDist);
		mPlayerConstraint = new ClassDistanceConstraint("keep away from the player", mClassPlayer, playerConstraintDist);
		mFarPlayerConstraint = new ClassDistanceConstraint("keep away from the player long", mClassPlayer, farPlayerConstraintDist);
		mQuestTargetConstraint = new ClassDistanceConstraint("quest target constraint", mQuestTargetClass, questTargetConstraintDist);
		mQuestTargetConstraintFar = new ClassDistanceConstraint("quest target constraint far", mQuestTargetClass, cQuestTargetFarDist);
		mCliffPlayerGroupingConstraint = new ClassDistanceConstraint("cliff player grouping constraint", mClassPlayer, cCliffPlayerGroupingDist);
		mDeerPlayerGroupingConstraint = new ClassDistanceConstraint("deer player grouping constraint", mClassPlayer, deerPlayerGroupingConstraint);
		mMediumPlayerConstraint = new ClassDistanceConstraint("keep away from the player medium", mClassPlayer, cMediumPlayerDist);
		mMinePlayerGroupingConstraint = new ClassDistanceConstraint("Mine player grouping constraint", mClassPlayer, cMinePlayerDist);
		mForestVsResources = new TypeDistanceConstraint("forest", "resource", cForestVsResourcesDist);
		mBerryVsBerry = new TypeDistanceConstraint("berry vs berry", "BerryBush", cBerryVsBerryDist);
		mBerryVsForest = new ClassDistanceConstraint("berry vs forest", mClassForest, berryVsForestDist);
		mCliffVscliff = new ClassDistanceConstraint("cliff vs cliff", mClassCliff, cCliffVsCliffDist);
		mCliffVsForest = new ClassDistanceConstraint("cliff vs forest", mClassForest, cCliffVsForestDist);
		mForestVsForest = new ClassDistanceConstraint("forest vs forest", mClassForest, forestVsForestDist);
		mOuterForestVsForest = new ClassDistanceConstraint("outer forest vs forest", mClassForest, cOuterForestVsForestDist);
		// Uses the same forest class as forest vs forest with its own distance. A "big" forest is
		// not a separate class here.
		mBigForestVsBigForest = new ClassDistanceConstraint("bigForest vs bigForest", mClassForest, bigForestVsBigForestDist);
		mGoldVsGold = new TypeDistanceConstraint("gold vs gold", "MineGold", goldVsGoldDist);
		mStoneVsStone = new TypeDistanceConstraint("stone vs stone", "MineStone", stoneVsStoneDist);
		mAvoidHills = new ClassDistanceConstraint("hill v hill", mClassHill, avoidHillDist);
		mDeerVsDeer = new TypeDistanceConstraint("deer vs deer", huntableType, deerVsDeerDist);
		mDeerVsGold = new TypeDistanceConstraint("deer vs gold", "gold", cDeerVsGoldDist);
		// Each deer constraint is given a buffer distance right after it is made, on top of its
		// base distance.
		mDeerVsGold.SetBufferDistance(cDeerVsGoldBufferDist);
		mDeerVsStone = new TypeDistanceConstraint("deer vs stone", "stone", cDeerVsStoneDist);
		mDeerVsStone.SetBufferDistance(cDeerVsStoneBufferDist);
		mDeerVsTree = new TypeDistanceConstraint("deer vs tree", "tree", cDeerVsTreeDist);
		mDeerVsTree.SetBufferDistance(cDeerVsTreeBufferDist);
		mLakeVsLake = new ClassDistanceConstraint("lake vs lake", mClassLake, cLakeVsLakeDist);
		mPredatorVsPredator = new TypeDistanceConstraint("predator vs predator", predatorType, predatorVsPredatorDist);
		mPredatorVsForest = new ClassDistanceConstraint("predator vs forest", mClassForest, predatorVsForestDist);
		mDangerousVsDangerous = new ClassDistanceConstraint("dangerous vs dangerous", mClassDangerousAndHerdable, dangerousVsDangerousDist);
		mDangerousVsForest = new ClassDistanceConstraint("dangerous vs forest", mClassForest, dangerousVsForestDist);
		mFishVsFish = new TypeDistanceConstraint("fish vs fish", "Resource_Fish", fishVsFishDist);
		mFishNearShore = new TerrainMaxDistanceConstraint("fish Near Shore", "Land", true, cFishNearShoreDist);
		// Limits placement to the box from 0.05 to 0.95 in map fractions on both axes, a 5% margin
		// on every edge.
		mFishAvoidEdgeOfMap = new BoxConstraint("FishAvoidEdgeOfMap", 0.05f, 0.05f, 0.95f, 0.95f);
		mAvoidForest = new ClassDistanceConstraint("avoid forest", mClassForest, avoidForestDist);
		// The distance grows linearly with map size. For example, settingMapSize 2 gives
		// cMinesAvoidPlayers plus twice cMinesAvoidPlayersMapFactor.
		mMinesAvoidPlayers = new ClassDistanceConstraint("Mines Avoid Players", mClassPlayer, cMinesAvoidPlayers + (cMinesAvoidPlayersMapFactor * settingMapSize));
	}

	/*
			name: Like "forest3312" or some other way for scripter to create unique names
			desiredForests: How many of this type of forest they would like you to place
			minFraction, maxFraction: Give map script creation size leeway. If minFraction and maxFraction
					are the same you will always get exactly what you ask for.
			forestType: The forest type to create, which is really the origin type to create it from.
			density: Controls the number of trees, which can be more or less than the calculated models size
			clumpiness: Controls the number of blobs.
			brush: Controls the number of underbrush, models put down in the forest.
			name: REQUIRED; with the numbers at the end such as "coolForest0" because we use this to find our
					forest to build.

			The sizes are fraction of full map.  Rules of thumb:  a forest takes approximately 25 trees/square

			constraints are placed by you and will affect the size of your forests (because size is how full
			they could actually make your forest, if you do not give a constraint distance of zero for some things (like a
			distance greter than the size of the blobs it will not be able to depend the trees there)

			Blobs -- a blob is a cluster of trees in your forest

			minBlobDistance -- Distance between blobs starts at least minBlobDistance away

			Also when building the blobs do not go too close to the edge, the map will limit how close you can get to the edge,
			for instances it may try to avoid cliffs.

			Max blobs: random int that controls the maximum number of blobs

			Blobs overlap trees and coherence circles cannot overlap, so basically set one or the other.

			Blob size controls the size of blobs, they can be sliced off by something though.
			If they are too big they may end up in a slice of land and remove some of your trees. Your forest may die.
	*/
	private void createForest(
		List<Constraint> constraints,   //Constraints you want to apply to the forest(s) created later. May be null.
		string name,
		int desiredForests,
		float minFraction,
		float maxFraction,
		string forestTypeName,
		float density,
		float clumpiness,
		float brush,
		int minBlobs,
		int maxBlobs,
		float minBlobDistance,
		float maxBlobDistance,
		float coherence,
		int smoothDistance,
		float xLocFraction,   // -1.0f if don't care. Default is to generate a new xLoc and zLoc every time a forest is created.
		float zLocFraction,
		bool bCreateOasisDistConstraint,    // Should we create an area distance constraint based on the forest created.
		float oasisDist,
		bool bAddToClass
	) {
		// Counts consecutive build failures. A success at the else branch resets it to zero.
		int numFailures = 0;
		for (int i = 0; i < desiredForests; i++) {
			// The loop index is appended to the name, so "coolForest" yields "coolForest0",
			// "coolForest1" and so on. mForest is overwritten each time and ends holding the last
			// forest tried.
			mForest = new Area(name + i);
			mForest.SetWarnFailure(false);
			// A location is set only when both fractions are non-negative. Passing -1.0f for
			// either leaves the area without a set location.
			if (xLocFraction >= 0.0f && zLocFraction >= 0.0f) { // Always set a new loc if they bothed to give one
				mForest.SetLocation(xLocFraction, zLocFraction);
			}
			mForest.SetSize(minFraction, maxFraction);
			mForest.SetForestType(forestTypeName);
			mForest.SetForestDensity(density);
			mForest.SetForestClumpiness(clumpiness);
			mForest.SetForestUnderbrush(brush);
			mForest.SetMinBlobs(minBlobs);
			mForest.SetMaxBlobs(maxBlobs);
			mForest.SetMinBlobDistance(minBlobDistance);
			mForest.SetMaxBlobDistance(maxBlobDistance);
			mForest.SetCoherence(coherence);
			mForest.SetSmoothDistance(smoothDistance);

			// Joining the forest class is optional here. createSingleForest always joins it.
			if (bAddToClass == true) {
				mForest.AddToClass(mClassForest);
			}

			if (constraints != null) {
				foreach (Constraint constraint in constraints) {
					mForest.AddConstraint(constraint);
				}
			}

			// After five failures in a row the whole method returns, and any remaining forests are
			// not attempted. For example, with desiredForests 10, if forests 3 to 7 all fail, it
			// returns after forest 7 and never tries 8 or 9.
			if (mForest.Build() == false) {
				numFailures++;
				if (numFailures >= 5) {
					return;
				}
			} else {
				numFailures = 0;
			}

			// Runs after failed builds too (short of the fifth), and replaces mInsideOasis each
			// time. Only the constraint for the last forest tried remains.
			if (bCreateOasisDistConstraint == true) {
				mInsideOasis = new AreaMaxDistanceConstraint(name + " Constraint", mForest, oasisDist);
			}
		}
	}

	/*
			I did a lot of changes here to only be one area at a time, so it would not continue if it failed at any time so you always
			get the number of forests you ask for.
	*/
	private bool createSingleForest(
		List<Constraint> constraints,   //Constraints you want to apply to the forest(s) created later. May be null.
		string name,
		float minFraction,
		float maxFraction,
		string forestTypeName,
		float density,
		float clumpiness,
		float brush,
		int minBlobs,
		int maxBlobs,
		float minBlobDistance,
		float maxBlobDistance,
		float coherence,
		int smoothDistance,
		float xLocFraction,   // -1.0f if don't care. Default is to generate a new xLoc and zLoc every time a forest is created.
		float zLocFraction
	) {
		// Uses a local Area rather than the mForest field, so no shared state changes. The caller
		// learns the outcome only from the returned bool.
		Area forest = new Area(name);
		forest.SetWarnFailure(false);
		if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f)) { // Always set a new loc if they bothed to give one
			forest.SetLocation(xLocFraction, zLocFraction);
		}
		forest.SetSize(minFraction, maxFraction);
		forest.SetForestType(forestTypeName);
		forest.SetForestDensity(density);
		forest.SetForestClumpiness(clumpiness);
		forest.SetForestUnderbrush(brush);
		forest.SetMinBlobs(minBlobs);
		forest.SetMaxBlobs(maxBlobs);
		forest.SetMinBlobDistance(minBlobDistance);
		forest.SetMaxBlobDistance(maxBlobDistance);
		forest.SetCoherence(coherence);
		forest.SetSmoothDistance(smoothDistance);
		// Always added to mClassForest, so later forest-avoidance constraints see it.
		forest.AddToClass(mClassForest);

		if (constraints != null) { // Add in the constraints
			foreach (Constraint constraint in constraints) {
				forest.AddConstraint(constraint);
			}
		}

		// The return value is exactly the result of Build. createPlayerForests uses it to decide
		// whether to retry.
		if (forest.Build() == false) {
			return false;
		}

		return true;
	}


	private void createPlayerForests(int settingMapResources, List<Constraint> additionalConstraints) {
		List<Constraint> localConstraint = new List<Constraint>();
		// The resource setting picks the tile range: 2 gives 250–280 tiles, 1 gives 200–220, and
		// any other value gives 120–150. The ranges are converted to map fractions for SetSize.
		float playerForestMinArea = RandomMap.AreaTilesToFraction(settingMapResources == 2 ? 250 : (settingMapResources == 1 ? 200 : 120));
		float playerForestMaxArea = RandomMap.AreaTilesToFraction(settingMapResources == 2 ? 280 : (settingMapResources == 1 ? 220 : 150));

		// One constraint is shared by every player. It keeps each player forest at least 24 from
		// any player-class area.
		ClassDistanceConstraint playerForestVsPlayer = new ClassDistanceConstraint("player forest avoid player" , mClassPlayer, 24.0f);

		// Starts at 1, so index 0 is never given a forest. Spectators are skipped as well.
		for (int i = 1; i < cNumberPlayers; i++) {
			if (RandomMap.IsPlayerSpectator(i)) {
				continue;
			}

			// Relies on player areas having been created earlier under the names "Player1",
			// "Player2" and so on.
			Area currentPlayer = RandomMap.FindArea("Player" + i);

			// Keeps this forest within 50 of its own player's area, while the shared constraint
			// below keeps it from sitting right on top of it.
			localConstraint.Add(new AreaMaxDistanceConstraint("player forest max constraint" + i , currentPlayer, 50.0f));
			localConstraint.Add(playerForestVsPlayer);
			localConstraint.Add(mAvoidAll);
			localConstraint.Add(mAvoidForest);

			if (additionalConstraints != null) {
				foreach (Constraint item in additionalConstraints) {
					localConstraint.Add(item);
				}
			}

			// Turns the vector from map centre to the player into a unit direction. For example, a
			// player at (0.8, 0.5) gives (0.3, 0), length 0.3, so the direction is (1, 0).
			float px = RandomMap.PlayerLocXFraction(i);
			float pz = RandomMap.PlayerLocZFraction(i);
			float dx = px - 0.5f;
			float dz = pz - 0.5f;
			float dlen = (float)System.Math.Sqrt(dx * dx + dz * dz);
			// A player exactly at the centre has no direction, so a fixed diagonal of about unit
			// length is used instead.
			if (dlen == 0.0f) {
				dx = -0.707f;
				dz = -0.707f;
			} else {
				dx /= dlen;
				dz /= dlen;
			}

			// The offset from the player's location is always 30 tiles, expressed as a map
			// fraction.
			float radius = RandomMap.XTilesToFraction(30);

			bool bCreated = false;
			int attempt = 0;
			do{
				// A random angle within ±π/2 rotates the outward direction. The forest therefore
				// lands on the side of the player facing away from the centre. For example, with
				// direction (1, 0), angle 0 gives offset (1, 0) and π/2 gives about (0, 1).
				float angle = RandFloat(-1.5707964f, 1.5707964f);
				float x_offset = (float)System.Math.Cos(angle) * dx - (float)System.Math.Sin(angle) * dz;
				float z_offset = (float)System.Math.Sin(angle) * dx + (float)System.Math.Cos(angle) * dz;
				// Clamps the target to the map range 0 to 1 on each axis.
				float fx = System.Math.Min(1, System.Math.Max(0, px + (x_offset * radius)));
				float fz = System.Math.Min(1, System.Math.Max(0, pz + (z_offset * radius)));

				// The fixed settings are density 1, no clumpiness or underbrush, 2–4 blobs spaced
				// 4–8 apart, coherence 0.25 and smooth distance 5. The name joins the player index
				// and attempt number with no separator.
				bCreated = createSingleForest(localConstraint, "player forest " + i + attempt, playerForestMinArea, playerForestMaxArea, forestType,
													1, 0, 0, 2, 4, 4.0f, 8.0f, 0.25f, 5, fx, fz);
				attempt++;
			} while ((bCreated == false) && (attempt < 100));

			// Empties the list so the next player starts fresh. Otherwise one forest would have to
			// lie within 50 of several different players' areas at once.
			localConstraint.Clear();
		}
	}

	private void createHills(
		List<Constraint> constraints,
		string hillName,
		int desiredHillCount, // How many hills to create
		int minHillTiles,
		int maxHillTiles,
		float minCoherence,
		float maxCoherence,
		int minSmoothDistance,
		int maxSmoothDistance,
		int minBlobs,
		int maxBlobs,
		float minBlobDistance,
		float maxBlobDistance,
		float lowestMaxHeight,  // To ensure hills aren't all really tall
		float largestMaxHeight,  // But can still have some large hills
		float elevationEdgeFalloffDist, // Used to make hills be rolling as they approach the edge
		int heightBlend // How to smooth out heights
	) {
		// Each hill is built straight away. The result of Build is ignored, and warnings are
		// turned off, so a failed hill does not stop the loop.
		for (int i = 0; i < desiredHillCount; i++) {
			Area newHill = new Area(hillName + i);
			// The tile count is drawn once and used for both the size and the height scaling
			// below. Minimum and maximum size are equal, so the area aims for exactly that size.
			int numTiles = RandomMap.RandInt(minHillTiles, maxHillTiles);
			float fhill = RandomMap.AreaTilesToFraction(numTiles);
			newHill.SetSize(fhill, fhill);
			newHill.SetCoherence(RandomMap.RandFloat(minCoherence, maxCoherence));
			newHill.SetSmoothDistance(RandomMap.RandInt(minSmoothDistance, maxSmoothDistance));
			newHill.SetMinBlobs(minBlobs);
			newHill.SetMaxBlobs(maxBlobs);
			newHill.SetMinBlobDistance(minBlobDistance);
			newHill.SetMaxBlobDistance(maxBlobDistance);
			// The height cap scales linearly with size between lowestMaxHeight and
			// largestMaxHeight. For example, tiles 100–300, heights 4–10 and numTiles 200 give 4 +
			// 6 × 100 / 200 = 7.
			float hillScaling = lowestMaxHeight + ((largestMaxHeight - lowestMaxHeight) * (numTiles - minHillTiles) / (maxHillTiles - minHillTiles));
			// The actual height is random between 2.0 and that cap, so small hills stay low and
			// large ones may still come out low.
			float hillHeight = RandomMap.RandFloat(2.0f, hillScaling);
			newHill.SetBaseHeight(hillHeight);
			newHill.SetElevationType(ElevationType.ElevationPeak);
			newHill.SetElevationEdgeFalloffDist(elevationEdgeFalloffDist);
			// The height is applied on top of the existing terrain, as a peak that falls off
			// toward the edges over the given distance.
			newHill.SetElevationRelative(true);
			newHill.SetHeightBlend(heightBlend);
			newHill.SetWarnFailure(false);
			if (constraints != null) {
				foreach (Constraint constraint in constraints) {
					newHill.AddConstraint(constraint);
				}
			}
			newHill.AddToClass(mClassHill);
			newHill.Build();
		}
	}

	private void createCliffs(
		List<Constraint> constraints,
		string cliffName,
		int desiredCliffCount,
		float minFraction,
		float maxFraction,
		string cliffTypeName,
		int edgeCount,
		float edgeSize,
		float edgeVariance,
		float edgeSpacing,
		int edgeMapEdge,
		int minBlobs,
		int maxBlobs,
		float minBlobDistance,
		float maxBlobDistance,
		float coherence,
		int smoothDistance,
		float heightVal,
		float heightVariance,
		float heightRamp,
		bool heightClampHighEdgeOnRamp,
		string mixName,
		float xLocFraction,   // -1.0f if don't care. Default is to generate a new xLoc and zLoc every time a cliff is created.
		float zLocFraction,
		bool bBuildCliffConstraint,
		List<InfluenceSegment> influenceSegments,
		buildTerrainSettings buildSettings
	) {
		// Counts consecutive cliff failures, and only in individual build mode. Two in a row end
		// the loop through break, not return.
		int numFailures = 0;
		for (int i = 0; i < desiredCliffCount; i++) {
			// mBigCliff is overwritten for each cliff, named cliffName plus the index.
			mBigCliff = new Area(cliffName + i);
			mBigCliff.SetWarnFailure(false);
			mBigCliff.SetSize(minFraction, maxFraction);
			mBigCliff.SetCliffType(cliffTypeName);
			mBigCliff.AddToClass(mClassCliff);
			mBigCliff.SetCliffEdge(edgeCount, edgeSize, edgeVariance, edgeSpacing, edgeMapEdge);
			mBigCliff.SetCliffHeight(heightVal, heightVariance, heightRamp, heightClampHighEdgeOnRamp);

			if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f)) { // Always set a new loc if they bothed to give one
				mBigCliff.SetLocation(xLocFraction, zLocFraction);
			}

			mBigCliff.SetMix(mixName);
			mBigCliff.SetMinBlobs(minBlobs);
			mBigCliff.SetMaxBlobs(maxBlobs);
			mBigCliff.SetMinBlobDistance(minBlobDistance);
			mBigCliff.SetMaxBlobDistance(maxBlobDistance);
			mBigCliff.SetCoherence(coherence);
			mBigCliff.SetSmoothDistance(smoothDistance);

			// Each segment passes two endpoints, (xFraction1, zFraction1) to (xFraction2,
			// zFraction2), as map fractions.
			if (influenceSegments != null) {
				foreach (InfluenceSegment influenceSegment in influenceSegments) {
					mBigCliff.AddInfluenceSegment(influenceSegment.xFraction1, influenceSegment.zFraction1, influenceSegment.xFraction2, influenceSegment.zFraction2);
				}
			}

			if (constraints != null) { // Add in the constraints
				foreach (Constraint constraint in constraints) {
					mBigCliff.AddConstraint(constraint);
				}
			}

			// In individual mode each cliff is built as soon as it is configured. In any other
			// mode no Build call is made for it inside the loop.
			if (buildSettings == buildTerrainSettings.eBuildIndividual) {
				if (mBigCliff.Build() == false) {
					numFailures++;
					if (numFailures >= 2) {
						break;
					}
				} else {
					numFailures = 0;
				}

				// Made only in individual mode, even after a failed build. It keeps things within
				// 1.0 of the latest cliff and replaces mInsideCanyon every time.
				if (bBuildCliffConstraint == true) {
					mInsideCanyon = new AreaMaxDistanceConstraint(cliffName + " Constraint", mBigCliff, 1.0f);
				}
			}
		}

		// In all-areas mode the cliffs configured above are built together through one
		// RandomMap.BuildAllAreas call after the loop. No failure counting happens in this mode.
		if (buildSettings == buildTerrainSettings.eBuildAllAreas) {
			RandomMap.BuildAllAreas();
		}
	}
}
