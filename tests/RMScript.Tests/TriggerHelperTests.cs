/*
 * Checks that RMScript's trigger helpers each append one effect or condition, in call order, to
 * the trigger RandomMap currently targets. Each entry is compared through its ToString text.
 */
using Xunit;

public class TriggerHelperTests
{
	[Fact]
	public void Helpers_AddTheirEffectOrConditionToTheCurrentTrigger()
	{
		RMScript script = Map.Start();
		int first = RandomMap.CreateTrigger("first", true, false);
		RandomMap.CreateTrigger("second", true, false);
		// Switching back makes first the target; the check that second stays empty shows the
		// helpers never wrote to the later-created trigger.
		RandomMap.SwitchToTrigger(first);

		script.TriggerEffect_Convert(12, 6);
		script.TriggerEffect_ArmyMove(2, 5, "1,0,2", "true", 9);
		// PopCapAddition shows up as field 7, and the helper records Relativity as Absolute.
		script.TriggerEffect_ModifyProtounit(1, "Eg_Bldg_Market", RMScript.ModifyProtoUnitFields.PopCapAddition, 200.0f);
		script.TriggerCondition_UnitsInAreaOfPosition("1,0,2", 3, "Military", 15.0f, ">=", 1);
		script.TriggerCondition_ArmyDistanceToPoint(2, 5, "1,0,2", "<", 10.0f);

		Trigger trigger = Map.Trigger("first");
		Assert.Empty(Map.Trigger("second").Effects);
		Assert.Equal("Convert (SrcObject: 12; PlayerID: 6)", trigger.Effects[0].ToString());
		Assert.Equal("Army Move (SrcArmy: 2:5; DstPoint: 1,0,2; AttackMove: true; EventID: 9)", trigger.Effects[1].ToString());
		Assert.Equal("Modify ProtoUnit (PlayerID: 1; ProtoUnit: Eg_Bldg_Market; Field: 7; Delta: 200; Relativity: Absolute)", trigger.Effects[2].ToString());
		Assert.Equal("Units in Area of Position (Position: 1,0,2; PlayerID: 3; UnitType: Military; Distance: 15; Oper: >=; Count: 1)", trigger.Conditions[0].ToString());
		Assert.Equal("Army Distance to Point (SrcArmy: 2:5; DstPoint: 1,0,2; Oper: <; Distance: 10)", trigger.Conditions[1].ToString());
	}

	[Fact]
	public void DestroyAllUnits_AddsTheUnitsEffect_NotTheBuildingsOne()
	{
		RMScript script = Map.Start();
		RandomMap.CreateTrigger("destroy", true, false);

		// The units and buildings effects differ only in name and player; each helper must add its
		// own effect, in call order.
		script.TriggerEffect_PlayerDestroyAllUnits(2);
		script.TriggerEffect_PlayerDestroyAllBuildings(4);

		Assert.Equal("Player Destroy All Units (Player: 2)", Map.Trigger("destroy").Effects[0].ToString());
		Assert.Equal("Player Destroy All Buildings (Player: 4)", Map.Trigger("destroy").Effects[1].ToString());
	}
}
