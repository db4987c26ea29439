using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	#region Command Troops CT Implementation

	/// <summary>
	/// The army walks pointsInMeters in order and repeats the route. The quest variable
	/// "UtilsCT_<name><index>_ORDER" holds the point it is sent to: each move sets it, each arrival
	/// (the army within nArriveDist of its point) fires the next move, and every nRepeatInterval
	/// seconds the current order is sent again, so a stalled army moves on. With bAttackMove the
	/// army attack-moves. Example: Main's "mercArmy" gives the triggers
	/// "UtilsCT_mercArmy1001_MOVE_0", "..._REPEAT_0", "..._ARRIVE_0", "..._MOVE_1" and so on.
	/// </summary>
	public void UtilsCT_createReliablePatrol(string strName, int playerID, int armyID, List<Vector<float>> pointsInMeters, bool bAttackMove, float nArriveDist, float nRepeatInterval)
	{
		string strPrefix = "UtilsCT_" + strName + m_CurrentCTTriggerIndex;
		string strOrderVar = strPrefix + "_ORDER";
		string strAttackMove = (bAttackMove ? "true" : "false");
		int lastArriveTrigger = -1;
		int firstMoveTrigger = -1;

		for (int i = 0; i < pointsInMeters.Count; i++)
		{
			string strPointLoc = GetTriggerLocationString(pointsInMeters[i].X, pointsInMeters[i].Z);

			// Only the first move is active, so the patrol starts there.
			int moveTrigger = CreateTrigger(strPrefix + "_MOVE_" + i, i == 0, false);
			TriggerEffect_QuestVarSet(strOrderVar, i);
			TriggerEffect_ArmyMove(playerID, armyID, strPointLoc, strAttackMove);
			if (i == 0)
			{
				firstMoveTrigger = moveTrigger;
			}
			else
			{
				// The arrival at the point before now fires this move.
				SwitchToTrigger(lastArriveTrigger);
				SetTriggerEffectParamInt("EventID", moveTrigger, false);
			}

			CreateTrigger(strPrefix + "_REPEAT_" + i, true, false, true);
			TriggerCondition_Timer(nRepeatInterval);
			TriggerCondition_QuestVarCheck(strOrderVar, "==", i);
			TriggerEffect_ArmyMove(playerID, armyID, strPointLoc, strAttackMove);

			// Fires the first move until the next move points it on, so the last point leads
			// back to the first.
			lastArriveTrigger = CreateTrigger(strPrefix + "_ARRIVE_" + i, true, false, true);
			TriggerCondition_QuestVarCheck(strOrderVar, "==", i);
			TriggerCondition_ArmyDistanceToPoint(playerID, armyID, strPointLoc, "<", nArriveDist);
			TriggerEffect_FireEvent(firstMoveTrigger);
		}

		m_CurrentCTTriggerIndex++;
	}

	/// <summary>
	/// After nDelay seconds, deploys each proto with its count at fromMeters into a new army of the
	/// player, sets its stance and sends it to toMeters. Until the army is within nArriveDist of
	/// toMeters, the order is sent again every 19 seconds, as the camps' force-army loop does.
	/// </summary>
	public void UtilsCT_spawnAndReliablyMove(int playerID, string strName, Dictionary<string, int> protoCounts, float nDelay, float nArriveDist, Vector<float> fromMeters, Vector<float> toMeters, bool bAttackMove, string strStance)
	{
		string strPrefix = "UtilsCT_" + strName + m_CurrentCTTriggerIndex;
		string strFromLoc = GetTriggerLocationString(fromMeters.X, fromMeters.Z);
		string strToLoc = GetTriggerLocationString(toMeters.X, toMeters.Z);
		string strAttackMove = (bAttackMove ? "true" : "false");
		int armyID = CreateArmy(playerID, strPrefix + "_ARMY");

		int repeatTrigger = CreateTrigger(strPrefix + "_REPEAT", false, false, true);
		TriggerCondition_Timer(19.0f);
		TriggerCondition_ArmyDistanceToPoint(playerID, armyID, strToLoc, ">=", nArriveDist);
		TriggerEffect_ArmyMove(playerID, armyID, strToLoc, strAttackMove);

		CreateTrigger(strPrefix + "_DEPLOY", true, false);
		if (nDelay > 0.0f)
		{
			TriggerCondition_Timer(nDelay);
		}
		foreach (KeyValuePair<string, int> protoCount in protoCounts)
		{
			TriggerEffect_ArmyDeploy(playerID, armyID, protoCount.Key, strFromLoc, protoCount.Value, "false");
		}
		TriggerEffect_ArmySetStance(playerID, armyID, strStance);
		TriggerEffect_ArmyMove(playerID, armyID, strToLoc, strAttackMove);
		TriggerEffect_FireEvent(repeatTrigger);

		m_CurrentCTTriggerIndex++;
	}

	#endregion
}
