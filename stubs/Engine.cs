// Stand-in for the game's map-generator engine: the scenario it reads and the record of what the
// script asked for. Engine.Start begins a new map; the host prints the record and tests read it.
global using RM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace RM.Vectors
{
}

namespace RM
{
	/// <summary>
	/// The scenario settings file (JSON): the seed, the player slots (slot 0 is gaia), the
	/// variables for VariableGet and the external objects for ExternObjGet*.
	/// </summary>
	public class Scenario
	{
		public int Seed { get; set; }
		public List<PlayerSlot> Players { get; set; } = new List<PlayerSlot>();
		public Dictionary<string, JsonElement> Variables { get; set; } = new Dictionary<string, JsonElement>();
		public List<ExternalObject> ExternalObjects { get; set; } = new List<ExternalObject>();

		public static Scenario Load(string path)
		{
			JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
			options.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
			return JsonSerializer.Deserialize<Scenario>(File.ReadAllText(path), options);
		}
	}

	/// <summary>
	/// Type is "human", "ai", "spectator" or "gaia"; X and Z are the start location in map fractions.
	/// </summary>
	public class PlayerSlot
	{
		public string Type { get; set; } = "ai";
		public string Civ { get; set; }
		public float X { get; set; }
		public float Z { get; set; }
	}

	public class ExternalObject
	{
		public string Area { get; set; }
		public int Team { get; set; }
		public string Type { get; set; }
		public string Name { get; set; }
		public string Data { get; set; }
		public int Count { get; set; }
		public bool ForceToCenter { get; set; }
		public bool UseQuestTargetIndicator { get; set; }
		public GroupingRotationType GroupingRotationType { get; set; }
		public bool RotateUnitOrientations { get; set; }
	}

	public class Unit
	{
		public int ID;
		public int Owner;
		public string Proto;
		public float X;
		public float Z;
		public Unit(int id, int owner, string proto, float x, float z) { ID = id; Owner = owner; Proto = proto; X = x; Z = z; }
	}

	public class Army
	{
		public int ID;
		public int Owner;
		public string Name;
		public List<string> Defs = new List<string>();
		public List<int> Units = new List<int>();
		public Army(int id, int owner, string name) { ID = id; Owner = owner; Name = name; }
	}

	/// <summary>
	/// An effect or a condition, with its parameters in the order they were first set.
	/// </summary>
	public class TriggerPart
	{
		public string Name;
		public OrderedDictionary<string, string> Params = new OrderedDictionary<string, string>();
		public TriggerPart(string name) { Name = name; }
		public override string ToString() { return Name + " (" + string.Join("; ", Params.Select(p => p.Key + ": " + p.Value)) + ")"; }
	}

	public class Trigger
	{
		public int ID;
		public string Name;
		public bool Active;
		public bool RunImmediately;
		public bool Loop;
		public int Priority;
		public bool Option1;
		public bool Option2;
		public List<TriggerPart> Conditions = new List<TriggerPart>();
		public List<TriggerPart> Effects = new List<TriggerPart>();
		public Trigger(int id, string name, bool active, bool runImmediately, bool loop) { ID = id; Name = name; Active = active; RunImmediately = runImmediately; Loop = loop; }
	}

	public static class Engine
	{
		/// <summary>
		/// A tile is 2 by 2 meters.
		/// </summary>
		public const float TileMeters = 2.0f;

		public static Scenario Scenario;
		public static Random Rng;
		public static float MapX;
		public static float MapZ;
		public static string Mix;
		public static string Elevation;
		public static bool SkipBeautify;
		public static string StatusText;
		public static float StatusProgress;
		public static List<string> InfoLines;
		public static List<Area> Areas;
		public static List<ObjectDef> ObjectDefs;
		public static List<Grouping> Groupings;
		public static List<Unit> Units;
		public static List<Army> Armies;
		public static List<Trigger> Triggers;
		public static Trigger Current;

		/// <summary>
		/// Forgets the last map and starts a new one on the scenario, its seed deciding every random
		/// choice.
		/// </summary>
		public static void Start(Scenario scenario)
		{
			Scenario = scenario;
			Rng = new Random(scenario.Seed);
			MapX = MapZ = 0.0f;
			Mix = Elevation = StatusText = null;
			SkipBeautify = false;
			StatusProgress = 0.0f;
			InfoLines = new List<string>();
			Areas = new List<Area>();
			ObjectDefs = new List<ObjectDef>();
			Groupings = new List<Grouping>();
			Units = new List<Unit>();
			Armies = new List<Army>();
			Triggers = new List<Trigger>();
			Current = null;
		}

		/// <summary>
		/// A slot the scenario doesn't name is an empty AI slot.
		/// </summary>
		public static PlayerSlot Player(int player)
		{
			return player >= 0 && player < Scenario.Players.Count ? Scenario.Players[player] : new PlayerSlot();
		}

		public static bool OnMap(float xFraction, float zFraction)
		{
			return xFraction >= 0.0f && xFraction <= 1.0f && zFraction >= 0.0f && zFraction <= 1.0f;
		}

		/// <summary>
		/// The values joined by spaces, numbers without culture and with at most two decimals
		/// (four below one).
		/// </summary>
		public static string Text(params object[] values)
		{
			return string.Join(" ", values.Select(v => v is float f ? f.ToString(Math.Abs(f) < 1.0f ? "0.####" : "0.##", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture)));
		}
	}
}
