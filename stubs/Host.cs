// Stand-in for the game's map-generator engine: the host program that runs the map script in its
// place. It reads the scenario settings file named on its command line, creates RMScript, calls
// its Main() and prints what the script built.
using System;
using System.IO;
using System.Linq;

namespace RM
{
	public static class Host
	{
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: dotnet run --project src -- <scenario.json>");
				return 2;
			}
			Scenario scenario;
			try
			{
				scenario = Scenario.Load(args[0]);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("cannot read the scenario file " + args[0] + ": " + e.Message);
				return 1;
			}
			Engine.Start(scenario);
			new RMScript().Main();
			Print(Console.Out);
			return 0;
		}

		public static void Print(TextWriter output)
		{
			output.WriteLine("map: " + Engine.Text(Engine.MapX, "x", Engine.MapZ) + " m, mix " + Engine.Mix + ", elevation " + Engine.Elevation + ", status \"" + Engine.StatusText + "\" " + Engine.Text(Engine.StatusProgress));

			output.WriteLine("areas built:");
			foreach (Area area in Engine.Areas.Where(a => a.Built))
			{
				output.WriteLine("  " + area.Name + " at " + Engine.Text(area.X, area.Z) + ", size " + Engine.Text(area.Size) + ", classes [" + string.Join(", ", area.Classes.Select(c => c.Name)) + "]");
				output.WriteLine("      " + string.Join(", ", area.Settings.Select(s => s.Key + "=" + s.Value).Concat(area.Influences)));
				if (area.Constraints.Count > 0)
					output.WriteLine("      constraints: " + string.Join("; ", area.Constraints));
			}

			output.WriteLine("objects placed:");
			foreach (ObjectDef def in Engine.ObjectDefs.Where(d => d.Placed.Count > 0))
			{
				output.WriteLine("  " + def.Name + " [" + string.Join(", ", def.Classes.Select(c => c.Name)) + "]" + (def.Constraints.Count > 0 ? " constraints: " + string.Join("; ", def.Constraints) : ""));
				output.WriteLine("      " + string.Join("; ", def.Placed.Select(id => Engine.Units[id - 1]).Select(u => "unit " + u.ID + " " + u.Proto + " of player " + u.Owner + " at " + Engine.Text(u.X, u.Z))));
			}

			output.WriteLine("groupings placed:");
			foreach (Grouping grouping in Engine.Groupings.Where(g => g.Placed.Count > 0))
				output.WriteLine("  " + grouping.Name + " (" + grouping.GroupingName + "): " + string.Join("; ", grouping.Placed.Select(p => "player " + p.Owner + " at " + Engine.Text(p.X, p.Z))));

			output.WriteLine("armies:");
			foreach (Army army in Engine.Armies)
				output.WriteLine("  " + army.ID + " " + army.Name + " of player " + army.Owner + (army.Defs.Count > 0 ? ": " + string.Join(", ", army.Defs) + ", units " + string.Join(" ", army.Units) : ""));

			output.WriteLine("triggers:");
			foreach (Trigger trigger in Engine.Triggers)
			{
				string flags = (trigger.Active ? "active" : "inactive") + (trigger.RunImmediately ? ", run immediately" : "") + (trigger.Loop ? ", loop" : "") + (trigger.Priority != 0 ? ", priority " + trigger.Priority : "") + (trigger.Option1 || trigger.Option2 ? ", options " + Engine.Text(trigger.Option1, trigger.Option2) : "");
				output.WriteLine("  " + trigger.ID + " " + trigger.Name + " (" + flags + ")");
				foreach (TriggerPart condition in trigger.Conditions)
					output.WriteLine("      if " + condition);
				foreach (TriggerPart effect in trigger.Effects)
					output.WriteLine("      do " + effect);
			}

			output.WriteLine("info:");
			foreach (string line in Engine.InfoLines)
				output.WriteLine("  " + line);
		}
	}
}
