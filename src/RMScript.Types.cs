/*
 * Declares the plain data types the map script passes around. These are enums for unit class,
 * role, attack kind, factory subtype, tech category, terrain region and proto-unit fields, plus
 * records for units, factories, techs, tech levels, terrain choices and unit counts. Most are
 * field bags filled by their constructors. The only logic is the interpolation in InfluenceSegment
 * and the tier choice in UnitDataSet.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 162

public partial class RMScript : RandomMap
{
	public enum UnitClassType
	{
		Infantry = 0,
		Archery = 1,
		Cavalry = 2,
		Siege = 3,
		Priest = 4,
		Ship = 5,
	}

	public enum UnitRoleType
	{
		Basic = 0,
		AntiInfantry = 1,
		AntiArchery = 2,
		AntiCavalry = 3,
		Ranged = 4,
		Heavy = 5,
		Ram = 6,
		RangedSiege = 7,
		Trebuchet = 8,
		HealOnly = 9,
		Unique = 10,
		Convert = 11,
		AntiShip = 12,
		AdvisorUnit = 13,
		Any = 14,
	}

	public enum UnitAttackInfo
	{
		None = 0,
		Melee = 1,
		Ranged = 2,
		Both = 3,
	}

	/// <summary>
	/// Holds the player age and one level per tech category; the category fields follow the same
	/// order as MiscTechType.
	/// </summary>
	public struct TechLevelSet
	{
		public int PlayerAge;
		public int TOW_TechLevel;
		public int WAL_TechLevel;
		public int ECO_TechLevel;
		public int ARM_TechLevel;
		public int HAL_TechLevel;
		public int INF_TechLevel;
		public int ARC_TechLevel;
		public int CAV_TechLevel;
		public int NAV_TechLevel;
		public int SIE_TechLevel;
		public int SPC_TechLevel;

		/// <summary>
		/// Seeds the age and all eleven category levels with one value: TechLevelSet(2) sets every
		/// field to 2.
		/// </summary>
		public TechLevelSet(int defaultLevel)
		{
			this.PlayerAge = defaultLevel;
			this.TOW_TechLevel = defaultLevel;
			this.WAL_TechLevel = defaultLevel;
			this.ECO_TechLevel = defaultLevel;
			this.ARM_TechLevel = defaultLevel;
			this.HAL_TechLevel = defaultLevel;
			this.INF_TechLevel = defaultLevel;
			this.ARC_TechLevel = defaultLevel;
			this.CAV_TechLevel = defaultLevel;
			this.NAV_TechLevel = defaultLevel;
			this.SIE_TechLevel = defaultLevel;
			this.SPC_TechLevel = defaultLevel;
		}
	}

	/// <summary>
	/// Describes one unit type with its minimum age, factory subtype, class, role and attack kind;
	/// the constructor stores the values as given without checks.
	/// </summary>
	public struct UnitTechInfo
	{
		public string UnitType;
		public int ChampionTech;
		public int MinAge;
		public FactorySubType SubType;
		public bool IsAdvisor;
		public UnitClassType UnitClass;
		public UnitRoleType UnitRole;
		public UnitAttackInfo Attack;

		public UnitTechInfo(string strUnitType, int nChampionTech, int nMinAge, FactorySubType nSubType, bool bIsAdvisor,
							 UnitClassType nClass, UnitRoleType nRole, UnitAttackInfo nUnitAttackInfo)
		{
			this.UnitType = strUnitType;
			this.ChampionTech = nChampionTech;
			this.MinAge = nMinAge;
			this.SubType = nSubType;
			this.IsAdvisor = bIsAdvisor;
			this.UnitClass = nClass;
			this.UnitRole = nRole;
			this.Attack = nUnitAttackInfo;
		}
	}

	/// <summary>
	/// SubType and UnitProductionType share the FactorySubType enum, so a factory's own kind and
	/// the kind it produces are expressed in the same terms.
	/// </summary>
	public struct FactoryTechInfo
	{
		public string FactoryType;
		public int MinAge;
		public FactorySubType SubType;
		public FactorySubType UnitProductionType;

		public FactoryTechInfo(string strFactoryType, int nMinAge, FactorySubType nSubType, FactorySubType nUnitProductionType)
		{
			this.FactoryType = strFactoryType;
			this.MinAge = nMinAge;
			this.SubType = nSubType;
			this.UnitProductionType = nUnitProductionType;
		}
	}

	// things like TechTOW, TechARM, TechHal, etc
	public enum MiscTechType
	{
		/// <summary>
		/// Only TechTOW is given a value; the rest count up from it, so TechSPC is 10 and the
		/// eleven values line up with TechLevelSet's category fields.
		/// </summary>
		TechTOW = 0,
		TechWAL,
		TechECO,
		TechARM,
		TechHAL,
		TechINF,
		TechARC,
		TechCAV,
		TechNAV,
		TechSIE,
		TechSPC
	}

	/// <summary>
	/// Pairs a building type with a tech ID, its minimum age and its category; IsAutoGranted is
	/// stored as given.
	/// </summary>
	public struct MiscTechInfo
	{
		public string BuildingType;
		public int TechID;
		public int MinAge;
		public MiscTechType TechType;
		public bool IsAutoGranted;

		public MiscTechInfo(string strBuildingType, int nTechID, int nMinAge, MiscTechType nTechType, bool bIsAutoGranted)
		{
			this.BuildingType = strBuildingType;
			this.TechID = nTechID;
			this.MinAge = nMinAge;
			this.TechType = nTechType;
			this.IsAutoGranted = bIsAutoGranted;
		}
	}

	public struct MilestoneTechInfo
	{
		public string MilestoneTech;
		public int TechID;

		public MilestoneTechInfo(string strMilestoneTech, int nTechID)
		{
			this.MilestoneTech = strMilestoneTech;
			this.TechID = nTechID;
		}
	}

	/// <summary>
	/// A class, so instances are shared by reference and their public fields can be changed by any
	/// holder.
	/// </summary>
	public class InfluencePoint
	{
		public float xFraction;
		public float zFraction;

		public InfluencePoint(float xFrac, float zFrac)
		{
			this.xFraction = xFrac;
			this.zFraction = zFrac;
		}
	};

	public class InfluenceSegment
	{
		public float xFraction1;
		public float zFraction1;
		public float xFraction2;
		public float zFraction2;

		public InfluenceSegment(float xFrac1, float zFrac1, float xFrac2, float zFrac2)
		{
			this.xFraction1 = xFrac1;
			this.zFraction1 = zFrac1;
			this.xFraction2 = xFrac2;
			this.zFraction2 = zFrac2;
		}

		public void GetMidpoint(out float xMid, out float zMid)
		{
			GetPoint(0.5f, out xMid, out zMid);
		}

		/// <summary>
		/// Linear interpolation from point 1 to point 2: percent 0 gives point 1 and percent 1
		/// gives point 2. Nothing clamps percent, so values outside 0 to 1 land beyond the ends.
		/// From (0.2, 0.4) to (0.6, 0.8) at 0.25, x = 0.2 + 0.4*0.25 = 0.3 and z = 0.4 + 0.4*0.25 =
		/// 0.5.
		/// </summary>
		public void GetPoint(float percent, out float xMid, out float zMid)
		{
			xMid = this.xFraction1 + (this.xFraction2 - this.xFraction1) * percent;
			zMid = this.zFraction1 + (this.zFraction2 - this.zFraction1) * percent;
		}
	};

	/// <summary>
	/// The empty constructor leaves X and Z at default(T), which is 0 for int and null for
	/// reference types.
	/// </summary>
	public class Vector<T>
	{
		public T X
		{
			get;
			set;
		}

		public T Z
		{
			get;
			set;
		}

		public Vector()
		{
		}

		public Vector(T newX, T newZ)
		{
			X = newX;
			Z = newZ;
		}
	};

	/// <summary>
	/// MaintainCount is -1 whenever a constructor is not given one.
	/// </summary>
	public struct UnitDataSet
	{
		public string UnitType;
		public int UnitCount;
		public int MaintainCount;

		public UnitDataSet(string strUnitType, int nUnitCount)
		{
			this.UnitType = strUnitType;
			this.UnitCount = nUnitCount;
			this.MaintainCount = -1;
		}

		public UnitDataSet(string strUnitType, int nUnitCount, int nMaintainCount)
		{
			this.UnitType = strUnitType;
			this.UnitCount = nUnitCount;
			this.MaintainCount = nMaintainCount;
		}

		/// <summary>
		/// Picks UnitCount from five per-tier counts by nTier. UnitCount starts at 1, so a tier
		/// outside 1 to 5 keeps 1. Counts (2, 4, 6, 8, 10) with nTier 3 give 6; nTier 0 gives 1.
		/// </summary>
		public UnitDataSet(string strUnitType, int nUnitCountT1, int nUnitCountT2, int nUnitCountT3, int nUnitCountT4, int nUnitCountT5, int nTier)
		{
			this.UnitType = strUnitType;
			this.UnitCount = 1;
			this.MaintainCount = -1;

			switch (nTier)
			{
				case 1:
					{
						this.UnitCount = nUnitCountT1;
						break;
					}
				case 2:
					{
						this.UnitCount = nUnitCountT2;
						break;
					}
				case 3:
					{
						this.UnitCount = nUnitCountT3;
						break;
					}
				case 4:
					{
						this.UnitCount = nUnitCountT4;
						break;
					}
				case 5:
					{
						this.UnitCount = nUnitCountT5;
						break;
					}
				default:
					{
						break;
					}
			}
		}
	}; // end of UnitDataSet

	public enum FactorySubType
	{
		INF01,
		INF02,
		ARC01,
		ARC02,
		CAV01,
		CAV02,
		NAV01,
		SIE01,
		SPC01,
		SPC02,
		SPC03,
		OFC01,
		FORT,
		PALI
	}
	/// <summary>
	/// A flat record of a terrain theme's texture, tree, water, cliff and animal choices, with a
	/// suggested count per animal group. Without a constructor, a default value has null strings
	/// and LightingSets, zero counts and false flags.
	/// </summary>
	public struct TerrainData
	{
		public string BaseMix;
		public string ForestMix;
		public string ForestType;
		public string WaterType;
		public string CliffType;
		public string Standard01TreeType;
		public string Standard02TreeType;
		public string Standard2x2TreeType;
		public string Alt2x2TreeType;
		public string StragglerTreeType;
		public string GrassBladesType;
		public string ForestTerrainTexture;
		public string FishType;
		public string PredatorType;
		public string DangerousType;
		public string HerdableType;
		public string HuntableType;
		public int SuggestedPredatorNum;
		public int SuggestedDangerousNum;
		public int SuggestedHerdableNum;
		public int SuggestedHuntableNum;
		public string BirdType;
		public List<string> LightingSets;
		public bool AllowedInPvP;
		public TerrainPickerRegionType RegionType;
		public bool PlaceHerdablesInSkirmish;
	}

	public enum TerrainPickerRegionType
	{
		Greek,
		Egypt,
		Celt,
	}

	/// <summary>
	/// No member is given a value, so they are numbered from 0 in declaration order, and inserting
	/// a member shifts every later value.
	/// </summary>
	public enum ModifyProtoUnitFields
	{
		Hitpoints,
		Speed,
		LOS,
		TrainPoints,
		BuildPoints,
		MaxContained,
		PopulationCount,
		PopCapAddition,
		Lifespan,
		RechargeTime,
		BuildLimit,
		Range,
		MinimumRange,
		HealingRate,
		HealingRange,
		CostGold,
		CostWood,
		CostFood,
		CostStone,
		CostHomeCityResources,
		CostXP,
		CostShips,
		CarryCapacityGold,
		CarryCapacityWood,
		CarryCapacityFood,
		CarryCapacityStone,
		CarryCapacityHomeCityResources,
		CarryCapacityXP,
		CarryCapacityShips,
		ArmorHack,
		ArmorPierce,
		ArmorCrush,
		HandAttackHack,
		HandAttackPierce,
		HandAttackCrush,
		RangedAttackHack,
		RangedAttackPierce,
		RangedAttackCrush,
		HandBonusVsHero,
		HandBonusVsAbstractCavalry,
		HandBonusVsAbstractInfantry,
		HandBonusVsAbstractArcher,
		HandBonusVsAbstractSiege,
		HandBonusVsTower,
		HandBonusVsShip,
		HandBonusVsBuilding,
		HandBonusVsAbstractVillager,
		HandBonusVsHuntable,
		RangedBonusVsHero,
		RangedBonusVsAbstractCavalry,
		RangedBonusVsAbstractInfantry,
		RangedBonusVsAbstractArcher,
		RangedBonusVsAbstractSiege,
		RangedBonusVsTower,
		RangedBonusVsShip,
		RangedBonusVsBuilding,
		RangedBonusVsAbstractVillager,
		RangedBonusVsHuntable,
		HitPercent,
		HitPercentDamageMultiplier,
		HitPercentType,
		BuildingWorkRate,
		ResearchPoints,
		BuildBounty,
		PopulationCapBonus,
		PopulationCapExtra,
		RevealLOS,
		WorkRateSpecific,
		XPRate,
	}

#pragma warning restore 162
} // end of RMScript class
