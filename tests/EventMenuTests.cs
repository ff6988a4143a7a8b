/*
 * Drives the event menu, screen 39, and checks which tabs qualify, where they sit, which panel and
 * buttons each view shows and which server requests go out. Each test starts a game from a state
 * object, usually TestGame.State() with a few keys changed, opens the menu and then reads the
 * scene. GameObject.Find never returns an object under an inactive parent, so Shown means visible
 * through the whole hierarchy. Requests are checked by id and by the fields they carry.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class EventMenuTests
{
    /// <summary>
    /// True only when the object and every ancestor are active, because Find stops at inactive
    /// objects.
    /// </summary>
    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Throws NullReferenceException when the tab is not shown, so use it only on tabs that are
    /// asserted visible.
    /// </summary>
    private static float TabX(string name)
    {
        return GameObject.Find(name).transform.localPosition.x;
    }

    /// <summary>
    /// AutoSendsTheBestLineUpOnlyWhenItDiffers calls this twice, to start over with a changed
    /// lineup.
    /// </summary>
    private static void OpenMenu(JsonObject state = null)
    {
        TestGame.Start(state);
        Main.UIManager.ShowGameUI(39);
    }

    [Fact]
    public void OpeningWithTheGatesMetAsksForWhatIsMissingAndShowsTheQualifyingTabs()
    {
        JsonObject state = TestGame.State();
        // Without GloryBattle data the menu is expected to request it with 030-001 and to leave
        // out the glorious battle tab.
        state["GloryBattle"] = null;
        TestGame.Start(state);

        string output = TestGame.Output(() => Main.UIManager.ShowGameUI(39));

        Assert.Contains("Sound 7", output);
        Assert.Equal(new[] { "030-001", "045-001", "022-002" }, TestGame.RequestIds());
        Assert.False(Shown("Tab1_GloriousBattle"));
        // The remaining three tabs keep the slots -330, -110 and 110, each 220 apart, so tabs are
        // packed from the left rather than re-centred; with four tabs the last one takes 330.
        Assert.Equal(-330, TabX("Tab2_Guild"));
        Assert.Equal(-110, TabX("Tab3_Fight"));
        Assert.Equal(110, TabX("Tab4_PreSet"));
        // Guild is next in order but is skipped as the default, so Fight opens.
        Assert.True(Shown("Pnl_Fight"));

        // The back button and a press on the background each close the menu; the menu is reopened
        // between the two checks.
        TestGame.Click("Btn_Back");
        Assert.False(Main.UIManager.UIEventMenu.Opened);

        Main.UIManager.ShowGameUI(39);
        GameObject.Find("Event_Menu_SSprite_BG").SendMessage("OnPress", true);
        Assert.False(Main.UIManager.UIEventMenu.Opened);
    }

    [Fact]
    public void TabsArePackedInOrderAndTheFirstButGuildIsTheDefault()
    {
        OpenMenu();

        Assert.DoesNotContain("030-001", TestGame.RequestIds());
        Assert.Equal(-330, TabX("Tab1_GloriousBattle"));
        Assert.Equal(-110, TabX("Tab2_Guild"));
        Assert.Equal(110, TabX("Tab3_Fight"));
        Assert.Equal(330, TabX("Tab4_PreSet"));
        // Challenger slots step by 120 from -240, and award slots step by 100 from -180.
        Assert.Equal(new[] { -240f, -120f, 0f }, System.Array.ConvertAll(new[] { "ChallengerSlot0", "ChallengerSlot1", "ChallengerSlot2" }, TabX));
        Assert.Equal(new[] { -180f, -80f, 20f }, System.Array.ConvertAll(new[] { "AwardSlot0", "AwardSlot1", "AwardSlot2" }, TabX));
        // The selected tab's background uses BTN_003_N and the others BTN_003_U, as the click on
        // Tab2 below shows.
        Assert.Equal("BTN_003_N", GameObject.Find("Sprite_Tab1_BG").GetComponent<UISprite>().spriteName);
        Assert.True(Shown("Pnl_GloriousBattle"));
        Assert.StartsWith("2026/12/1 ", TestGame.Text("Lbl_Time"));
        Assert.False(Shown("Tab_Trojanwar"));

        TestGame.Click("Tab2_Guild");
        Assert.Equal("BTN_003_U", GameObject.Find("Sprite_Tab1_BG").GetComponent<UISprite>().spriteName);
        Assert.Equal("BTN_003_N", GameObject.Find("Sprite_Tab2_BG").GetComponent<UISprite>().spriteName);
        Assert.Equal("No Available Event", TestGame.Text("Lbl_NoAvailableEventHint"));
        Assert.False(Shown("Pnl_GloriousBattle"));

        TestGame.Click("Tab3_Fight");
        Assert.True(Shown("Pnl_Fight"));
        Assert.False(Shown("Lbl_NoAvailableEventHint"));
        // The medal button's number is sent as the only field of request 030-006.
        TestGame.Click("Fight_MedalGet3");
        Assert.Equal(new object[] { 3 }, TestGame.Request("030-006").Fields);

        TestGame.Click("Tab4_PreSet");
        Assert.True(Shown("T_ChallengerPanel"));
        Assert.False(Shown("Pnl_Fight"));
    }

    [Fact]
    public void NoTabQualifiesWhenEveryGateIsShut()
    {
        JsonObject state = TestGame.State();
        state["GloryBattle"] = null;
        // Each change shuts one gate: no glory data, no guild, the arena switch at 1 and the fight
        // flag off.
        state["SaveData"]["GuildID"] = 0;
        state["SwitchInfo"]["Trojan"] = 1;
        state["FightStatus"] = false;
        OpenMenu(state);

        // 022-002, which the first test expects while the arena tab qualifies, is absent once that
        // tab is shut.
        Assert.Equal(new[] { "030-001", "045-001" }, TestGame.RequestIds());
        Assert.False(Shown("Tab1_GloriousBattle"));
        Assert.False(Shown("Tab2_Guild"));
        Assert.False(Shown("Tab3_Fight"));
        Assert.False(Shown("Tab4_PreSet"));
        Assert.False(Shown("Tab_Trojanwar"));
    }

    [Fact]
    public void TheArenaTabIsForcedAfterTheShopOrARefresh()
    {
        OpenMenu();
        TestGame.Click("Tab4_PreSet");
        // The shop is screen 79 in its Shop content; after it, the next opening of the menu goes
        // straight to the arena view.
        TestGame.Click("Btn_T_Shop");
        Assert.True(Main.UIManager.GetGameUI(79).Opened);
        Assert.Equal(UI_EventShop.EContentType.Shop, UI_EventShop.ContentType);

        Main.UIManager.ShowGameUI(39);
        Assert.True(Shown("T_ChallengerPanel"));

        // The forced arena view lasts for one opening only; the second opening falls back to the
        // default tab.
        Main.UIManager.ShowGameUI(39);
        Assert.True(Shown("Pnl_GloriousBattle"));

        TestGame.Click("Tab4_PreSet");
        // Clearing the log first makes the check below cover only what Refresh sends.
        GameServer.Requests.Clear();
        TestGame.Click("Btn_T_Refresh");
        Assert.Equal(new[] { "022-002" }, TestGame.RequestIds());
        Assert.True(Shown("T_ChallengerPanel"));
    }

    [Fact]
    public void AutoSendsTheBestLineUpOnlyWhenItDiffers()
    {
        OpenMenu();
        TestGame.Click("Tab4_PreSet");
        TestGame.Click("Btn_T_Team");
        TestGame.Click("Btn_Auto");
        // The fields are general and troop pairs for front, middle and back: 14/1, 12/2, 11/3.
        Assert.Equal(new object[] { 14, 1, 12, 2, 11, 3 }, TestGame.Request("022-003").Fields);

        JsonObject state = TestGame.State();
        // Saving that same lineup as the current one should make Auto send nothing.
        state["SaveData"]["Trojan"]["Battle"]["BattleArray"] = JsonNode.Parse(
            "{ \"Front\": { \"GeneralSId\": 14, \"TroopId\": 1 }, \"Middle\": { \"GeneralSId\": 12, \"TroopId\": 2 }, \"Back\": { \"GeneralSId\": 11, \"TroopId\": 3 } }");
        OpenMenu(state);
        TestGame.Click("Tab4_PreSet");
        TestGame.Click("Btn_T_Team");
        TestGame.Click("Btn_Auto");
        Assert.DoesNotContain("022-003", TestGame.RequestIds());
    }

    /// <summary>
    /// The label counts down in red only for a nonzero MySelf ID with under 30 minutes left; at
    /// exactly 30, and for ID 0, it keeps the title.
    /// </summary>
    [Theory]
    [InlineData(10001, 10, "Left [ff0000]00:10:00[-]")]
    [InlineData(10001, 29, "Left [ff0000]00:29:00[-]")]
    [InlineData(10001, 30, "Arena of King")]
    [InlineData(0, 10, "Arena of King")]
    public void TheArenaTabCountsDownTheLastHalfHourBeforeTheReset(int myId, int minutesLeft, string title)
    {
        JsonObject state = TestGame.State();
        state["TrojanData"]["MySelf"]["ID"] = myId;
        // The reset time counts in days, so minutesLeft / 1440.0 adds that many minutes; 10 adds
        // about 0.00694.
        state["TrojanData"]["NextResetTime"] = 46370.5 + minutesLeft / 1440.0;
        OpenMenu(state);

        Assert.Equal(title, TestGame.Text("Lbl_Tab4"));

        TestGame.Click("Tab4_PreSet");
        // Opening the tab puts the title back, even while the countdown would apply.
        Assert.Equal("Arena of King", TestGame.Text("Lbl_Tab4"));
    }

    [Fact]
    public void TheArenaReminderFiresAnHourBeforeTheTabsReset()
    {
        OpenMenu();
        EtceteraAndroid.Scheduled.Clear();
        // Pausing the app schedules the reminder, and the list is cleared first so that only
        // entries from this pause are searched; 12 h is 43200 s, and one hour earlier is 39600 s.
        Engine.ApplicationPause(true);

        // The example's reset is 12 h away.
        Assert.Equal(39600, EtceteraAndroid.Scheduled.Find(n => n.Subtitle.StartsWith("King of Arena")).Seconds);
    }

    [Fact]
    public void EachArenaViewShowsItsOwnButtons()
    {
        OpenMenu();
        TestGame.Click("Tab4_PreSet");
        string[] buttons = { "Btn_T_Team", "Btn_T_Past", "Btn_T_Refresh", "Btn_Trojanwar01", "Btn_Trojanwar02", "Btn_Troop", "Btn_General" };

        // The flags follow the order of buttons: the challenger view shows Team, Past and Refresh,
        // plus Shop and Award.
        Assert.Equal(new[] { true, true, true, false, false, false, false }, System.Array.ConvertAll(buttons, Shown));
        Assert.True(Shown("Btn_T_Shop") && Shown("Btn_T_Award"));

        TestGame.Click("Btn_T_Team");
        // The team view brings in Trojanwar01 and the troop and general buttons and keeps Past.
        Assert.Equal(new[] { false, true, false, true, false, true, true }, System.Array.ConvertAll(buttons, Shown));
        Assert.Equal("11", TestGame.Text("Lbl_Front_General"));
        Assert.Equal("Cavalry", TestGame.Text("Lbl_Front_Troop"));
        Assert.Equal("13", TestGame.Text("Lbl_Back_General"));
        Assert.Equal("Swordsman", TestGame.Text("Lbl_Back_Troop"));

        // A troop slot opens the shop, screen 79, in team mode for soldiers at that position.
        TestGame.Click("Btn_Middle_Troop");
        Assert.Equal(UI_EventShop.EContentType.Team, UI_EventShop.ContentType);
        Assert.Equal(UI_EventShop.ETeamType.Soldier, UI_EventShop.TeamType);
        Assert.Equal(UI_EventShop.ETeamPos.Middle, UI_EventShop.TeamPos);
        Assert.True(Main.UIManager.GetGameUI(79).Opened);

        TestGame.Click("Btn_T_Past");
        Assert.Contains("022-005", TestGame.RequestIds());
        Assert.True(Shown("T_PastPanel"));
        // The past view shows Team and Trojanwar02, and Trojanwar02 leads back to the challenger
        // panel.
        Assert.Equal(new[] { true, false, false, false, true, false, false }, System.Array.ConvertAll(buttons, Shown));

        TestGame.Click("Btn_Trojanwar02");
        Assert.True(Shown("T_ChallengerPanel"));

        TestGame.Click("Btn_T_Award");
        Assert.True(Shown("T_AwardPanel"));
        // The award panel closes on a click on its background sprite.
        TestGame.Click("SSprite_BG");
        Assert.False(Shown("T_AwardPanel"));
    }
}
