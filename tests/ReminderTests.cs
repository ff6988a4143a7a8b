/*
 * Checks the local reminders scheduled when the app is paused and cancelled when it resumes. Pause
 * starts a game, empties the stub's scheduled list, pauses, and copies what was queued; Seconds
 * then picks the delays for one message text. Each test varies the start state to show which
 * reminders are made, skipped or chosen.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ReminderTests
{
	private static List<EtceteraAndroid.Notification> Pause(JsonObject state = null)
	{
		TestGame.Start(state);
		// Clearing first keeps reminders from starting the game out of the result.
		EtceteraAndroid.Scheduled.Clear();
		Engine.ApplicationPause(true);
		// A copy is taken because resuming empties the live list.
		return new List<EtceteraAndroid.Notification>(EtceteraAndroid.Scheduled);
	}

	private static List<long> Seconds(List<EtceteraAndroid.Notification> all, string subtitle)
	{
		// Messages are matched by exact text, so a reminder whose text differs is simply not
		// counted.
		return all.FindAll(n => n.Subtitle == subtitle).ConvertAll(n => n.Seconds);
	}

	[Fact]
	public void PauseSchedulesTheStatesRemindersAndResumeCancelsThem()
	{
		List<EtceteraAndroid.Notification> all = Pause();
		Assert.Equal(new long[] { 21600 }, Seconds(all, "Free to summon now! Come back to summon your own Hero and General!"));
		Assert.Equal(new long[] { 10800 }, Seconds(all, "Barracks has upgrade to Lv5！"));
		// The exchange reminder is scheduled twice, at 32 and 48 hours.
		Assert.Equal(new long[] { 115200, 172800 }, Seconds(all, "Limite commodity appear in Exchange. Only for 1 hour! Come back to exchange!"));
		Assert.Equal(new long[] { 172800 }, Seconds(all, "We need your lead！Please come back！"));
		Assert.Equal(new long[] { 5400 }, Seconds(all, "Training Finished!!"));
		// Only the count of the mail reminder is checked, not its delay.
		Assert.Single(Seconds(all, "Get Awoken Seed x 20 in the mail. Use them to make your general stronger."));

		Engine.ApplicationPause(false);
		Assert.Empty(EtceteraAndroid.Scheduled);
	}

	[Fact]
	public void NotificationOffSchedulesNoneAndTheFlagIsKept()
	{
		TestGame.Start();
		Main.UIManager.ShowGameUI(27);
		TestGame.Click("Btn_Notify");
		EtceteraAndroid.Scheduled.Clear();
		Engine.ApplicationPause(true);
		Assert.Empty(EtceteraAndroid.Scheduled);

		// Zeroing the in-memory flag and reloading shows the off setting was stored, not just held
		// in memory.
		EtceteraManage.notifyData[0] = 0;
		EtceteraManage.Load_localNotification();
		Assert.Equal(1, EtceteraManage.notifyData[0]);
	}

	[Fact]
	public void HarvestReminderTakesTheStoreThatFillsLast()
	{
		// Farm: 1.5 h of 300/h stored, 5550 to its 6000 cap = 66600 s; mine: 1 h of 160/h, 3040 to 3200 = 68400 s.
		List<EtceteraAndroid.Notification> all = Pause();
		Assert.Equal(new long[] { 68400 }, Seconds(all, "Your resources can be harvested now！"));
	}

	[Fact]
	public void AnUpgradeWhoseUnitIsGoneIsSkippedAndTheLaterRemindersStillFollow()
	{
		JsonObject state = TestGame.State();
		// An upgrade pointing at serial 9999, which has no unit, drops the upgrade reminder
		// without stopping the reminders after it.
		state["SaveData"]["Build_LvUpS"][0]["Serial"] = 9999;
		List<EtceteraAndroid.Notification> all = Pause(state);
		Assert.DoesNotContain(all, n => n.Subtitle.Contains("has upgrade to Lv"));
		Assert.Equal(new long[] { 68400 }, Seconds(all, "Your resources can be harvested now！"));
	}

	[Fact]
	public void ShortTrainingIsSkipped()
	{
		JsonObject state = TestGame.State();
		// A 500-second training gets no reminder, while the default 5400 seconds does.
		state["TroopManager"]["TotalTrainingNeedSeconds"] = 500;
		Assert.Empty(Seconds(Pause(state), "Training Finished!!"));
	}

	[Fact]
	public void OnlyTheSoonestResearch()
	{
		List<EtceteraAndroid.Notification> all = Pause();
		List<EtceteraAndroid.Notification> research = all.FindAll(n => n.Subtitle.Contains("has update to Level"));
		Assert.Single(research);
		// Of several running researches only the one ending soonest, at 5400 seconds, is reminded.
		Assert.Equal("Spearman has update to Level1!!", research[0].Subtitle);
		Assert.Equal(5400, research[0].Seconds);
	}

	[Fact]
	public void PushRegistrationIdBecomesTheDeviceToken()
	{
		TestGame.Start();
		DcGCMManager.Raise(DcGCMManager.Kind.GetRegId, "reg-123");
		Assert.Equal("reg-123", EtceteraManage.DeviceToken);
	}
}
