/*
 * Builds a patch of terrain holding a herd of one animal type plus a few decoration objects for a
 * random map. The base class creates the area, two constraints bound to it and the animal
 * definition. Callers then queue decorations with the Add methods and finally call Place, which
 * builds the area and puts the herd and each queued decoration into it. The two subclasses run the
 * base constructor with a default terrain, then reset the terrain and queue decorations according
 * to a region name. A static counter shared by all instances is folded into every generated area,
 * constraint and definition name.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
	public class HuntingArea
	{
		/// <summary>
		/// Public so subclasses and callers can change its settings after construction; it is only
		/// built when Place runs.
		/// </summary>
		public Area MainArea;
		public ObjectDef Animals;
		/// <summary>
		/// The base constructor never sets this, so it stays 0 unless a subclass or caller assigns
		/// it before Place, which passes it as the herd size.
		/// </summary>
		public int NumAnimals;

		/// <summary>
		/// Each instance makes both constraints once and shares them. The animals and inside
		/// decorations add AreaEdgeConstraint, and edge decorations add AreaNearEdgeConstraint.
		/// Both are bound to MainArea with a distance of 2.0.
		/// </summary>
		Constraint AreaEdgeConstraint;
		Constraint AreaNearEdgeConstraint;

		/// <summary>
		/// Queued decorations, placed in insertion order after the animals.
		/// </summary>
		List<ObjectInfo> Decorations = new List<ObjectInfo>();

		/// <summary>
		/// Static, so one value is shared by every HuntingArea and subclass instance; each
		/// constructor reads it for names and then advances it once.
		/// </summary>
		static int Counter = 0;

		public HuntingArea(string terrainTexture, string animalType)
		{
			// Create area
			MainArea = new Area("hunting area" + Counter);
			// Width and height are given in tiles, 60 and 80, and are converted by
			// AreaTilesToFraction before being passed on.
			MainArea.SetSize(AreaTilesToFraction(60), AreaTilesToFraction(80));
			MainArea.SetTerrainType(terrainTexture);
			MainArea.SetCoherence(0.6f);
			MainArea.SetSmoothDistance(3);
			MainArea.SetConstraintBufferParameters(3.0f, 0.3f, 0.7f);
			MainArea.SetWarnFailure(false);

			// Folding Counter into the names gives each instance's constraints names that differ
			// from earlier instances'.
			AreaEdgeConstraint = new EdgeDistanceConstraint("deer edge" + Counter, MainArea, 2.0f);
			AreaNearEdgeConstraint = new EdgeMaxDistanceConstraint("deer near edge" + Counter, MainArea, 2.0f);

			// Animals
			Animals = new ObjectDef("hunting animal" + Counter);
			Animals.AddItem(animalType, 1, 1.0f);
			Animals.SetMinDistance(0.0f);
			Animals.SetMaxDistance(0.0f);
			Animals.SetCreateHerd(true);
			// avoid edges
			Animals.AddConstraint(AreaEdgeConstraint);

			// Incremented last, so every name made above uses this instance's value. Names built
			// later from Counter, as in the Add methods, see the advanced value.
			Counter++;
		}

		/// <summary>
		/// Queues count copies of decorationType for Place and places nothing itself. Items queued
		/// after Place has run are only placed if Place runs again. The name joins the current
		/// Counter with the list length: Counter 3 and two queued items give "hunting area inside
		/// def 3-2".
		/// </summary>
		public void AddInsideDecoration(string decorationType, int count)
		{
			ObjectInfo objInfo = new ObjectInfo();
			objInfo.Def = new ObjectDef("hunting area inside def " + Counter + "-" + Decorations.Count);
			objInfo.Count = count;
			objInfo.Def.AddItem(decorationType, 1, 1.0f);
			objInfo.Def.SetMinDistance(0.0f);
			objInfo.Def.SetMaxDistance(0.0f);
			// avoid edges
			objInfo.Def.AddConstraint(AreaEdgeConstraint);

			Decorations.Add(objInfo);
		}

		/// <summary>
		/// Works like AddInsideDecoration, but it uses the near-edge constraint and an "edge" name
		/// prefix. Both methods share one Decorations list, so the index suffix counts items of
		/// both kinds.
		/// </summary>
		public void AddEdgeDecoration(string decorationType, int count)
		{
			ObjectInfo objInfo = new ObjectInfo();
			objInfo.Def = new ObjectDef("hunting area edge def " + Counter + "-" + Decorations.Count);
			objInfo.Count = count;
			objInfo.Def.AddItem(decorationType, 1, 1.0f);
			objInfo.Def.SetMinDistance(0.0f);
			objInfo.Def.SetMaxDistance(0.0f);
			// stay near edges
			objInfo.Def.AddConstraint(AreaNearEdgeConstraint);

			Decorations.Add(objInfo);
		}

		/// <summary>
		/// MainArea is built first because the herd and the decorations are placed into it. The
		/// herd of NumAnimals goes next, then each decoration with its own count. Only Build's
		/// result is returned; the placement calls run whatever Build reports, and their outcomes
		/// are not read.
		/// </summary>
		public bool Place()
		{
			bool status = MainArea.Build();

			// place animals
			Animals.PlaceInArea(0, MainArea, NumAnimals);

			// place decorations
			foreach (ObjectInfo objInfo in Decorations)
				objInfo.Def.PlaceInArea(0, MainArea, objInfo.Count);

			return status;
		}

		/// <summary>
		/// Pairs a decoration definition with how many to place, held until Place.
		/// </summary>
		private class ObjectInfo
		{
			public ObjectDef Def;
			public int Count;
		}
	}

	/// <summary>
	/// The animal type is fixed to "deer", and the base gets a default Greek terrain. The region
	/// branch below then overwrites the terrain and queues one edge tree decoration with a count
	/// from RandInt(1, 2). Greek Inland and the fallback also queue one inside decoration.
	/// </summary>
	public class DeerHuntingArea : HuntingArea
	{
		public DeerHuntingArea(string regionName, int count) : base("Greek\\forestfloor11_df", "deer")
		{
			// Assigned here because the base constructor leaves it at 0.
			NumAnimals = count;

			// Branches are tested in order and the first match wins. A name that matches none of
			// them reaches the final else.
			if (NoCaseCompare(regionName, "Greek Inland") == true)
			{
				MainArea.SetTerrainType("Greek\\forestfloor21_df");
				AddEdgeDecoration("TreeGreekOak", RandInt(1, 2));
				// RandInt(0, 1) picks bush or rocks, so exactly one inside decoration is queued.
				if (RandInt(0, 1) == 0)
					AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
				else
					AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
			else if (NoCaseCompare(regionName, "Celtic Alps") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor41_df");
				AddEdgeDecoration("TreeCeltAlpPine", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Valley") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor44_df");
				AddEdgeDecoration("TreeCeltMaple", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Shore") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor47_df");
				AddEdgeDecoration("TreeCeltBeech", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Sand") == true)
			{
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Marsh") == true)
			{
				// Same terrain and tree as Egyptian Sand.
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Rock") == true)
			{
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Persian Rock") == true)
			{
				MainArea.SetTerrainType("Persian\\PersianRock_ForestFloor_df");
				AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Minoan Crete") == true)
			{
				MainArea.SetTerrainType("Minoan\\forestfloor51_df");
				AddEdgeDecoration("TreeMinoanOlive", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Persian Valley") == true)
			{
				MainArea.SetTerrainType("Persian\\PersianValley_ForestFloor_df");
				AddEdgeDecoration("TreePersianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Autumn") == true)
			{
				MainArea.SetTerrainType("Celeste\\AutumnForestFloor44_df");
				AddEdgeDecoration("TreeAutumnMaple", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Northern Tundra") == true)
			{
				MainArea.SetTerrainType("Celt\\TundraForestFloor51_df");
				AddEdgeDecoration("TreeTundraWillow", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Roman Inland") == true)
			{
				MainArea.SetTerrainType("Roman\\RomanForestFloor21_df");
				AddEdgeDecoration("TreeRomanPine", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Roman Country") == true)
			{
				MainArea.SetTerrainType("Roman\\RomanCountryForestFloor01_df");
				AddEdgeDecoration("TreeRomanSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Indian Marsh") == true)
			{
				MainArea.SetTerrainType("Indian\\ForestFloor01_df");
				AddEdgeDecoration("TreeIndianPalm", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Indian Rocky") == true)
			{
				MainArea.SetTerrainType("Indian\\ForestFloor02_df");
				AddEdgeDecoration("TreeIndianTeak", RandInt(1, 2));
			}
			else	// Greek default
			{
				MainArea.SetTerrainType("Greek\\forestfloor11_df");
				AddEdgeDecoration("TreeGreekPine", RandInt(1, 2));
				if (RandInt(0, 1) == 0)
					AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
				else
					AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
	}

	/// <summary>
	/// Uses the same region table as DeerHuntingArea, but the caller supplies the animal type. It
	/// has no Indian Marsh or Indian Rocky branch, so those names take the Greek default here.
	/// </summary>
	public class GenericHuntingArea : HuntingArea
	{
		public GenericHuntingArea(string regionName, string huntableName, int count) : base("Greek\\forestfloor11_df", huntableName)
		{
			NumAnimals = count;

			if (NoCaseCompare(regionName, "Greek Inland") == true)
			{
				MainArea.SetTerrainType("Greek\\forestfloor21_df");
				AddEdgeDecoration("TreeGreekOak", RandInt(1, 2));
				if (RandInt(0, 1) == 0)
					AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
				else
					AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
			else if (NoCaseCompare(regionName, "Celtic Alps") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor41_df");
				AddEdgeDecoration("TreeCeltAlpPine", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Valley") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor44_df");
				AddEdgeDecoration("TreeCeltMaple", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Shore") == true)
			{
				MainArea.SetTerrainType("Celt\\forestfloor47_df");
				AddEdgeDecoration("TreeCeltBeech", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Sand") == true)
			{
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Marsh") == true)
			{
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Egyptian Rock") == true)
			{
				MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
				AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Persian Rock") == true)
			{
				MainArea.SetTerrainType("Persian\\PersianRock_ForestFloor_df");
				AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Minoan Crete") == true)
			{
				MainArea.SetTerrainType("Minoan\\forestfloor51_df");
				AddEdgeDecoration("TreeMinoanOlive", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Persian Valley") == true)
			{
				MainArea.SetTerrainType("Persian\\PersianValley_ForestFloor_df");
				AddEdgeDecoration("TreePersianSycamore", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Celtic Autumn") == true)
			{
				MainArea.SetTerrainType("Celeste\\AutumnForestFloor44_df");
				AddEdgeDecoration("TreeAutumnMaple", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Northern Tundra") == true)
			{
				MainArea.SetTerrainType("Celt\\TundraForestFloor51_df");
				AddEdgeDecoration("TreeTundraWillow", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Roman Inland") == true)
			{
				MainArea.SetTerrainType("Roman\\RomanForestFloor21_df");
				AddEdgeDecoration("TreeRomanPine", RandInt(1, 2));
			}
			else if (NoCaseCompare(regionName, "Roman Country") == true)
			{
				MainArea.SetTerrainType("Roman\\RomanCountryForestFloor01_df");
				AddEdgeDecoration("TreeRomanSycamore", RandInt(1, 2));
			}
			else	// Greek default
			{
				MainArea.SetTerrainType("Greek\\forestfloor11_df");
				AddEdgeDecoration("TreeGreekPine", RandInt(1, 2));
				if (RandInt(0, 1) == 0)
					AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
				else
					AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
	}

} // end of RMScript class
