// Stand-in for the game's map-generator engine, which can't be had here. It is not the engine:
// it keeps no terrain and enforces no constraint. It records what the script asks for in Engine
// (Engine.cs), places areas, objects and groupings at plain positions, and the host (Host.cs)
// prints the record.
using System;
using System.Collections.Generic;

namespace RM
{
	public enum GroupingRotationType
	{
		normalToTerrainAndRandomRotateAroundNormal,
	}

	public enum ElevationType
	{
		ELEVATION_NONE,
		ELEVATION_HILLS,
		ElevationPeak,
	}

	/// <summary>
	/// The engine's side of a map script: the script derives from it and the engine calls Main.
	/// </summary>
	public abstract class RandomMap
	{
		public abstract void Main();

		// Map
		public static void SetMapSize(float xMeters, float zMeters)
		{
			Engine.MapX = xMeters;
			Engine.MapZ = zMeters;
		}
		public static void SetMapElevationParameters(ElevationType type, float frequency, int octaves, float persistence, float variation)
		{
			Engine.Elevation = Engine.Text(type, frequency, octaves, persistence, variation);
		}
		public static void InitializeAsLandWithMix(string mix, float xScale, float zScale)
		{
			Engine.Mix = mix;
		}
		public static void SetSkipBeautify(bool skip)
		{
			Engine.SkipBeautify = skip;
		}
		public static void SetStatusText(string text, float progress)
		{
			Engine.StatusText = text;
			Engine.StatusProgress = progress;
		}
		public static void Info(string text)
		{
			Engine.InfoLines.Add(text);
		}

		// Measures: a fraction is a share of the map's side (or, for areas, of its surface); a tile
		// is Engine.TileMeters by Engine.TileMeters.
		public static float XFractionToMeters(float fraction) { return fraction * Engine.MapX; }
		public static float ZFractionToMeters(float fraction) { return fraction * Engine.MapZ; }
		public static float XMetersToFraction(float meters) { return meters / Engine.MapX; }
		public static float ZMetersToFraction(float meters) { return meters / Engine.MapZ; }
		public static float AreaTilesToFraction(int tiles) { return tiles * Engine.TileMeters * Engine.TileMeters / (Engine.MapX * Engine.MapZ); }
		public static float XTilesToFraction(int tiles) { return tiles * Engine.TileMeters / Engine.MapX; }

		// Random: both ends are included.
		public static int RandInt(int min, int max) { return Engine.Rng.Next(min, max + 1); }
		public static float RandFloat(float min, float max) { return min + (float)Engine.Rng.NextDouble() * (max - min); }

		// Players: slot 0 is gaia.
		public static int cNumberPlayers { get { return Engine.Scenario.Players.Count; } }
		public static bool IsPlayerHuman(int player) { return Engine.Player(player).Type == "human"; }
		public static bool IsPlayerSpectator(int player) { return Engine.Player(player).Type == "spectator"; }
		public static float PlayerLocXFraction(int player) { return Engine.Player(player).X; }
		public static float PlayerLocZFraction(int player) { return Engine.Player(player).Z; }
		public static string PlayerCivName(int player) { return Engine.Player(player).Civ; }

		// Areas
		public static Area FindArea(string name)
		{
			return Engine.Areas.FindLast(a => a.Built && a.Name == name);
		}
		public static void BuildAllAreas()
		{
			foreach (Area area in Engine.Areas.ToArray())
				if (!area.Built)
					area.Build();
		}

		public static bool NoCaseCompare(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		// Scenario data
		public static int VariableGet(string name, int defaultValue)
		{
			return Engine.Scenario.Variables.TryGetValue(name, out System.Text.Json.JsonElement value) ? int.Parse(value.ToString()) : defaultValue;
		}
		public static string VariableGet(string name, string defaultValue)
		{
			return Engine.Scenario.Variables.TryGetValue(name, out System.Text.Json.JsonElement value) ? value.ToString() : defaultValue;
		}
		public static int cNumberExternalObjects { get { return Engine.Scenario.ExternalObjects.Count; } }
		public static string ExternObjGetArea(int i) { return Engine.Scenario.ExternalObjects[i].Area; }
		public static int ExternObjGetTeam(int i) { return Engine.Scenario.ExternalObjects[i].Team; }
		public static string ExternObjGetData(int i) { return Engine.Scenario.ExternalObjects[i].Data; }
		public static bool ExternObjGetForceToCenter(int i) { return Engine.Scenario.ExternalObjects[i].ForceToCenter; }
		public static string ExternObjGetType(int i) { return Engine.Scenario.ExternalObjects[i].Type; }
		public static string ExternObjGetName(int i) { return Engine.Scenario.ExternalObjects[i].Name; }
		public static int ExternObjGetCount(int i) { return Engine.Scenario.ExternalObjects[i].Count; }
		public static bool ExternObjGetUseQuestTargetIndicator(int i) { return Engine.Scenario.ExternalObjects[i].UseQuestTargetIndicator; }
		public static GroupingRotationType ExternObjGetGroupingRotationType(int i) { return Engine.Scenario.ExternalObjects[i].GroupingRotationType; }
		public static bool ExternObjGetGroupingRotateUnitOrientations(int i) { return Engine.Scenario.ExternalObjects[i].RotateUnitOrientations; }

		// Triggers: the new trigger becomes the current one.
		public static int CreateTrigger(string name, bool active, bool runImmediately)
		{
			return CreateTrigger(name, active, runImmediately, false);
		}
		public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop)
		{
			Engine.Current = new Trigger(Engine.Triggers.Count, name, active, runImmediately, loop);
			Engine.Triggers.Add(Engine.Current);
			return Engine.Current.ID;
		}
		public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop, int priority, bool option1, bool option2)
		{
			int id = CreateTrigger(name, active, runImmediately, loop);
			Engine.Current.Priority = priority;
			Engine.Current.Option1 = option1;
			Engine.Current.Option2 = option2;
			return id;
		}
		public static void SwitchToTrigger(int id) { Engine.Current = Engine.Triggers[id]; }
		public static void SetTriggerActive(bool active) { Engine.Current.Active = active; }
		public static void SetTriggerPriority(int priority) { Engine.Current.Priority = priority; }
		public static void SetTriggerRunImmediately(bool runImmediately) { Engine.Current.RunImmediately = runImmediately; }

		// Effects and conditions: the setters act on the current trigger's last one.
		public static void AddTriggerEffect(string name) { Engine.Current.Effects.Add(new TriggerPart(name)); }
		public static void SetTriggerEffectParam(string name, string value, bool modify) { Engine.Current.Effects[^1].Params[name] = value; }
		public static void SetTriggerEffectParamInt(string name, int value, bool modify) { SetTriggerEffectParam(name, Engine.Text(value), modify); }
		public static void SetTriggerEffectParamFloat(string name, float value, bool modify) { SetTriggerEffectParam(name, Engine.Text(value), modify); }
		public static void SetTriggerEffectParamArmy(string name, int player, int army, bool modify) { SetTriggerEffectParam(name, Engine.Text(player) + ":" + Engine.Text(army), modify); }
		public static void SetTriggerEffectParamUnit(string name, int unit, bool modify) { SetTriggerEffectParam(name, Engine.Text(unit), modify); }
		public static void AddTriggerCondition(string name) { Engine.Current.Conditions.Add(new TriggerPart(name)); }
		public static void SetTriggerConditionParam(string name, string value, bool modify) { Engine.Current.Conditions[^1].Params[name] = value; }
		public static void SetTriggerConditionParamInt(string name, int value, bool modify) { SetTriggerConditionParam(name, Engine.Text(value), modify); }
		public static void SetTriggerConditionParamFloat(string name, float value, bool modify) { SetTriggerConditionParam(name, Engine.Text(value), modify); }
		public static void SetTriggerConditionParamArmy(string name, int player, int army, bool modify) { SetTriggerConditionParam(name, Engine.Text(player) + ":" + Engine.Text(army), modify); }

		// Armies and units
		public static int CreateArmy(int player, string name)
		{
			Army army = new Army(Engine.Armies.Count + 1, player, name);
			Engine.Armies.Add(army);
			return army.ID;
		}
		public static void AddUnitsToArmy(int player, int armyID, int objectDefID)
		{
			Army army = Engine.Armies[armyID - 1];
			ObjectDef def = Engine.ObjectDefs[objectDefID];
			army.Defs.Add(def.Name);
			foreach (int unitID in def.Placed)
				if (Engine.Units[unitID - 1].Owner == player)
					army.Units.Add(unitID);
		}
		public static void GetUnitPosition(int unitID, out float x, out float z)
		{
			bool known = unitID > 0 && unitID <= Engine.Units.Count;
			x = known ? Engine.Units[unitID - 1].X : -1.0f;
			z = known ? Engine.Units[unitID - 1].Z : -1.0f;
		}
		public static string GetTriggerLocationString(float x, float z)
		{
			return Engine.Text(x) + ",0," + Engine.Text(z);
		}
	}

	public class Class
	{
		public string Name;
		public Class(string name) { Name = name; }
	}

	/// <summary>
	/// Recorded with its rule as text; nothing enforces it.
	/// </summary>
	public class Constraint
	{
		public string Name;
		public string Rule;
		public float BufferDistance;
		public Constraint(string name, string rule) { Name = name; Rule = rule; }
		public void SetBufferDistance(float distance) { BufferDistance = distance; }
		public override string ToString() { return Name + " (" + Rule + ")"; }
	}
	public class EdgeDistanceConstraint : Constraint
	{
		public EdgeDistanceConstraint(string name, Area area, float distance) : base(name, Engine.Text("edge of", area?.Name, ">=", distance)) { }
	}
	public class EdgeMaxDistanceConstraint : Constraint
	{
		public EdgeMaxDistanceConstraint(string name, Area area, float distance) : base(name, Engine.Text("edge of", area?.Name, "<=", distance)) { }
	}
	public class AreaMaxDistanceConstraint : Constraint
	{
		public AreaMaxDistanceConstraint(string name, Area area, float distance) : base(name, Engine.Text("area", area?.Name, "<=", distance)) { }
	}
	public class ClassDistanceConstraint : Constraint
	{
		public ClassDistanceConstraint(string name, Class cls, float distance) : base(name, Engine.Text("class", cls?.Name, ">=", distance)) { }
	}
	public class TypeDistanceConstraint : Constraint
	{
		public TypeDistanceConstraint(string name, string type, float distance) : base(name, Engine.Text("type", type, ">=", distance)) { }
	}
	public class TerrainDistanceConstraint : Constraint
	{
		public TerrainDistanceConstraint(string name, string terrain, bool passable, float distance) : base(name, Engine.Text("terrain", terrain, passable, ">=", distance)) { }
	}
	public class TerrainMaxDistanceConstraint : Constraint
	{
		public TerrainMaxDistanceConstraint(string name, string terrain, bool passable, float distance) : base(name, Engine.Text("terrain", terrain, passable, "<=", distance)) { }
	}
	public class BoxConstraint : Constraint
	{
		public BoxConstraint(string name, float x1, float z1, float x2, float z2) : base(name, Engine.Text("box", x1, z1, x2, z2)) { }
	}

	/// <summary>
	/// Every setting is recorded by name. Build places the area at its player's start, its location
	/// or a random spot, with a size between SetSize's min and max (fractions of the map's surface).
	/// </summary>
	public class Area
	{
		public string Name;
		public Dictionary<string, string> Settings = new Dictionary<string, string>();
		public List<string> Influences = new List<string>();
		public List<Class> Classes = new List<Class>();
		public List<Constraint> Constraints = new List<Constraint>();
		public bool Built;
		public float X = -1.0f;
		public float Z = -1.0f;
		public float Size;
		bool m_HasLocation;
		int m_StartOfPlayer = -1;
		float m_MinSize;
		float m_MaxSize;

		public Area(string name)
		{
			Name = name;
			Engine.Areas.Add(this);
		}

		void Set(string name, params object[] values) { Settings[name] = Engine.Text(values); }

		public void SetSize(float min, float max) { m_MinSize = min; m_MaxSize = max; Set("Size", min, max); }
		public void SetLocation(float x, float z) { X = x; Z = z; m_HasLocation = true; Set("Location", x, z); }
		public void GetLocation(ref float x, ref float z) { x = X; z = Z; }
		public void SetCoherence(float coherence) { Set("Coherence", coherence); }
		public void SetSmoothDistance(int distance) { Set("SmoothDistance", distance); }
		public void SetWarnFailure(bool warn) { Set("WarnFailure", warn); }
		public void SetTerrainType(string type) { Set("TerrainType", type); }
		public void SetMix(string mix) { Set("Mix", mix); }
		public void SetWaterType(string type) { Set("WaterType", type); }
		public void SetForestType(string type) { Set("ForestType", type); }
		public void SetForestDensity(float density) { Set("ForestDensity", density); }
		public void SetForestClumpiness(float clumpiness) { Set("ForestClumpiness", clumpiness); }
		public void SetForestUnderbrush(float underbrush) { Set("ForestUnderbrush", underbrush); }
		public void SetBaseHeight(float height) { Set("BaseHeight", height); }
		public void SetHeightBlend(int blend) { Set("HeightBlend", blend); }
		public void SetElevationType(ElevationType type) { Set("ElevationType", type); }
		public void SetElevationRelative(bool relative) { Set("ElevationRelative", relative); }
		public void SetElevationEdgeFalloffDist(float distance) { Set("ElevationEdgeFalloffDist", distance); }
		public void SetElevationNoiseParams(float frequency, int octaves, float persistence, float variation, float bias) { Set("ElevationNoise", frequency, octaves, persistence, variation, bias); }
		public void SetMinBlobs(int count) { Set("MinBlobs", count); }
		public void SetMaxBlobs(int count) { Set("MaxBlobs", count); }
		public void SetMinBlobDistance(float distance) { Set("MinBlobDistance", distance); }
		public void SetMaxBlobDistance(float distance) { Set("MaxBlobDistance", distance); }
		public void SetBlobParams(int minBlobs, int maxBlobs, float minDistance, float maxDistance) { Set("BlobParams", minBlobs, maxBlobs, minDistance, maxDistance); }
		public void SetCliffType(string type) { Set("CliffType", type); }
		public void SetCliffEdge(int count, float size, float variance, float spacing, int mapEdge) { Set("CliffEdge", count, size, variance, spacing, mapEdge); }
		public void SetCliffHeight(float height, float variance, float ramp, bool clampHighEdgeOnRamp) { Set("CliffHeight", height, variance, ramp, clampHighEdgeOnRamp); }
		public void SetConstraintBufferParameters(float distance, float min, float max) { Set("ConstraintBuffer", distance, min, max); }
		public void AddInfluencePoint(float x, float z) { Influences.Add(Engine.Text("point", x, z)); }
		public void AddInfluenceSegment(float x1, float z1, float x2, float z2) { Influences.Add(Engine.Text("segment", x1, z1, x2, z2)); }
		public void AddToClass(Class cls) { Classes.Add(cls); }
		public void AddConstraint(Constraint constraint) { Constraints.Add(constraint); }
		public void SetAsPlayersArea(int player) { Set("PlayersArea", player); }
		public void SetToPlayerLoc(int player) { m_StartOfPlayer = player; Set("PlayerLoc", player); }
		public void SetQuest(bool quest) { Set("Quest", quest); }

		/// <summary>
		/// False, and not built, where the location lies off the map.
		/// </summary>
		public bool Build()
		{
			float x = m_HasLocation ? X : RandomMap.RandFloat(0.0f, 1.0f);
			float z = m_HasLocation ? Z : RandomMap.RandFloat(0.0f, 1.0f);
			if (m_StartOfPlayer >= 0)
			{
				x = RandomMap.PlayerLocXFraction(m_StartOfPlayer);
				z = RandomMap.PlayerLocZFraction(m_StartOfPlayer);
			}
			// This stub checks only that the point lies on the map: the area's constraints,
			// classes, blob and cliff settings are recorded but never tested, so Build fails for
			// no other reason, while the game's engine can fail to fit an area, which is what
			// SetWarnFailure reports.
			if (!Engine.OnMap(x, z))
				return false;
			X = x;
			Z = z;
			Size = RandomMap.RandFloat(m_MinSize, m_MaxSize);
			Built = true;
			return true;
		}

		/// <summary>
		/// A random spot inside the built area, taken as a disc of its size.
		/// </summary>
		internal void RandomSpot(out float xFraction, out float zFraction)
		{
			double radius = Math.Sqrt(Size * Engine.MapX * Engine.MapZ / Math.PI) * Math.Sqrt(RandomMap.RandFloat(0.0f, 1.0f));
			double angle = RandomMap.RandFloat(0.0f, 2.0f * (float)Math.PI);
			xFraction = X + (float)(Math.Cos(angle) * radius) / Engine.MapX;
			zFraction = Z + (float)(Math.Sin(angle) * radius) / Engine.MapZ;
		}
	}

	/// <summary>
	/// What ObjectDef and Grouping share: classes, constraints, distances and the choice of target.
	/// Each copy goes to its target moved by a random distance between the min and max distance
	/// (meters), in a random direction.
	/// </summary>
	public abstract class Placeable
	{
		public string Name;
		public List<Class> Classes = new List<Class>();
		public List<Constraint> Constraints = new List<Constraint>();
		public float MinDistance;
		public float MaxDistance;

		public void AddToClass(Class cls) { Classes.Add(cls); }
		public void AddConstraint(Constraint constraint) { Constraints.Add(constraint); }
		public void SetMinDistance(float distance) { MinDistance = distance; }
		public void SetMaxDistance(float distance) { MaxDistance = distance; }

		protected abstract void PlaceOne(int player, float xMeters, float zMeters);

		public int PlaceAtLoc(int player, float xFraction, float zFraction, int count)
		{
			return Engine.OnMap(xFraction, zFraction) ? Place(player, null, xFraction, zFraction, count) : 0;
		}
		public int PlaceInArea(int player, Area area, int count)
		{
			return area != null && area.Built ? Place(player, area, 0.0f, 0.0f, count) : 0;
		}
		public int PlaceAtAreaLoc(int player, Area area, int count)
		{
			return area != null && area.Built ? Place(player, null, area.X, area.Z, count) : 0;
		}

		int Place(int player, Area randomSpotIn, float xFraction, float zFraction, int count)
		{
			// Every copy is placed and the count is returned whatever the constraints say, because
			// this stub records constraints without testing them; the game's engine places only
			// copies that meet the constraints.
			for (int i = 0; i < count; i++)
			{
				if (randomSpotIn != null)
					randomSpotIn.RandomSpot(out xFraction, out zFraction);
				double angle = RandomMap.RandFloat(0.0f, 2.0f * (float)Math.PI);
				float distance = RandomMap.RandFloat(MinDistance, MaxDistance);
				PlaceOne(player, RandomMap.XFractionToMeters(xFraction) + (float)Math.Cos(angle) * distance, RandomMap.ZFractionToMeters(zFraction) + (float)Math.Sin(angle) * distance);
			}
			return Math.Max(count, 0);
		}
	}

	/// <summary>
	/// Each copy places every item: its count of units, each within its cluster distance.
	/// </summary>
	public class ObjectDef : Placeable
	{
		public int mID;
		public List<(string Proto, int Count, float ClusterDistance)> Items = new List<(string, int, float)>();
		public List<int> Placed = new List<int>();
		public bool CreateHerd;
		public string QuestTargetIndicator;

		public ObjectDef(string name)
		{
			Name = name;
			mID = Engine.ObjectDefs.Count;
			Engine.ObjectDefs.Add(this);
		}

		/// <summary>
		/// Fails for an item without a proto name.
		/// </summary>
		public bool AddItem(string proto, int count, float clusterDistance)
		{
			if (string.IsNullOrEmpty(proto))
				return false;
			Items.Add((proto, count, clusterDistance));
			return true;
		}
		public void SetCreateHerd(bool herd) { CreateHerd = herd; }
		public void SetQuestTargetIndicator(string effect) { QuestTargetIndicator = effect; }
		public int PlaceAtLoc(int player, float xFraction, float zFraction) { return PlaceAtLoc(player, xFraction, zFraction, 1); }

		protected override void PlaceOne(int player, float xMeters, float zMeters)
		{
			foreach ((string Proto, int Count, float ClusterDistance) item in Items)
			{
				for (int i = 0; i < item.Count; i++)
				{
					double angle = RandomMap.RandFloat(0.0f, 2.0f * (float)Math.PI);
					float distance = RandomMap.RandFloat(0.0f, item.ClusterDistance);
					Unit unit = new Unit(Engine.Units.Count + 1, player, item.Proto, xMeters + (float)Math.Cos(angle) * distance, zMeters + (float)Math.Sin(angle) * distance);
					Engine.Units.Add(unit);
					Placed.Add(unit.ID);
				}
			}
		}

		public int GetUnitPlacedOfPlayer(int player)
		{
			int index = Placed.FindIndex(id => Engine.Units[id - 1].Owner == player);
			return index < 0 ? -1 : Placed[index];
		}
		public int GetUnitPlaced(int index)
		{
			return index >= 0 && index < Placed.Count ? Placed[index] : -1;
		}
	}

	/// <summary>
	/// The grouping's own units live in its grouping file, which the stand-in doesn't have: each
	/// copy is recorded as an owner and a position.
	/// </summary>
	public class Grouping : Placeable
	{
		public string GroupingName;
		public bool PlaceOffMapOK;
		public GroupingRotationType? RotationType;
		public bool RotateUnitOrientations;
		public List<(int Owner, float X, float Z)> Placed = new List<(int, float, float)>();

		public Grouping(string name, string groupingName)
		{
			Name = name;
			GroupingName = groupingName;
			Engine.Groupings.Add(this);
		}

		public void SetGroupingPlaceOffMapOK(bool ok) { PlaceOffMapOK = ok; }
		public void SetRotationType(GroupingRotationType type) { RotationType = type; }
		public void SetRotateUnitOrientations(bool rotate) { RotateUnitOrientations = rotate; }

		protected override void PlaceOne(int player, float xMeters, float zMeters)
		{
			Placed.Add((player, xMeters, zMeters));
		}
	}
}
