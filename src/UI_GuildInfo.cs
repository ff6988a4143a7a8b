/*
 * Shows one of four guild lists (members, join requests, messages, or guild search), each a parent
 * object that holds one template row. Awake finds the buttons and templates by child name and
 * sends every click to one handler, which tells buttons apart by their tag. Open chooses the first
 * list from whether the saved guild id is nonzero. Setting CurrentProcess shows only the matching
 * list and rebuilds it: ClearRows destroys every copy, then NewRow stacks one copy of the template
 * per item. The member, request and message lists read Main.NetManage.GuildInfo without a null
 * check, so that data must be present before they are shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guild screen (57): the member, join request and message lists of the player's guild, or the
/// guild search list for a player in no guild. Rows are copies of one template per list.
/// </summary>
public class UI_GuildInfo : UIBase
{
    /// <summary>
    /// The tags must stay distinct, because Onclick_Event decides what a click does from the tag
    /// alone.
    /// </summary>
    private const int TAG_BUTTON_BACK = 0;
    private const int TAG_TAB_MEMBER = 1;
    private const int TAG_TAB_APPLY = 2;
    private const int TAG_TAB_MESSAGE = 3;

    /// <summary>
    /// This is the vertical gap in local units between rows. Row i sits i * 80 below the template,
    /// so row 2 is 160 below it.
    /// </summary>
    private const float ROW_HEIGHT = 80f;

    public static readonly Color ColorBlue = new Color(0.27f, 0.62f, 1f, 1f);
    public static readonly Color ColorRed = new Color(1f, 0.25f, 0.25f, 1f);

    public UIButtonDelegate Btn_Back_Delegate;
    public UIButtonDelegate Btn_Tab_Member_Delegate;
    public UIButtonDelegate Btn_Tab_Apply_Delegate;
    public UIButtonDelegate Btn_Tab_Message_Delegate;

    public GameObject Row_Member;
    public GameObject Row_Apply;
    public GameObject Row_Message;
    public GameObject Row_Search;

    private GuildProcessName mCurrentProcess;

    /// <summary>
    /// This is read from NetManage on every access and never cached. Once LeaveGuild clears
    /// GuildInfo, it returns null.
    /// </summary>
    public RNet_GuildInfo mGuildInfo
    {
        get { return Main.NetManage.GuildInfo; }
    }

    /// <summary>
    /// This is false when there is no guild data, so a missing guild never counts as boss.
    /// </summary>
    public bool IamTheBoss
    {
        get { return mGuildInfo != null && mGuildInfo.BossID == Main.SaveData.PlayerID; }
    }

    /// <summary>
    /// Shows the list of this process and draws its rows again from the data.
    /// </summary>
    public GuildProcessName CurrentProcess
    {
        get { return mCurrentProcess; }
        set
        {
            // Any value other than the four cases hides all four lists and rebuilds none of them.
            mCurrentProcess = value;
            ListOf(Row_Member).SetActive(value == GuildProcessName.Member);
            ListOf(Row_Apply).SetActive(value == GuildProcessName.Apply);
            ListOf(Row_Message).SetActive(value == GuildProcessName.Message);
            ListOf(Row_Search).SetActive(value == GuildProcessName.Search);
            switch (value)
            {
                case GuildProcessName.Member:
                    UpdateTabMember();
                    break;
                case GuildProcessName.Apply:
                    UpdateTabApply();
                    break;
                case GuildProcessName.Message:
                    UpdateTabMessage();
                    break;
                case GuildProcessName.Search:
                    UpdateTabSearch();
                    break;
            }
        }
    }

    private void StartComponentLinks()
    {
        // Passing true also finds inactive children, so hidden templates and tab buttons are still
        // linked. Every component of every child is visited. The type checks pick which one is
        // kept, and if two children share a name, the one visited last wins.
        Component[] ComponentTmps = this.gameObject.GetComponentsInChildren<Component>(true);
        for (int i = 0; i < ComponentTmps.Length; i++)
        {
            switch (ComponentTmps[i].gameObject.name)
            {
                case "Btn_Back":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Back_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Tab_Member":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Tab_Member_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Tab_Apply":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Tab_Apply_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Tab_Message":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Tab_Message_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Row_Member":
                    {
                        // Every GameObject has exactly one Transform, so this stores each named
                        // row object once.
                        if (ComponentTmps[i] is Transform)
                            Row_Member = ComponentTmps[i].gameObject;
                        break;
                    }
                case "Row_Apply":
                    {
                        if (ComponentTmps[i] is Transform)
                            Row_Apply = ComponentTmps[i].gameObject;
                        break;
                    }
                case "Row_Message":
                    {
                        if (ComponentTmps[i] is Transform)
                            Row_Message = ComponentTmps[i].gameObject;
                        break;
                    }
                case "Row_Search":
                    {
                        if (ComponentTmps[i] is Transform)
                            Row_Search = ComponentTmps[i].gameObject;
                        break;
                    }
            }
        }
    }

    public void Awake()
    {
        // The links must exist before the handlers are set below. If any button is not found, the
        // first access to it throws.
        StartComponentLinks();

        // All four buttons share one handler and differ only by their Tag.
        Btn_Back_Delegate.OnClick_Event = Onclick_Event;
        Btn_Back_Delegate.Tag = TAG_BUTTON_BACK;

        Btn_Tab_Member_Delegate.OnClick_Event = Onclick_Event;
        Btn_Tab_Member_Delegate.Tag = TAG_TAB_MEMBER;

        Btn_Tab_Apply_Delegate.OnClick_Event = Onclick_Event;
        Btn_Tab_Apply_Delegate.Tag = TAG_TAB_APPLY;

        Btn_Tab_Message_Delegate.OnClick_Event = Onclick_Event;
        Btn_Tab_Message_Delegate.Tag = TAG_TAB_MESSAGE;
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        ShowDefaultProcess();
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a game restart the screen closes without playing the animation.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }

    /// <summary>
    /// The player has left the guild: the guild data is dropped and the search list shown.
    /// </summary>
    public void LeaveGuild()
    {
        // Both values are cleared before ShowDefaultProcess, which reads GuildID. With GuildID at
        // 0 it hides the tabs and shows the search list, and that list never touches the now-null
        // guild data.
        Main.NetManage.GuildInfo = null;
        Main.SaveData.GuildID = 0;
        ShowDefaultProcess();
    }

    /// <summary>
    /// Members of a guild see its member list and the tabs; a player in no guild sees the search list.
    /// </summary>
    private void ShowDefaultProcess()
    {
        // A GuildID of 0 means the player is in no guild.
        bool inGuild = Main.SaveData.GuildID != 0;
        Btn_Tab_Member_Delegate.gameObject.SetActive(inGuild);
        Btn_Tab_Apply_Delegate.gameObject.SetActive(inGuild);
        Btn_Tab_Message_Delegate.gameObject.SetActive(inGuild);
        // Assigning the property, not the field, so the chosen list is rebuilt at once.
        CurrentProcess = inGuild ? GuildProcessName.Member : GuildProcessName.Search;
    }

    public void UpdateTabMember()
    {
        ClearRows(Row_Member);
        List<RDBGuildMember> members = mGuildInfo.Members;
        for (int i = 0; i < members.Count; i++)
        {
            Data_Member data = new Data_Member();
            // The position shown is 1-based and follows the order of the Members list, so the
            // first member shows "1".
            data.Index = (i + 1).ToString();
            data.DragonLv = members[i].DragonLv.ToString();
            data.MemberName = members[i].Name;
            data.MemberId = members[i].ID;
            data.Contribution = members[i].Contribution;
            data.isMe = members[i].ID == Main.SaveData.PlayerID;
            data.isBoss = members[i].ID == mGuildInfo.BossID;
            data.LastLogin = members[i].LastLogin;

            // The shell wraps the freshly shown row and fills its fields from data.
            Shell_Member shell = new Shell_Member(NewRow(Row_Member, i));
            shell.GetData(data);
        }
    }

    private void UpdateTabApply()
    {
        ClearRows(Row_Apply);
        // Rows follow the order of JoinList as received.
        List<mApply_Data> applies = mGuildInfo.JoinList;
        for (int i = 0; i < applies.Count; i++)
        {
            NewRow(Row_Apply, i).GetComponent<mApply_Shell>().GetData(applies[i]);
        }
    }

    private void UpdateTabMessage()
    {
        ClearRows(Row_Message);
        // The list is copied, so sorting reorders only this local list and never the guild data's
        // own Messages list.
        List<mMsg_Data> messages = new List<mMsg_Data>(mGuildInfo.Messages);
        messages.Sort(new MsgSerialComparer());
        for (int i = 0; i < messages.Count; i++)
        {
            NewRow(Row_Message, i).GetComponent<mMsg_Shell>().GetData(messages[i]);
        }
    }

    private void UpdateTabSearch()
    {
        ClearRows(Row_Search);
        List<Data_ApplyJoinGuild> guilds = Main.NetManage.GuildList;
        // With no guild list the search list is left empty, because it was already cleared above.
        if (guilds == null)
            return;
        for (int i = 0; i < guilds.Count; i++)
        {
            mSelectGuildShell shell = new mSelectGuildShell(NewRow(Row_Search, i));
            shell.GetData(guilds[i]);
        }
    }

    private static GameObject ListOf(GameObject template)
    {
        // The list container is the template's parent, so each template must sit directly under
        // its list.
        return template.transform.parent.gameObject;
    }

    /// <summary>
    /// A copy of the template under the same list, shown, one row height below the previous one.
    /// </summary>
    private static GameObject NewRow(GameObject template, int index)
    {
        // The copy starts with the template's own active state and position, so both are set
        // below.
        GameObject obj = Object.Instantiate(template) as GameObject;
        // Parenting keeps the world position, but the next lines overwrite localPosition relative
        // to the list. For example, a template at local y 0 with index 3 puts the row at y -240.
        obj.transform.parent = template.transform.parent;
        Vector3 pos = template.transform.localPosition;
        obj.transform.localPosition = new Vector3(pos.x, pos.y - index * ROW_HEIGHT, pos.z);
        // Rows are shown explicitly, so they appear even if the template itself is inactive.
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Drops every row of the template's list except the template itself.
    /// </summary>
    private static void ClearRows(GameObject template)
    {
        Transform list = template.transform.parent;
        // Destroy takes effect only at the end of the frame. Children stay in place while the loop
        // walks them, and walking backward also keeps the indices valid.
        for (int i = list.childCount - 1; i >= 0; i--)
        {
            GameObject obj = list.GetChild(i).gameObject;
            // The template is kept so that later rebuilds can copy it again.
            if (obj != template)
                GameObject.Destroy(obj);
        }
    }

    private void Onclick_Event(object Sender, object e)
    {
        UIButtonDelegate Temp = Sender as UIButtonDelegate;
        // A click from anything but a UIButtonDelegate is ignored, as is a tag with no case below.
        if (Temp == null)
            return;
        switch (Temp.Tag)
        {
            case TAG_BUTTON_BACK:
                // This asks the UI manager to close screen 57, which is this screen itself.
                Main.UIManager.CloseGameUI(57);
                break;
            case TAG_TAB_MEMBER:
                CurrentProcess = GuildProcessName.Member;
                break;
            case TAG_TAB_APPLY:
                CurrentProcess = GuildProcessName.Apply;
                break;
            case TAG_TAB_MESSAGE:
                CurrentProcess = GuildProcessName.Message;
                break;
        }
    }
}
