using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	#region Civilization Helper CH Implementation

	// These answer for the civilization of the player they are given. The tables they read are
	// filled by UtilsGT_PreInit.

	// The player's row in m_CivNameArray, m_CivPrefixArray and the m_TechData_ tables.
	private int UtilsCH_GetPlayerCivIndex(int playerID)
	{
		return Array.IndexOf(m_CivNameArray, RandomMap.PlayerCivName(playerID));
	}
	// Names are prefix + "_" + suffix: "Bldg_Market" gives "Gr_Bldg_Market" for a Greek player.
	public string UtilsCH_GetPlayerCivUnitBySuffix(int playerID, string strSuffix)
	{
		return m_CivPrefixArray[UtilsCH_GetPlayerCivIndex(playerID)] + "_" + strSuffix;
	}
	public string UtilsCH_GetCaravan(int playerID)
	{
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Civ_Caravan");
	}
	public string UtilsCH_GetTownCenter(int playerID)
	{
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Bldg_TownCenter");
	}
	public string UtilsCH_GetGuardtower(int playerID)
	{
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Bldg_Guardtower");
	}
	public string UtilsCH_GetWatchtower(int playerID)
	{
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Bldg_Watchtower");
	}
	public string UtilsCH_GetFortress(int playerID)
	{
		return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Bldg_Fortress");
	}
	public string UtilsCH_GetCivFactory_INF01(int playerID)
	{
		return UtilsCH_GetCivFactory(playerID, FactorySubType.INF01);
	}
	public string UtilsCH_GetCivFactory_ARC01(int playerID)
	{
		return UtilsCH_GetCivFactory(playerID, FactorySubType.ARC01);
	}
	public string UtilsCH_GetCivFactory_CAV01(int playerID)
	{
		return UtilsCH_GetCivFactory(playerID, FactorySubType.CAV01);
	}
	private string UtilsCH_GetCivFactory(int playerID, FactorySubType nSubType)
	{
		foreach (FactoryTechInfo factory in m_MILITARY_FACTORIES[UtilsCH_GetPlayerCivIndex(playerID)])
		{
			if (factory.SubType == nSubType)
				return factory.FactoryType;
		}
		return null;
	}
	public List<string> UtilsCH_GetListOfWalls(int playerID)
	{
		List<string> walls = new List<string>();
		foreach (string strSuffix in m_WALL_UNITS)
		{
			walls.Add(UtilsCH_GetPlayerCivUnitBySuffix(playerID, strSuffix));
		}
		return walls;
	}
	// The first unit of that class and role in the player's civilization, or null if it has none.
	public string UtilsCH_GetCivUnitByClassAndRole(int playerID, UnitClassType nClass, UnitRoleType nRole)
	{
		foreach (UnitTechInfo unit in m_MILITARY_UNITS[UtilsCH_GetPlayerCivIndex(playerID)])
		{
			if (unit.UnitClass == nClass && unit.UnitRole == nRole)
				return unit.UnitType;
		}
		return null;
	}
	// Ages 2 to 4 are the columns 0 to 2 of m_TechData_Age.
	public int UtilsCH_GetAgeTechID(int playerID, int nAge)
	{
		return m_TechData_Age[UtilsCH_GetPlayerCivIndex(playerID), nAge - 2];
	}

	public void UtilsCH_ReplaceUnitToMatchPlayerCiv(string strUnit)
	{
		UtilsCH_ReplaceUnitToMatchPlayerCiv(strUnit, 1);
	}
	/// <summary>
	/// Where the player's own civilization names the unit's suffix differently, a trigger replaces
	/// that player's units of strUnit with its own at the game's start. Example: "Gr_Bldg_Market"
	/// for an Egyptian player becomes "Eg_Bldg_Market"; for a Greek player nothing is added.
	/// </summary>
	public void UtilsCH_ReplaceUnitToMatchPlayerCiv(string strUnit, int playerID)
	{
		string strOwnUnit = UtilsCH_GetPlayerCivUnitBySuffix(playerID, strUnit.Substring(strUnit.IndexOf('_') + 1));
		if (strOwnUnit == strUnit)
			return;

		CreateTrigger("UtilsCH_REPLACE_" + m_CurrentCHTriggerIndex, true, true);
		AddTriggerEffect("Replace Unit");
		SetTriggerEffectParamInt("PlayerID", playerID, false);
		SetTriggerEffectParam("ProtoUnit", strUnit, false);
		SetTriggerEffectParam("NewProtoUnit", strOwnUnit, false);
		m_CurrentCHTriggerIndex++;
	}

	#endregion
}
