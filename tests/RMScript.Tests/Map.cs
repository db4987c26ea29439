global using RM;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Xunit;

// The engine stand-in keeps its record in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a map on the Caravan Blitz scenario as the host does, and reaches the script's members
/// and the engine's record.
/// </summary>
static class Map
{
	public static Scenario Scenario()
	{
		return RM.Scenario.Load("caravan-blitz.json");
	}

	/// <summary>
	/// A new map on the scenario (changed by edit), a 400 m map and a script whose utility tables
	/// and classes are set up, as Main does before it calls the other helpers.
	/// </summary>
	public static RMScript Start(Action<Scenario> edit = null)
	{
		Scenario scenario = Scenario();
		edit?.Invoke(scenario);
		Engine.Start(scenario);
		RandomMap.SetMapSize(400.0f, 400.0f);
		RMScript script = new RMScript();
		script.UtilsGT_PreInit();
		Call(script, "createRandomMapClasses");
		return script;
	}

	/// <summary>
	/// Calls the script's method (private ones too) whose parameters take these arguments.
	/// </summary>
	public static object Call(object target, string name, params object[] args)
	{
		MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Single(m => m.Name == name && Fits(m.GetParameters(), args));
		try
		{
			return method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	static bool Fits(ParameterInfo[] parameters, object[] args)
	{
		return parameters.Length == args.Length && parameters.Zip(args).All(p => p.Second == null ? !p.First.ParameterType.IsValueType : p.First.ParameterType.IsInstanceOfType(p.Second));
	}

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	public static Trigger Trigger(string name)
	{
		return Engine.Triggers.Single(t => t.Name == name);
	}

	public static Area Area(string name)
	{
		return Engine.Areas.Single(a => a.Name == name);
	}

	/// <summary>
	/// The names of the parts, e.g. "Timer, Quest Var Check".
	/// </summary>
	public static string Names(System.Collections.Generic.List<TriggerPart> parts)
	{
		return string.Join(", ", parts.Select(p => p.Name));
	}

	/// <summary>
	/// A built area at a location, for the helpers that place into areas.
	/// </summary>
	public static Area Built(string name, float x, float z, float size)
	{
		Area area = new Area(name);
		area.SetLocation(x, z);
		area.SetSize(size, size);
		Assert.True(area.Build());
		return area;
	}
}
