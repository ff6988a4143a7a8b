/*
 * Exercises the booster screen opened by tapping the farm or mine. Tap routes a click through the
 * scene manager and returns the screen; WithBooster writes a running or finished booster into the
 * first save slot. Tests buy the N and V kinds, wait on the engine clock, collect, and check the
 * refusals for gold, event data, space, a running booster and full storage.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StrengthenTests
{
	/// <summary>
	/// Unit serials passed to the scene click, not building types.
	/// </summary>
	private const int Farm = 2;
	private const int Mine = 3;

	private static UI_Strengthen Tap(int unit)
	{
		Main.SceneManager.OnBuildClick(unit);
		return Main.UIManager.UIStrengthen;
	}

	private static JsonObject WithBooster(string kind, ushort effect, ushort minutes, double endTime)
	{
		JsonObject state = TestGame.State();
		// The end-time key is built from the kind, giving _N_Buff_EndTime or _V_Buff_EndTime;
		// values below the start clock's 46370.5 are already over.
		state["SaveData"]["Build_BuffS"][0] = JsonNode.Parse("{\"Serial\": 1002, \"Index\": 1, \"Effect\": " + effect + ", \"EffectTime\": " + minutes + ", \"_" + kind + "_Buff_EndTime\": " + endTime + "}");
		return state;
	}

	[Fact]
	public void BuyWaitAndCollect()
	{
		TestGame.Start();
		UI_Strengthen ui = Tap(Farm);
		Assert.Equal("Harvest booster", TestGame.Text("Strengthen_Title_Lbl"));
		Assert.Equal("Farm  Level3", TestGame.Text("Strengthen_Info_Lbl"));
		Assert.Equal("38", TestGame.Text("NBtn_Pur_Lbl"));
		Assert.Equal("90", TestGame.Text("VBtn_Pur_Lbl"));
		Assert.Equal("02:00:00", TestGame.Text("NBtn_Timer_Lbl"));
		Assert.Equal("120", TestGame.Text("NBtn_Icon_Lbl"));
		Assert.Equal("480", TestGame.Text("VBtn_Icon_Lbl"));

		TestGame.Click("NBtn");
		// The purchase sends 005-009 with the slot, serial 1002 and the 38 price, and gold drops
		// to 462.
		Assert.Equal(new object[] { (byte)0, 1, 1002, 38 }, TestGame.Request("005-009").Fields);
		Assert.Equal(462, Main.SaveData.Gold);
		Assert.False(ui.Opened);

		// Tapping during a running booster shows its countdown; clicking then only keeps the
		// screen open.
		Tap(Farm);
		Engine.Wait(1);
		Assert.Equal("01:59:59", TestGame.Text("NBtn_Timer_Lbl"));
		TestGame.Click("NBtn");
		Assert.True(ui.Opened);

		Engine.Wait(120 * 60);
		Assert.Equal("GET!!", TestGame.Text("NBtn_Timer_Lbl"));
		Assert.Equal("Keeping...", TestGame.Text("NBtn_Pur_Lbl"));
		TestGame.Click("NBtn");
		// Two hours of the N booster yield 120 food, giving 3120.
		Assert.Equal(3120, Main.SaveData.Food);
		Assert.Equal(new object[] { 1, 1002 }, TestGame.Request("005-010").Fields);
		Assert.Equal(-1, Main.SaveData.Find_BuildBuffInfoS(1002));
		Assert.False(ui.Opened);
	}

	[Fact]
	public void BackAndBackgroundClose()
	{
		TestGame.Start();
		UI_Strengthen ui = Tap(Mine);
		Assert.Equal("Mine  Level2", TestGame.Text("Strengthen_Info_Lbl"));
		TestGame.Click("Back_Btn");
		Assert.False(ui.Opened);
		Tap(Mine);
		TestGame.Click("SSprite_BBG");
		Assert.False(ui.Opened);
	}

	[Theory]
	[InlineData("Gold", "10", "Not enough Diamonds")]
	[InlineData("Discount", "[0, 0, 0]", "DATA error")]
	[InlineData("Slots", "[{\"Serial\": 9}, {\"Serial\": 8}]", "There is NO SPACE")]
	public void PurchaseRefusals(string what, string value, string message)
	{
		JsonObject state = TestGame.State();
		if (what == "Gold")
			state["SaveData"]["Gold"] = JsonNode.Parse(value);
		else if (what == "Discount")
			state["Events"]["14"]["Discount"] = JsonNode.Parse(value);
		else
			state["SaveData"]["Build_BuffS"] = JsonNode.Parse(value);
		TestGame.Start(state);
		Tap(Farm);
		TestGame.Click("NBtn");
		Assert.Equal(message, TestGame.Text("Lbl_Message"));
		Assert.Null(TestGame.Request("005-009"));
	}

	[Fact]
	public void WithoutTheEventThePriceIsTheTables()
	{
		JsonObject state = TestGame.State();
		// The event ended before the clock, so the table prices 50 and 120 apply instead of 38 and
		// 90.
		state["Events"]["14"]["End_Time"] = 46370.0;
		TestGame.Start(state);
		Tap(Farm);
		Assert.Equal("50", TestGame.Text("NBtn_Pur_Lbl"));
		Assert.Equal("120", TestGame.Text("VBtn_Pur_Lbl"));
	}

	[Fact]
	public void TheOtherKindIsRefusedWhileOneRuns()
	{
		TestGame.Start(WithBooster("N", 20, 120, 46370.6));
		Tap(Farm);
		TestGame.Click("VBtn");
		// A running N booster blocks buying V on the same building.
		Assert.Equal("You have to wait until one program finished.", TestGame.Text("Lbl_Message"));
		Assert.Null(TestGame.Request("005-009"));
	}

	[Fact]
	public void YieldCountsWholeHoursOnly()
	{
		TestGame.Start(WithBooster("V", 20, 90, 46370.4));
		Tap(Farm);
		Assert.Equal("GET!!", TestGame.Text("VBtn_Timer_Lbl"));
		// 90 minutes count as one hour: 60 food, not 90.
		Assert.Equal("60", TestGame.Text("VBtn_Icon_Lbl"));
		TestGame.Click("VBtn");
		Assert.Equal(3060, Main.SaveData.Food);
	}

	[Fact]
	public void FullStorageRefusesTheCollection()
	{
		JsonObject state = WithBooster("N", 20, 120, 46370.4);
		state["SaveData"]["Food"] = 10000;
		TestGame.Start(state);
		Tap(Farm);
		TestGame.Click("NBtn");
		Assert.Equal("Food storage has full.", TestGame.Text("Lbl_Message"));
		Assert.Null(TestGame.Request("005-010"));
		// A refused collection leaves the booster in slot 0 to be collected later.
		Assert.Equal(0, Main.SaveData.Find_BuildBuffInfoS(1002));
	}
}
