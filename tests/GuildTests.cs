/*
 * Opens the guild screen, screen 57, from a test state and checks the member, apply, message and
 * search lists it builds, the confirm boxes it raises and the requests it sends. Lists are read
 * through their shown rows and named children. A confirm box is read from Lbl_Message and answered
 * with Btn_OK, and its callback runs after the box closes. Ids in requests match the sample
 * members: Brenna 10002, Corwin 10003, Eldric 10005, Fiora 10006.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class GuildTests
{
	/// <summary>
	/// Returns the screen object so tests can also inspect its data, such as mGuildInfo.
	/// </summary>
	private static UI_GuildInfo Open(JsonObject state = null)
	{
		TestGame.Start(state);
		Main.UIManager.ShowGameUI(57);
		return Main.UIManager.UIGuildInfo;
	}

	/// <summary>
	/// The shown rows of a list, top to bottom (the inactive template left out).
	/// </summary>
	private static List<GameObject> Rows(string list)
	{
		// Find gives null for a list that is hidden or absent, and the transform read then throws
		// NullReferenceException.
		Transform parent = GameObject.Find(list).transform;
		List<GameObject> rows = new List<GameObject>();
		for (int i = 0; i < parent.childCount; i++)
		{
			// Only each child's own flag is checked; every direct child with activeSelf true
			// counts, in sibling order.
			if (parent.GetChild(i).gameObject.activeSelf)
				rows.Add(parent.GetChild(i).gameObject);
		}
		return rows;
	}

	private static GameObject Child(GameObject row, string name)
	{
		// Inactive objects are searched too, so tests can read activeSelf of hidden buttons; the
		// row itself is a candidate, and the first match in depth-first order wins.
		foreach (Transform t in row.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject.name == name)
				return t.gameObject;
		}
		throw new InvalidOperationException("no " + name + " in " + row.name);
	}

	private static string Label(GameObject row, string name)
	{
		return Child(row, name).GetComponent<UILabel>().text;
	}

	private static string Sprite(GameObject row, string name)
	{
		return Child(row, name).GetComponent<UISprite>().spriteName;
	}

	private static List<string> Names(string list, string label)
	{
		return Rows(list).ConvertAll(r => Label(r, label));
	}

	private static GameObject Member(string name)
	{
		// Gives null when no shown row has that name.
		return Rows("List_Member").Find(r => Label(r, "Lbl_M_O_Name") == name);
	}

	[Fact]
	public void GuildScreenAcceptsAJoinRequestRemovesAMemberAndStartsPractice()
	{
		UI_GuildInfo ui = Open();
		Assert.True(ui.Opened);
		Assert.Equal(new[] { "Aldric", "Brenna", "Corwin", "Dagny" }, Names("List_Member", "Lbl_M_O_Name"));
		Assert.Equal("3", Label(Member("Corwin"), "Lbl_M_O_Number"));
		Assert.Equal(": 8", Label(Member("Corwin"), "Lbl_M_O_lv"));
		Assert.Equal(": 430", Label(Member("Corwin"), "Lbl_M_O_Intro"));
		Assert.True(Child(Member("Aldric"), "Sprite_M_O_king").activeSelf);
		Assert.False(Child(Member("Corwin"), "Sprite_M_O_king").activeSelf);

		TestGame.Click("Btn_Tab_Apply");
		Assert.Equal(new[] { "Eldric", "Fiora" }, Names("List_Apply", "Lbl_OA_Name"));
		// The accepted applicant is Eldric: the request carries 1 and his id 10005, and only Fiora
		// stays listed.
		TestGame.Click("Btn_OA_Y");
		Assert.Equal(new object[] { 1, 10005 }, TestGame.Request("017-008").Fields);
		Assert.Equal(new[] { "Fiora" }, Names("List_Apply", "Lbl_OA_Name"));

		TestGame.Click("Btn_Tab_Member");
		Assert.Equal(new[] { "Aldric", "Brenna", "Corwin", "Dagny", "Eldric" }, Names("List_Member", "Lbl_M_O_Name"));
		Assert.Equal(": 7", Label(Member("Eldric"), "Lbl_M_O_lv"));
		// Names repeat across rows, so row buttons are pressed through SendMessage on the button
		// of the chosen row.
		Child(Member("Corwin"), "Btn_M_O_Delete").SendMessage("OnClick");
		Assert.Equal("Confirm to remove Corwin?", TestGame.Text("Lbl_Message"));
		// Btn_OK closes the box and then runs the remove callback, which sends 017-007 and drops
		// Corwin from the data.
		TestGame.Click("Btn_OK");
		Assert.Equal(new object[] { 10003 }, TestGame.Request("017-007").Fields);
		Assert.DoesNotContain(ui.mGuildInfo.Members, m => m.Name == "Corwin");

		Child(Member("Brenna"), "Btn_M_O_Challenge").SendMessage("OnClick");
		// The challenge prompt comes from mail table entry 532; confirming it closes the guild
		// screen and sends 017-013 with Brenna's id.
		Assert.Equal(Main.TableManager.GetMailData(532).message, TestGame.Text("Lbl_Message"));
		TestGame.Click("Btn_OK");
		Assert.False(ui.Opened);
		Assert.Equal(new object[] { 10002 }, TestGame.Request("017-013").Fields);
	}

	[Fact]
	public void RemoveShowsOnlyToTheBossAndNeverOnTheOwnRow()
	{
		Open();
		// Aldric is the boss and the viewer's own row, so his row gets no remove button while the
		// others do.
		Assert.False(Child(Member("Aldric"), "Btn_M_O_Delete").activeSelf);
		Assert.True(Child(Member("Brenna"), "Btn_M_O_Delete").activeSelf);
		Assert.True(Child(Member("Dagny"), "Btn_M_O_Delete").activeSelf);

		JsonObject state = TestGame.State();
		// With the boss role on Brenna the viewer is no longer boss, so no row shows remove.
		state["GuildInfo"]["BossID"] = 10002;
		Open(state);
		Assert.True(Child(Member("Brenna"), "Sprite_M_O_king").activeSelf);
		Assert.All(Rows("List_Member"), r => Assert.False(Child(r, "Btn_M_O_Delete").activeSelf));
	}

	/// <summary>
	/// Join shows on Corwin's row only when 36 is among the Beginer steps and MemberCount is 4;
	/// without 36, or at 30, it is hidden.
	/// </summary>
	[Theory]
	[InlineData("[10, 20, 36]", 4, true)]
	[InlineData("[10, 20]", 4, false)]
	[InlineData("[10, 20, 36]", 30, false)]
	public void JoinNeedsStep36AndRoomAndIsHiddenForListedMembersAndOneself(string steps, int count, bool shown)
	{
		JsonObject state = TestGame.State();
		state["SaveData"]["Beginer"]["Steps"] = JsonNode.Parse(steps);
		state["SaveData"]["Mail"]["Alliance"]["MemberCount"] = count;
		Open(state);
		Assert.Equal(shown, Child(Member("Corwin"), "Btn_M_O_Research").activeSelf);
		Assert.False(Child(Member("Brenna"), "Btn_M_O_Research").activeSelf);
		Assert.False(Child(Member("Aldric"), "Btn_M_O_Research").activeSelf);
		Assert.False(Child(Member("Aldric"), "Btn_M_O_Challenge").activeSelf);
	}

	[Fact]
	public void JoinAsksSendsAndRedrawsTheMembersOnTheReply()
	{
		UI_GuildInfo ui = Open();
		// Gareth is added to the data while the box is open, so the redraw after OK can be seen.
		Child(Member("Corwin"), "Btn_M_O_Research").SendMessage("OnClick");
		Assert.Equal(CONSTSTRING.UI_MAILBOX_RESEARCH_JOIN_INFO_NO_DIAMONDS, TestGame.Text("Lbl_Message"));
		ui.mGuildInfo.Members.Add(new RDBGuildMember { ID = 10007, Name = "Gareth", LastLogin = DateTime.Now });
		TestGame.Click("Btn_OK");
		// This request carries the member id as a string, unlike the integer ids of the 017
		// requests.
		Assert.Equal(new object[] { "10003" }, TestGame.Request("014-024").Fields);
		Assert.NotNull(Member("Gareth"));
	}

	[Fact]
	public void OfflineOverAnHourShowsTheTimeAndDimsTheStar()
	{
		JsonObject state = TestGame.State();
		// Corwin has been offline for 1 d 2 h 30 min 10 s; the label drops the seconds, and past
		// an hour the star is dimmed to star00_u.
		state["GuildInfo"]["Members"][2]["LastLogin"] = (DateTime.Now - new TimeSpan(1, 2, 30, 10)).ToString("s");
		state["GuildInfo"]["Members"][3]["LastLogin"] = DateTime.Now.AddMinutes(-59).ToString("s");
		Open(state);
		Assert.Equal("Offline : 1d 2h 30m", Label(Member("Corwin"), "Lbl_M_O_Offline"));
		Assert.Equal("star00_u", Sprite(Member("Corwin"), "Sprite_M_O_star"));
		Assert.Equal("", Label(Member("Dagny"), "Lbl_M_O_Offline"));
		Assert.Equal("star00", Sprite(Member("Dagny"), "Sprite_M_O_star"));
	}

	[Fact]
	public void MessagesShowNewestFirstWithKingStarOrSystemMark()
	{
		Open();
		TestGame.Click("Btn_Tab_Message");
		// Newest first puts Corwin before Aldric, with the system entry last.
		Assert.Equal(new[] { "Corwin", "Aldric", "System" }, Names("List_Message", "Lbl_OM_Name"));
		List<GameObject> rows = Rows("List_Message");
		Assert.Equal("I can spare stone for anyone short.", Label(rows[0], "Lbl_OM_Intro"));
		// An ordinary sender gets star00, the boss row shows the king sprite and hides the star,
		// and the system row uses BTN_028 in the star sprite.
		Assert.Equal("star00", Sprite(rows[0], "Sprite_M_O_star"));
		Assert.True(Child(rows[1], "Sprite_OM_king").activeSelf);
		Assert.False(Child(rows[1], "Sprite_M_O_star").activeSelf);
		Assert.Equal("BTN_028", Sprite(rows[2], "Sprite_M_O_star"));
	}

	[Fact]
	public void AcceptIntoAFullGuildIsRefusedAndRejectDropsTheApplicant()
	{
		JsonObject state = TestGame.State();
		// A limit of 4 equals the four sample members, so the accept must be refused.
		state["GuildInfo"]["MaxMember"] = 4;
		UI_GuildInfo ui = Open(state);
		TestGame.Click("Btn_Tab_Apply");
		TestGame.Click("Btn_OA_Y");
		Assert.Equal("This guild has full.", TestGame.Text("Lbl_Message"));
		TestGame.Click("Btn_OK");
		Assert.Equal(4, ui.mGuildInfo.GetMemberCount());
		Assert.Equal(new[] { "Eldric", "Fiora" }, Names("List_Apply", "Lbl_OA_Name"));

		// Rejecting the second row asks first, then sends the same 017-008 with 2 instead of 1 and
		// Fiora's id.
		Child(Rows("List_Apply")[1], "Btn_OA_N").SendMessage("OnClick");
		Assert.Equal("Confirm to kickout this member?", TestGame.Text("Lbl_Message"));
		TestGame.Click("Btn_OK");
		Assert.Equal(new object[] { 2, 10006 }, TestGame.Request("017-008").Fields);
		Assert.Equal(new[] { "Eldric" }, Names("List_Apply", "Lbl_OA_Name"));
	}

	[Fact]
	public void SearchApplyTakesAFreeSlotUpToTheLimitAndCancelFreesIt()
	{
		JsonObject state = TestGame.State();
		// With no guild and no guild info the screen shows search, with no member tab.
		state["SaveData"]["GuildID"] = 0;
		// AppliedIDs has three slots, and 0 marks the free one.
		state["SaveData"]["AppliedIDs"] = JsonNode.Parse("[601, 0, 602]");
		state["GuildInfo"] = null;
		Open(state);
		Assert.Null(GameObject.Find("Btn_Tab_Member"));
		Assert.Equal(new[] { "Iron Wolves", "Silver Dawn", "Ember Keep" }, Names("List_Search", "Lbl_SG_O_Name"));
		List<GameObject> rows = Rows("List_Search");
		Assert.Equal("18 People", Label(rows[0], "Lbl_SG_O_people"));
		Assert.Equal(UI_GuildInfo.ColorBlue, Child(rows[0], "Lbl_SG_O_people").GetComponent<UILabel>().color);
		Assert.Equal(UI_GuildInfo.ColorRed, Child(rows[1], "Lbl_SG_O_people").GetComponent<UILabel>().color);

		Child(rows[0], "Btn_SG_O_Apply").SendMessage("OnClick");
		// Applying to the first guild, id 502, fills the free slot in place, sends 0 and 502, and
		// turns the button into Cancel.
		Assert.Equal(new[] { 601, 502, 602 }, Main.SaveData.AppliedIDs);
		Assert.Equal(new object[] { 0, 502 }, TestGame.Request("017-004").Fields);
		Assert.Equal("Cancel", Label(rows[0], "Lbl_O_A_Apply"));

		Child(rows[2], "Btn_SG_O_Apply").SendMessage("OnClick");
		// With no 0 left, a further apply shows the limit message and sends nothing, so only one
		// 017-004 is logged.
		Assert.Equal("Reach the application limit!", TestGame.Text("Lbl_Message"));
		TestGame.Click("Btn_OK");
		Assert.Single(TestGame.RequestIds(), id => id == "017-004");
		Assert.Equal("Apply", Label(rows[2], "Lbl_O_A_Apply"));

		// Cancelling asks first; after OK the slot goes back to 0 and 017-004 carries only the
		// guild id.
		Child(rows[0], "Btn_SG_O_Apply").SendMessage("OnClick");
		TestGame.Click("Btn_OK");
		Assert.Equal(new[] { 601, 0, 602 }, Main.SaveData.AppliedIDs);
		Assert.Equal(new object[] { 502 }, TestGame.Request("017-004").Fields);
		Assert.Equal("Apply", Label(rows[0], "Lbl_O_A_Apply"));
	}
}
