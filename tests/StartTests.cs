/*
 * Covers game start-up and the shared time and save helpers. The first tests start the game and
 * check the managers, the server clock and the table data it loads; the rest call helpers directly
 * with fixed values and need no game.
 */
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartBuildsEveryManagerAndReadsTheState()
	{
		TestGame.Start();

		Assert.NotNull(Main.Instance);
		Assert.NotNull(Main.UIManager);
		Assert.NotNull(Main.TroopManager);
		Assert.Equal(10001, Main.SaveData.PlayerID);
		Assert.Equal(new DateTime(2026, 12, 14, 12, 0, 0), GlobalFunction.ServerDateTime);
		Assert.Equal(4, Main.SceneManager.DefancerList.Count);
		Assert.Equal(120, Main.TableManager.GetParm(206).N1);

		Main.UIManager.ShowGameUI(14);
		Assert.True(Main.UIManager.UIMessageBox.Opened);
	}

	[Fact]
	public void ServerTimeMovesWithTheEngineClock()
	{
		TestGame.Start();
		// The server clock advances with the engine clock: 90 seconds adds 1:30.
		Engine.Wait(90);
		Assert.Equal(new DateTime(2026, 12, 14, 12, 1, 30), GlobalFunction.ServerDateTime);
	}

	[Fact]
	public void TimeGapsAndFormats()
	{
		DateTime from = new DateTime(2026, 12, 14, 12, 0, 0);
		Assert.Equal(3725, GlobalFunction.DateTimeToTimeGapSecond(from, from.AddSeconds(3725)));
		Assert.Equal(-60, GlobalFunction.DateTimeToTimeGapSecond(from, from.AddMinutes(-1)));
		// Minute gaps are truncated, so 29 min 59 s gives 29.
		Assert.Equal(29, GlobalFunction.DateTimeToTimeGapMinute(from, from.AddSeconds(29 * 60 + 59)));
		Assert.Equal(172800, GlobalFunction.AfterAddDayToTimeGapSecond(from, 2));
		Assert.Equal("01:02:05", GlobalFunction.SecondToTimeString2(3725));
		// Hours are not wrapped at 24, and negative seconds show as zero.
		Assert.Equal("26:00:00", GlobalFunction.SecondToTimeString2(26 * 3600));
		Assert.Equal("00:00:00", GlobalFunction.SecondToTimeString2(-5));
		// Version parts are joined digit by digit: 1, 0, 8 gives 108.
		Assert.Equal(108, GlobalFunction.StringVersion_To_IntVersion("1.0.8"));
	}

	[Fact]
	public void DelphiDatesAreOleAutomationDates()
	{
		Assert.Equal(new DateTime(1899, 12, 30), 0.0.ToDateTime());
		// Day counts start from the OLE epoch; the .5 fraction is noon, and the conversion works
		// both ways.
		Assert.Equal(new DateTime(2026, 12, 14, 12, 0, 0), 46370.5.ToDateTime());
		Assert.Equal(46370.5, CGEngine.Memory.DelphiTime.CSharpToDelphiTime(new DateTime(2026, 12, 14, 12, 0, 0)));
	}

	[Fact]
	public void AppliedGuildSlots()
	{
		// AppliedIDs is a fixed set of slots where 0 marks a free one; it is full once no 0 is
		// left.
		SaveData save = new SaveData { AppliedIDs = new[] { 7, 0 } };
		Assert.False(save.IsJoinApplyMax);
		// Replacing fails when no slot holds the old value, so 9 is absent and a full set has no 0
		// to fill.
		Assert.False(save.ReplaceAppliedID(9, 0));
		Assert.True(save.ReplaceAppliedID(0, 8));
		Assert.True(save.IsJoinApplyMax);
		Assert.False(save.ReplaceAppliedID(0, 9));
		Assert.True(save.ReplaceAppliedID(7, 0));
		Assert.Equal(new[] { 0, 8 }, save.AppliedIDs);
	}

	[Fact]
	public void BoosterSlots()
	{
		SaveData save = new SaveData { Build_BuffS = new RDBBuildBuff[3] };
		save.Build_BuffS[1].Serial = 1002;
		save.Build_BuffS[1]._N_Buff_EndTime = 46370.5;
		Assert.Equal(1, save.Find_BuildBuffInfoS(1002));
		Assert.Equal(-1, save.Find_BuildBuffInfoS(1003));
		// Serial 0 is never found even though empty slots hold it; FindEmty is the way to find a
		// free slot, here slot 0.
		Assert.Equal(-1, save.Find_BuildBuffInfoS(0));
		Assert.Equal(0, save.FindEmty_BuildBuffInfoS());
		Assert.Equal(new DateTime(2026, 12, 14, 12, 0, 0), save.Build_BuffS[1].N_Buff_EndTime);
		save.Build_BuffS[1].Clear();
		Assert.Equal(-1, save.Find_BuildBuffInfoS(1002));
		// Clear zeroes the serial and the raw end time.
		Assert.Equal(0, save.Build_BuffS[1]._N_Buff_EndTime);
	}
}
