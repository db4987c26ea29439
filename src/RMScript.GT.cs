using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	#region Game Tracking GT Implementation

	/// <summary>
	/// Loads the utility tables, once, before anything else reads them.
	/// </summary>
	public void UtilsGT_PreInit()
	{
		if (_gtPreInitComplete)
			return;
		_gtPreInitComplete = true;

		// The eight civilizations, in the order of the rows of the m_TechData_ tables.
		m_CivNameArray = new string[] { "Greek", "Egyptian", "Celtic", "Persian", "Roman", "Minoan", "Indian", "Northern" };
		m_CivPrefixArray = new string[] { "Gr", "Eg", "Ce", "Pe", "Ro", "Mi", "In", "No" };
		// Suffixes; UtilsCH_GetListOfWalls adds the player's prefix.
		m_WALL_UNITS = new string[] { "Bldg_Wall", "Bldg_WallGate" };

		m_MILITARY_FACTORIES = new List<FactoryTechInfo>[m_CivPrefixArray.Length];
		m_MILITARY_UNITS = new List<UnitTechInfo>[m_CivPrefixArray.Length];
		for (int civ = 0; civ < m_CivPrefixArray.Length; civ++)
		{
			string strPrefix = m_CivPrefixArray[civ] + "_";
			m_MILITARY_FACTORIES[civ] = new List<FactoryTechInfo>()
			{
				new FactoryTechInfo(strPrefix + "Bldg_Barracks", 1, FactorySubType.INF01, FactorySubType.INF01),
				new FactoryTechInfo(strPrefix + "Bldg_ArcheryRange", 1, FactorySubType.ARC01, FactorySubType.ARC01),
				new FactoryTechInfo(strPrefix + "Bldg_Stables", 1, FactorySubType.CAV01, FactorySubType.CAV01)
			};
			m_MILITARY_UNITS[civ] = new List<UnitTechInfo>()
			{
				new UnitTechInfo(strPrefix + "Inf_Swordsman", -1, 1, FactorySubType.INF01, false, UnitClassType.Infantry, UnitRoleType.AntiInfantry, UnitAttackInfo.Melee),
				new UnitTechInfo(strPrefix + "Inf_Spearman", -1, 1, FactorySubType.INF01, false, UnitClassType.Infantry, UnitRoleType.AntiCavalry, UnitAttackInfo.Melee)
			};
		}
	}

	/// <summary>
	/// Once, after the map is placed: a trigger sets the quest variable _gtPlayerTier to the human
	/// player's tier. The level ("playerLevel", held between the starting and the highest level)
	/// less the starting level, over the levels per tier: level 31 gives tier 2.
	/// </summary>
	public void UtilsGT_Init()
	{
		if (_gtInitComplete)
			return;
		_gtInitComplete = true;

		int nLevel = Math.Min(Math.Max(VariableGet("playerLevel", _gtStartingPlayerLevel), _gtStartingPlayerLevel), _gtMaxPlayerLevel);
		CreateTrigger("UtilsGT_PLAYER_TIER_" + _gtCurrentTrackingIndex, true, true);
		TriggerEffect_QuestVarSet(_gtPlayerTier, (nLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier);
		_gtCurrentTrackingIndex++;
	}

	#endregion
}
