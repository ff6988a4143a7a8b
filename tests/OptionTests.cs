/*
 * Drives the options screen (screen 27) through a fresh test game and checks what it shows and
 * does. Open restarts the game from a given or default state before every check, so no test sees
 * the toggles or flags changed by another. Each test clicks controls by name or calls handlers
 * directly, then reads labels, save fields, sent requests and which screens are open.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class OptionTests
{
	private static UI_Option Open(JsonObject state = null)
	{
		// Restarting first means the screen is built from this state; a null state leaves the
		// default to TestGame.
		TestGame.Start(state);
		Main.UIManager.ShowGameUI(27);
		return (UI_Option)Main.UIManager.GetGameUI(27);
	}

	[Fact]
	public void OptionsOpenToggleAndGoBack()
	{
		UI_Option ui = Open();
		Assert.Equal("GAME ID: 10001", TestGame.Text("Lbl_Game_ID"));
		Assert.Equal("Code: K7Q2M9", TestGame.Text("Lbl_Game_Code"));
		Assert.Equal("Option", TestGame.Text("Lbl_OptionTitle"));
		Assert.Equal("ON", TestGame.Text("Lbl_BGM_IO"));
		Assert.Equal("ON", TestGame.Text("Lbl_Notify_IO"));

		// Turning music off must change the label, the live audio flag and the stored system file
		// together.
		TestGame.Click("Btn_BGM");
		Assert.Equal("OFF", TestGame.Text("Lbl_BGM_IO"));
		Assert.False(GlobalFunction.IsAudioOpen);
		Assert.False(SystemFile.Load().Music);

		TestGame.Click("Btn_Notify");
		Assert.Equal("OFF", TestGame.Text("Lbl_Notify_IO"));
		// Switching notifications off records 1, not 0, in the first notifyData slot.
		Assert.Equal(1, EtceteraManage.notifyData[0]);

		// Going back both sends request 001-081 and closes the screen.
		TestGame.Click("Btn_Back");
		Assert.NotNull(TestGame.Request("001-081"));
		Assert.False(ui.Opened);
	}

	[Fact]
	public void ShownButtonsMoveUpAndTheBackgroundTakesItsTier()
	{
		UI_Option ui = Open();
		Assert.Equal(-100, ui.Btn_SwitchAccount.transform.localPosition.y);
		Assert.Equal(-130, ui.SSprite_OptionUI_BG.cachedTransform.parent.localPosition.y);
		Assert.Equal(540, ui.SSprite_OptionUI_BG.cachedTransform.localScale.y);
		Assert.False(ui.Btn_Tutorial.gameObject.activeSelf);
		Assert.False(ui.Btn_BindFB.gameObject.activeSelf);

		// With the Research and SwitchAccount switches set to 1, official site and switch account
		// are hidden, Credits moves to (-160, -20) and the background shrinks from 540 to 480 high
		// while its parent rises from -130 to -100.
		JsonObject state = TestGame.State();
		state["SwitchInfo"]["Research"] = 1;
		state["SwitchInfo"]["SwitchAccount"] = 1;
		ui = Open(state);
		Assert.False(ui.Btn_OfficialSite.gameObject.activeSelf);
		Assert.False(ui.Btn_SwitchAccount.gameObject.activeSelf);
		Assert.Equal(new Vector3(-160, -20, 0), ui.Btn_Credits.transform.localPosition);
		Assert.Equal(-100, ui.SSprite_OptionUI_BG.cachedTransform.parent.localPosition.y);
		Assert.Equal(480, ui.SSprite_OptionUI_BG.cachedTransform.localScale.y);
	}

	/// <summary>
	/// Feedback shows only when flag 531 is in the Infinity list and 530 is not; an empty list
	/// hides it too.
	/// </summary>
	[Theory]
	[InlineData("[531]", true)]
	[InlineData("[530, 531]", false)]
	[InlineData("[]", false)]
	public void FeedBackNeedsBossAttackWithoutEmail(string flags, bool shown)
	{
		JsonObject state = TestGame.State();
		state["SaveData"]["FlagS"]["Infinity"] = JsonNode.Parse(flags);
		UI_Option ui = Open(state);
		Assert.Equal(shown, ui.Btn_FeedBack_Delegate.gameObject.activeSelf);
	}

	[Fact]
	public void FeedBackOpensTheBeginerScreenInItsStyle()
	{
		JsonObject state = TestGame.State();
		state["SaveData"]["FlagS"]["Infinity"] = JsonNode.Parse("[531]");
		UI_Option ui = Open(state);
		TestGame.Click("Btn_FeedBack");
		// Feedback reuses screen 26 in its FeedBack style and closes options.
		Assert.Equal(UI_Beginer.UIStyle.FeedBack, UI_Beginer.Style);
		Assert.True(Main.UIManager.GetGameUI(26).Opened);
		Assert.False(ui.Opened);
	}

	[Fact]
	public void ButtonsOpenTheirScreensMailAndSite()
	{
		Open();
		string output = TestGame.Output(() =>
		{
			TestGame.Click("Btn_ServiceMail");
			TestGame.Click("Btn_OfficialSite");
		});
		Assert.Contains("Sound 14", output);
		// The mail link carries a fixed, URL-encoded subject.
		Assert.Contains("OpenURL: mailto:" + GameSet.OPTION_OFFICIAL_EMAIL + "?subject=User%20question", output);
		Assert.Contains("OpenURL: " + GameSet.FB_OFFICIALSITE_LINK, output);

		TestGame.Click("Btn_Credits");
		TestGame.Click("Btn_Coupon");
		TestGame.Click("Btn_SwitchAccount");
		Assert.True(Main.UIManager.GetGameUI(38).Opened);
		Assert.True(Main.UIManager.GetGameUI(66).Opened);
		Assert.True(Main.UIManager.GetGameUI(78).Opened);
	}

	[Fact]
	public void EscapeClosesUnlessTypingOrTheTutorialLocks()
	{
		UI_Option ui = Open();
		// A tutorial lock or focused text input each keeps Escape from closing the screen.
		Main.BeginerManager.IsLock = true;
		Engine.KeyUp(KeyCode.Escape);
		Assert.True(ui.Opened);

		Main.BeginerManager.IsLock = false;
		UICamera.inputHasFocus = true;
		Engine.KeyUp(KeyCode.Escape);
		// Focus is cleared before asserting so the last Escape is not blocked.
		UICamera.inputHasFocus = false;
		Assert.True(ui.Opened);

		Engine.KeyUp(KeyCode.Escape);
		Assert.False(ui.Opened);
		Assert.NotNull(TestGame.Request("001-081"));
	}

	[Fact]
	public void BindFacebookThenSwitchAccountRestarts()
	{
		UI_Option ui = Open();
		// Handlers take a sender argument; null is passed because no control is involved.
		ui.OnClick_BindFB(null);
		Assert.Equal("Confirm to bind Facebook account?", TestGame.Text("Lbl_Message"));
		TestGame.Click("Btn_OK");
		Assert.Equal(eLoginType.LoginType_FB, Main.SystemFile.CommunityBind);

		// Switching accounts restarts the game only with this switch on, and resets the bound
		// login to Select.
		Main.SwitchInfo.SwitchAccount = 1;
		ui.OnClick_SwitchAccount(null);
		Assert.Equal(EGameStatus.ReStartGame, Main.GameStatus);
		Assert.Equal(eLoginType.LoginType_Select, Main.SystemFile.CommunityBind);
		Assert.False(ui.Opened);
	}
}
