/*
 * Builds and drives an event menu window with up to four tabs (a glory battle, a guild event, a
 * fight event and a Trojan war section). Awake links components, fills label text, then wires
 * every button, hides the slot templates and places all tabs and Trojan panels in a hidden start
 * state. Open refreshes the data-driven parts, sends the server requests the player qualifies for,
 * and ends with CheckPage, which shows only the tabs whose conditions hold and picks the tab to
 * show. The flag openToTrojan is set before the Trojan team and shop buttons leave for another UI;
 * it makes CheckPage land on the Trojan tab on the next Open and is cleared when the opening
 * animation finishes. ChangeTroajnTab switches the Trojan section between its panels and button
 * sets.
 */
using System;
using UnityEngine;

public partial class UI_EventMenu : UIBase
{

    /// <summary>
    /// Read-only view of CurrentTrojanTab, which only ChangeTroajnTab changes in this code, and
    /// only for a tab other than None.
    /// </summary>
    public UI_EventMenu.ETrojanTab GetCurrentTrojanTab {
        get
        {
            return CurrentTrojanTab;
        }
    }

    /// <summary>
    /// One-time setup of sprites, depths, handlers, templates and start visibility; any exception
    /// during it is logged and the menu is closed.
    /// </summary>
    private void Init()
    {

        try
        {
            // Records the select-hint label's local position before any later step can move it.
            DEFAULT_SELECTHINT_POS = Lbl_SelectHint.cachedTransform.localPosition;

            // All three tab backgrounds start with the "U" sprite; only tab 1 is switched to "N"
            // below.
            GlobalFunction.SetSprite(this.Sprite_Tab1_BG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(this.Sprite_Tab2_BG, "BTN_003_U", string.Empty);
            GlobalFunction.SetSprite(this.Sprite_Tab3_BG, "BTN_003_U", string.Empty);

            // The default and gray label colors are read from the two labels as authored, so the
            // colors set on Lbl_Tab1 and Lbl_Tab2 in the scene define the palette.
            Tab_LabelDefalt_Color = Lbl_Tab1.color;
            Tab_LabelGray_Color = Lbl_Tab2.color;

            // Tab depths are placed around the tab background's depth: with a depth of 10, tab 2
            // goes to 8 and tab 1 first to 9 and then to 11, so tab 1 draws above the background
            // and tab 2 draws below it. Sprite_Tab3_BG keeps its depth.
            tabBtnInitDepth = SSprite_TabBG.depth;

            Sprite_Tab1_BG.depth = tabBtnInitDepth - 1;
            Sprite_Tab2_BG.depth = tabBtnInitDepth - 2;

            GlobalFunction.SetSprite(Sprite_Tab1_BG, "BTN_003_N", string.Empty);
            Sprite_Tab1_BG.depth = tabBtnInitDepth + 1;

            // Awake calls InitText before Init, so this text replaces the "PreSet" that InitText
            // put on Lbl_Tab2.
            Lbl_Tab2.text = "Guild Event";

            // Each tab handler is OnTabClick, and the Tag tells the tabs apart.
            Tab1_GloriousBattle_Delegate.Tag = (int)EventUnitTypes.Tab1;
            Tab2_Guild_Delegate.Tag = (int)EventUnitTypes.GUILD;
            Tab3_Fight_Delegate.Tag = (int)EventUnitTypes.FIGHT;
            Tab4_PreSet_Delegate.Tag = (int)EventUnitTypes.TROJAN;

            // Both the back button's click and a press on the menu background close the menu.
            this.Btn_Back_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);

            this.Event_Menu_SSprite_BG_Delegate.OnPress_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);

            // Handlers assigned with "=" replace whatever the delegate held, while "+=" adds to
            // it; both styles are used here.
            this.Btn_Retry_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRetryClick);
            this.Btn_Rank_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRankClick);

            this.ChallengerSlot_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnChallengerClick);

            this.Btn_OK_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnOKClick);

            this.Tab1_GloriousBattle_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
            this.Tab2_Guild_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
            this.Tab3_Fight_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);
            this.Tab4_PreSet_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnTabClick);

            this.AwardSlot_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnRndAwardInfoClick);
            this.Btn_Refresh_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRefreshClick);

            // Both arrays are indexed 0 to 4, so each must hold at least five entries; the medal
            // button and the reward slot at each index share OnFightGetClick.
            for (int i = 0; i < 5; i++)
            {
                this.Fight_MedalGet_UIButtonDelegate[i].OnClick_Event = new UIButtonDelegate.eventHandler(this.OnFightGetClick);
                this.Fight_RewardDelegate[i].OnClick_Event += new UIButtonDelegate.eventHandler(this.OnFightGetClick);
            }

            //UI elements
            SetupComponentNames();

            //Template
            this.Template_Challenger = new ChallengerCell();
            this.Template_Challenger.Obj = this.ChallengerSlot_Delegate.gameObject;
            this.Template_Challenger.Delegate = this.ChallengerSlot_Delegate;
            this.Template_Challenger.LV = this.Lbl_ChallengerLV;
            this.Template_Challenger.Icon = this.Sprite_ChallengerIcon;
            this.Template_Challenger.KingIcon = this.Sprite_King;
            this.Template_Challenger.Dragon = this.Sprite_Dragon;
            this.Template_Challenger.BG = this.Sprite_SlotBG;
            this.Template_Challenger.ChallengerSlotAnimetion = this.ChallengerSlotAnimetion;
            this.Template_Challenger.Obj.SetActive(false);

            // The award template likewise wraps the existing AwardSlot object and is hidden before
            // CreateChallengerSlot and CreateAwardSlot run.
            this.Template_Award = new AwardCell();
            this.Template_Award.Init(AwardSlot_Delegate.gameObject);
            this.Template_Award.SetActive(false);

            this.CreateChallengerSlot();
            this.CreateAwardSlot();

            // Tabs 2 to 4 and the retry button start hidden. CheckPage later decides which tabs
            // appear, and it also hides tab 1 each time it runs.
            this.Lbl_NoAvailableEventHint.cachedGameObject.SetActive(false);
            this.Tab2_Guild.gameObject.SetActive(false);
            this.Tab3_Fight.gameObject.SetActive(false);
            this.Tab4_PreSet.gameObject.SetActive(false);

            this.Btn_Retry.gameObject.SetActive(false);
            this.Btn_Refresh.gameObject.SetActive(true);

            // The Trojan data is initialized before the award widgets and the Trojan war setup
            // that follow.
            Net_TrojanData.MySelf.Init();
            this.InitTrojanAward();

            Init_TrojanWar();

            SetupTrojanChallengeCellComponentNames();

            // None hides the Trojan area, the shop button and the award button, and it leaves
            // CurrentTrojanTab unchanged while setting the Tab4 title.
            ChangeTroajnTab(UI_EventMenu.ETrojanTab.None);

            this.Btn_T_Refresh_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TRefresh);
            this.Btn_T_AddApple_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_AddApple);
            this.Btn_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_Troop);
            this.Btn_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_General);
            this.Btn_T_Award_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanAward);
            // The award button and a click on SSprite_BG both go to OnClick_TrojanAward.
            this.SSprite_BG_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanAward);
            this.Btn_Auto_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamAutoClick);
            this.Btn_T_Shop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanShopClick);
            this.Btn_T_Team_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamClick);
            this.Btn_T_Past_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanPastClick);

            // Both war buttons share one handler, and ChangeTroajnTab shows at most one of them at
            // a time.
            this.Btn_Trojanwar01_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanWar);
            this.Btn_Trojanwar02_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_TrojanWar);

            // The general and troop buttons of all three rows share one handler per kind, and the
            // row is told apart by the Tag set below.
            this.Btn_Front_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);
            this.Btn_Middle_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);
            this.Btn_Back_General_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamGeneralClick);

            this.Btn_Front_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);
            this.Btn_Middle_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);
            this.Btn_Back_Troop_UIButtonDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnTrojanTeamTroopClick);

            // Each Tag is cast straight back to UI_EventShop.ETeamPos.
            this.Btn_Front_General_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Front;
            this.Btn_Middle_General_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Middle;
            this.Btn_Back_General_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Back;

            this.Btn_Front_Troop_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Front;
            this.Btn_Middle_Troop_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Middle;
            this.Btn_Back_Troop_UIButtonDelegate.Tag = (int)UI_EventShop.ETeamPos.Back;

        } catch (Exception e) {
            // The exception is logged with this component as its context object, and the menu is
            // closed rather than left half wired.
            Debug.LogException(e, this);
            this.Close();
        }

    }

    /// <summary>
    /// StartComponentLinks runs first so the label and widget fields are set before InitText and
    /// Init read them.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();

        this.InitText();

        this.Init();
    }

    /// <summary>
    /// Each label is written only if its field is set. The `!= null` checks and the bare `if
    /// (field)` checks both go through UnityEngine.Object's null test, which also treats destroyed
    /// objects as null.
    /// </summary>
    private void InitText()
    {
        //Title:Event
        if (this.Lbl_Title != null)
        {
            this.Lbl_Title.text = "Event";
        }

        //Btn_Rank:Rank
        if (this.Lbl_Btn_Rank != null)
        {
            this.Lbl_Btn_Rank.text = "Rank";
        }

        //Btn_Refresh:Refresh
        if (this.Lbl_Btn_Refresh != null)
        {
            this.Lbl_Btn_Refresh.text = "Refresh";
        }

        //Btn_OK:CONSTSTRING.UI_COMMON_OK
        if (this.Lbl_Btn_OK != null)
        {
            this.Lbl_Btn_OK.text = CONSTSTRING.UI_COMMON_OK;
        }

        //Btn_Retry:X
        if (this.Lbl_Btn_Retry != null)
        {
            this.Lbl_Btn_Retry.text = "X";
        }

        //Btn_Retry_Ruby
        if (this.Lbl_Btn_Retry_RubyNumber != null)
        {
            // The retry price label shows resetPrice as it is when Awake runs.
            this.Lbl_Btn_Retry_RubyNumber.text = resetPrice.ToString();
        }

        //ChallengerSlot
        if (this.Lbl_ChallengerLV != null)
        {
            this.Lbl_ChallengerLV.text = string.Empty;
        }

        //Challenge:
        if (this.Lbl_Chellenge != null)
        {
            this.Lbl_Chellenge.text = "Challenge:";
        }

        //AwardSlot:Award:
        if (this.Lbl_AwardName != null)
        {
            this.Lbl_AwardName.text = "Award:";
        }

        //Event_Intro:Challenge opponents, have access to the legendary props army.
        if (this.Lbl_Intro != null)
        {
            this.Lbl_Intro.text = "Challenge opponents, have access to the legendary props army.";
        }

        //Time
        if (this.Lbl_Time != null)
        {
            // The scan starts at index 1, so row 0 of AwardDataTable is never checked. The first
            // row with MarkID 529 supplies the time range and ends the loop; if no row matches,
            // Lbl_Time keeps its existing text.
            for (int i = 1; i < Main.TableManager.AwardDataTable.Length; i++)
            {
                if (Main.TableManager.AwardDataTable[i].MarkID == 529)
                {
                    System.DateTime tempDateBegin = GlobalFunction.Double_To_DateTime(Main.TableManager.AwardDataTable[i].Start_Time);
                    System.DateTime tempDateEnd = GlobalFunction.Double_To_DateTime(Main.TableManager.AwardDataTable[i].End_Time);
                    // Prints as year/month/day time ~ year/month/day time, with month and day not
                    // zero-padded (month 3 shows as "3"). The time part comes from
                    // ToShortTimeString, which follows the current culture.
                    this.Lbl_Time.text = string.Format("{0}/{1}/{2} {3} ~ {4}/{5}/{6} {7}", tempDateBegin.Year, tempDateBegin.Month, tempDateBegin.Day, tempDateBegin.ToShortTimeString(), tempDateEnd.Year, tempDateEnd.Month, tempDateEnd.Day, tempDateEnd.ToShortTimeString());
                    break;
                }
            }
        }

        //Select Challenger:
        if (this.Lbl_SelectChallenger != null)
        {
            this.Lbl_SelectChallenger.text = "Select Challenger:";
        }

        //Score:
        if (this.Lbl_Score != null)
        {
            this.Lbl_Score.text = "Score:";
        }

        //Lbl_Score_Num:
        if (this.Lbl_Score_Num != null)
        {
            this.Lbl_Score_Num.text = string.Empty;
        }

        if (this.Lbl_NoAvailableEventHint != null)
        {
            this.Lbl_NoAvailableEventHint.text = "No Available Event";
        }

        if (this.Lbl_Tab1 != null)
        {
            this.Lbl_Tab1.text = "Glorious Battle";
        }

        if (this.Lbl_Tab2 != null)
        {
            this.Lbl_Tab2.text = "PreSet";
        }

        if (this.Lbl_FoodNumber != null)
        {
            this.Lbl_FoodNumber.text = string.Empty;
        }

        if (this.Lbl_RubyNumber != null)
        {
            this.Lbl_RubyNumber.text = string.Empty;
        }

        if (this.Lbl_StoneNumber != null)
        {
            this.Lbl_StoneNumber.text = string.Empty;
        }

        if (this.Fight_Massage)
        {
            this.Fight_Massage.text = string.Empty;
        }

        if (this.Fight_Caption)
        {
            this.Fight_Caption.text = "Explanation：";
        }

        if (this.Fight_CaptionMassage)
        {
            this.Fight_CaptionMassage.text = string.Empty;
        }

        if (this.Label_T_Team)
        {
            this.Label_T_Team.text = CONSTSTRING.UI_EVENTMENU_BTN_TEAM;
        }

        if (this.Label_Front_Title)
        {
            this.Label_Front_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_FRONT_ROW_TITLE;
        }

        if (this.Label_Middle_Title)
        {
            this.Label_Middle_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_MIDDLE_ROW_TITLE;
        }

        if (this.Label_Back_Title)
        {
            this.Label_Back_Title.text = CONSTSTRING.UI_EVENTMENU_TEAM_BACK_ROW_TITLE;
        }

        if (this.Label_T_Past)
        {
            this.Label_T_Past.text = CONSTSTRING.UI_EVENTMENU_BTN_PAST;
        }

        if (this.Label_Trojanwar01)
        {
            this.Label_Trojanwar01.text = CONSTSTRING.UI_EVENTMENU_BTN_WAR;
        }

        if (this.Label_Trojanwar02)
        {
            this.Label_Trojanwar02.text = CONSTSTRING.UI_EVENTMENU_BTN_WAR;
        }

        if (this.Label_Troop)
        {
            this.Label_Troop.text = "Troop";
        }

        if (this.Label_General)
        {
            this.Label_General.text = CONSTSTRING.UI_TROOP_GENERAL;
        }

        if (this.Label_Auto)
        {
            this.Label_Auto.text = CONSTSTRING.UI_EVENTMENU_BTN_AUTO;
        }

        if (this.Label_T_Award)
        {
            this.Label_T_Award.text = CONSTSTRING.UI_EVENTMENU_BTN_AWARD;
        }

        if (this.Label_T_Shop)
        {
            this.Label_T_Shop.text = CONSTSTRING.UI_EVENTSHOP_SHOP;
        }

        if (this.Label_TrojanwarAward_Title)
        {
            this.Label_TrojanwarAward_Title.text = CONSTSTRING.UI_EVENTMENU_BTN_AWARD;
        }

        if (this.Label_TrojanwarAward_Explan01)
        {
            this.Label_TrojanwarAward_Explan01.text = CONSTSTRING.UI_EVENTMENU_TAWARD_EXPLAIN1;
        }

        if (this.Label_TrojanwarAward_Explan02)
        {
            this.Label_TrojanwarAward_Explan02.text = CONSTSTRING.UI_EVENTMENU_TAWARD_EXPLAIN2;
        }

        if (this.Label_1st)
        {
            this.Label_1st.text = CONSTSTRING.UI_EVENTMENU_TAWARD_1ST;
        }

        if (this.Label_2nd)
        {
            this.Label_2nd.text = CONSTSTRING.UI_EVENTMENU_TAWARD_2ND;
        }

        if (this.Label_3rd)
        {
            this.Label_3rd.text = CONSTSTRING.UI_EVENTMENU_TAWARD_3RD;
        }

        if (this.Label_10th)
        {
            this.Label_10th.text = CONSTSTRING.UI_EVENTMENU_TAWARD_10TH;
        }

        if (this.Label_50th)
        {
            this.Label_50th.text = CONSTSTRING.UI_EVENTMENU_TAWARD_50TH;
        }

        if (this.Label_1stChat_test)
        {
            this.Label_1stChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
        }

        if (this.Label_2ndChat_test)
        {
            this.Label_2ndChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
        }

        if (this.Label_3rdChat_test)
        {
            this.Label_3rdChat_test.text = CONSTSTRING.UI_EVENTMENU_TAWARD_TEST;
        }

        if (this.Label_T_Refresh)
        {
            this.Label_T_Refresh.text = CONSTSTRING.UI_EVENTMENU_BTN_REFRESH;
        }
    }

    /// <summary>
    /// Fills slots 0 to 2 (1st, 2nd and 3rd place) of each award array with the parent object of
    /// the matching label or sprite, so each array needs at least three entries.
    /// </summary>
    private void InitTrojanAward()
    {
        this.TAward_Chat[0] = this.Label_1stChat_test.cachedTransform.parent.gameObject;
        this.TAward_Chat[1] = this.Label_2ndChat_test.cachedTransform.parent.gameObject;
        this.TAward_Chat[2] = this.Label_3rdChat_test.cachedTransform.parent.gameObject;

        this.TAward_Crown[0] = this.Sprite_1stCrown_Crown.cachedTransform.parent.gameObject;
        this.TAward_Crown[1] = this.Sprite_2ndCrown_Crown.cachedTransform.parent.gameObject;
        this.TAward_Crown[2] = this.Sprite_3rdCrown_Crown.cachedTransform.parent.gameObject;

        this.TAward_Deco1[0] = this.Sprite_1st01_Cloud.cachedTransform.parent.gameObject;
        this.TAward_Deco1[1] = this.Sprite_2nd01_Circle01.cachedTransform.parent.gameObject;
        this.TAward_Deco1[2] = this.Sprite_3rd01_Star01.cachedTransform.parent.gameObject;

        this.TAward_Deco2[0] = this.Sprite_1st02_Flower.cachedTransform.parent.gameObject;
        this.TAward_Deco2[1] = this.Sprite_2nd02_RStar01.cachedTransform.parent.gameObject;
        this.TAward_Deco2[2] = this.Sprite_3rd02_Pluse01.cachedTransform.parent.gameObject;

        // Re-pivots SSprite_BG to its center and moves it to x = 0, y = 0 while keeping its z, so
        // the background is centered on its parent.
        this.SSprite_BG.pivot = UIWidget.Pivot.Center;
        this.SSprite_BG.cachedTransform.localPosition = new Vector3(0, 0, this.SSprite_BG.cachedTransform.localPosition.z);
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // The selection id is reset before base.Open runs.
        this.nowSelectID = 0;

        base.Open(AniPlayer);

        Main.UIManager.ClearResChgObjList(39, true);

        Main.SoundManager.PlaySound(7);

        this.UpdateInfo();

        SetChoose(this.ChallengerCellList, this.selectIndex);

        SetAwardSlot(this.AwardCellList, this.gloryTreasureData);

        this.CheckRank();

        this.CheckOK();

        this.CheckRetry();

        RefreshSelectHint();

        if (Lbl_Btn_Refresh_RubyNumber != null)
        {
            this.UpdateRefreshInfo();
        }

        // The request is sent only while there is no glory battle info yet and the same switch,
        // level and flag conditions that CheckPage needs for tab 1 hold. Tab 1 therefore cannot be
        // shown during the same Open that sends this request.
        if (this.gloryBattleData.Info == null
            &&
               Main.SwitchInfo.GlorySwitch != 1 &&
               (Main.SaveData.Lv >= 15 && Main.SaveData.FlagS.GetFlag_Infinity(529)))
        {
            Main.NetManage.SendMsg_030_001();
        }

        Main.NetManage.SendMsg_045_001(GlobalFunction.GetMarket());

        // _TrojanwarStatus is set here when the Trojan conditions pass, and CheckPage reads it to
        // decide whether tab 4 is shown.
        if(CheckTrojanUICanOpen())
        {
            _TrojanwarStatus = true;
            Main.NetManage.SendMsg_022_002();
        }

        // Runs last so that tab visibility reflects the flags and data set above.
        CheckPage();
    }

    /// <summary>
    /// True only when the Trojan switch is 0, DrogenLv reaches parameter 89's N4 and at least three
    /// troops are opened. With an N4 of 20, level 20 with three troops passes, but level 20 with
    /// two troops does not.
    /// </summary>
    public bool CheckTrojanUICanOpen()
    {
        if(Main.SwitchInfo.Trojan == 0)
        {
            if(Main.SaveData.DrogenLv >= Main.TableManager.GetParm(89).N4 && GlobalFunction.GetTroopOpenedNum() >= 3)
            {
                return true;
            }
        }

        return false;
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a game restart the menu closes through base.Close() without the animation player,
        // instead of through the animated close.
        if (Main.GameStatus != EGameStatus.ReStartGame)
        {
            base.Close(AniPlayer);
        }
        else
        {
            base.Close();
        }
    }

    public override void WhenAnimationFinish(UIBase.UI_AnimationStatus status)
    {
        base.WhenAnimationFinish(status);

        switch(status)
        {
            case UI_AnimationStatus.UAS_OPENING:
                {
                    // openToTrojan only needs to last until the opening animation ends; CheckPage
                    // has already read it during Open.
                    openToTrojan = false;
                } break;
        }

    }

    /// <summary>
    /// Each shown tab takes the next free Tabposition slot, so the list needs as many entries as
    /// tabs can be visible at once, up to four.
    /// </summary>
    public void CheckPage()
    {
        int tabCount = 0;
        bool tabflag = false;

        this.Tab1_GloriousBattle.gameObject.SetActive(false);
        this.Tab2_Guild.gameObject.SetActive(false);
        this.Tab3_Fight.gameObject.SetActive(false);
        this.Tab4_PreSet.gameObject.SetActive(false);

        if( (this.gloryBattleData.Info != null) &&
            (Main.SwitchInfo.GlorySwitch != 1 && (Main.SaveData.Lv >= 15 && Main.SaveData.FlagS.GetFlag_Infinity(529)))
          )
        {
            this.Tab1_GloriousBattle.gameObject.SetActive(true);

            Tab1_GloriousBattle.gameObject.LocalPostion(Tabposition[tabCount]);
            ++tabCount;

            // The first visible tab among glory battle, fight and Trojan becomes the current unit
            // type; the guild tab is never chosen here.
            if(!tabflag)
            {
                _CurrentUnitTypes = EventUnitTypes.Tab1;
                tabflag = true;
            }
        }
        
        if( Main.SaveData.GuildID != 0 )
        {
            this.Tab2_Guild.gameObject.SetActive( true );

            // When only the guild and Trojan tabs are visible, the guild tab takes Tabposition[0],
            // the Trojan tab takes [1], and the Trojan tab becomes current.
            Tab2_Guild.gameObject.LocalPostion(Tabposition[tabCount]);
            ++tabCount;
        }

        if( this._FightStatus )
        {
            this.Tab3_Fight.gameObject.SetActive( true );

            Tab3_Fight.gameObject.LocalPostion(Tabposition[tabCount]);
            ++tabCount;

            if (!tabflag)
            {
                _CurrentUnitTypes = EventUnitTypes.FIGHT;
                tabflag = true;
            }
        }

        if (this._TrojanwarStatus)
        {
            this.Tab4_PreSet.gameObject.SetActive(true);

            Tab4_PreSet.gameObject.LocalPostion(Tabposition[tabCount]);
            ++tabCount;

            if (!tabflag)
            {
                _CurrentUnitTypes = EventUnitTypes.TROJAN;
                tabflag = true;
            }
            // openToTrojan or refreshToTrojan makes the Trojan tab current even when an earlier
            // tab would have been chosen.
            if (openToTrojan || refreshToTrojan)
            {
                _CurrentUnitTypes = EventUnitTypes.TROJAN;
            }
        }

        // When only the guild tab is visible, tabflag stays false, so TabUnitTable is not called
        // and _CurrentUnitTypes keeps its earlier value.
        if(tabflag)
        {
            this.TabUnitTable(_CurrentUnitTypes);
        }
    }

    /// <summary>
    /// Sends the best battle array only when it differs from the current one, judged by the general
    /// id and troop id of all three rows.
    /// </summary>
    private void OnTrojanTeamAutoClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        RDBTrojanBattleArray bestBattleArray = Main.SaveData.GetBestTrojanBattleArray();
        RDBTrojanBattleArray currentArray = Main.SaveData.Trojan.Battle.BattleArray;

        if (bestBattleArray.Front.GeneralSId == currentArray.Front.GeneralSId && bestBattleArray.Front.TroopId == currentArray.Front.TroopId
            &&
            bestBattleArray.Middle.GeneralSId == currentArray.Middle.GeneralSId && bestBattleArray.Middle.TroopId == currentArray.Middle.TroopId
            &&
            bestBattleArray.Back.GeneralSId == currentArray.Back.GeneralSId && bestBattleArray.Back.TroopId == currentArray.Back.TroopId)
        {
            return;
        }

        Main.NetManage.SendMsg_022_003(bestBattleArray);
    }

    private void OnTrojanTeamClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        ChangeTroajnTab(ETrojanTab.Team);
    }

    private void OnTrojanPastClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // Only a request is sent here; this handler does not itself switch to the Past tab.
        Main.NetManage.SendMsg_022_005();
    }

    private void OnTrojanTeamGeneralClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // Set before leaving for UI 79, so when this menu opens again CheckPage makes the Trojan
        // tab current.
        openToTrojan = true;

        // The Tag holds the ETeamPos assigned in Init, so it is cast back directly.
        UI_EventShop.ETeamPos pos = (UI_EventShop.ETeamPos)tmpScript.Tag;

        UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.General, pos);

        Main.UIManager.ShowGameUI(79, true, false);
    }

    private void OnTrojanTeamTroopClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        openToTrojan = true;

        UI_EventShop.ETeamPos pos = (UI_EventShop.ETeamPos)tmpScript.Tag;

        UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.Soldier, pos);

        Main.UIManager.ShowGameUI(79, true, false);
    }

    /// <summary>
    /// Unlike the other handlers, this one does not check the sender; it opens UI 79 on the shop
    /// content with no team position.
    /// </summary>
    private void OnTrojanShopClick(object sender, object e)
    {
        openToTrojan = true;

        UI_EventShop.SetEType(UI_EventShop.EContentType.Shop, UI_EventShop.ETeamType.General, UI_EventShop.ETeamPos.None);

        Main.UIManager.ShowGameUI(79, true, false);
    }

    public void ChangeTroajnTab(UI_EventMenu.ETrojanTab tab)
    {
        // A real tab stores itself as the current tab and gets TITLE1. With None, the title shows
        // a countdown only when a Trojan id exists and fewer than 30 minutes remain until the next
        // reset: 12 minutes left uses TITLE2, while 45 minutes left uses TITLE1.
        if (tab != ETrojanTab.None)
        {
            this.CurrentTrojanTab = tab;
            this.Lbl_Tab4.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE1;
        }
        else if (Net_TrojanData.MySelf.ID > 0 && GlobalFunction.DateTimeToTimeGapMinute(GlobalFunction.ServerDateTime, 
                        Net_TrojanData.NextResetTime.ToDateTime()) < 30)
        {
            this.Lbl_Tab4.text = string.Format(CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE2, 
                    GlobalFunction.DateTimeToTimeGapString5(GlobalFunction.ServerDateTime, 
                    Net_TrojanData.NextResetTime.ToDateTime()));
        }
        else
        {
            this.Lbl_Tab4.text = CONSTSTRING.UI_EVENTMENU_TROJAN_TAB_TITLE1;
        }

        // All three panels are hidden first, so at most one of them is visible after the switch
        // below.
        GlobalFunction.SetActiveCarefully(this.T_ChallengerPanel.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(this.Team.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(this.T_PastPanel.cachedGameObject, false);

        // None hides the whole Trojan area and its shop and award buttons. None has no case in the
        // switch, so the other buttons keep their current state.
        if (tab == ETrojanTab.None)
        {
            GlobalFunction.SetActiveCarefully(this.Tab_Trojanwar.cachedGameObject, false);
            this.Btn_T_Shop.gameObject.SetActive(false);
            this.Btn_T_Award.gameObject.SetActive(false);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(this.Tab_Trojanwar.cachedGameObject, true);
            this.Btn_T_Shop.gameObject.SetActive(true);
            this.Btn_T_Award.gameObject.SetActive(true);
        }

        switch (tab)
        {
            // The challenger panel shows the team, past and refresh buttons and hides both war
            // buttons and the troop and general buttons.
            case ETrojanTab.Trojan:
                {
                    GlobalFunction.SetActiveCarefully(this.T_ChallengerPanel.cachedGameObject, true);
                    this.Btn_T_Team.gameObject.SetActive(true);                    
                    this.Btn_T_Past.gameObject.SetActive(true);

                    this.Btn_T_Refresh.gameObject.SetActive(true);

                    this.Btn_Trojanwar01.gameObject.SetActive(false);
                    this.Btn_Trojanwar02.gameObject.SetActive(false);

                    this.Btn_Troop.gameObject.SetActive(false);
                    this.Btn_General.gameObject.SetActive(false);
                } break;
            // The team panel shows the first war button and the troop and general buttons, and its
            // content is rebuilt through UpdateTrojanContent.
            case ETrojanTab.Team:
                {
                    GlobalFunction.SetActiveCarefully(this.Team.cachedGameObject, true);

                    this.Btn_Trojanwar01.gameObject.SetActive(true);
                    this.Btn_T_Past.gameObject.SetActive(true);

                    this.Btn_Troop.gameObject.SetActive(true);
                    this.Btn_General.gameObject.SetActive(true);

                    this.Btn_T_Refresh.gameObject.SetActive(false);
                    this.Btn_T_Team.gameObject.SetActive(false);
                    this.Btn_Trojanwar02.gameObject.SetActive(false);

                    UpdateTrojanContent(tab);
                }break;
            // The past panel shows the team button and the second war button, hides the rest, and
            // is filled by Open_PnlPast.
            case ETrojanTab.Past:
                {
                    GlobalFunction.SetActiveCarefully(this.T_PastPanel.cachedGameObject, true);
                    this.Btn_T_Team.gameObject.SetActive(true);
                    this.Btn_Trojanwar02.gameObject.SetActive(true);


                    this.Btn_T_Refresh.gameObject.SetActive(false);
                    this.Btn_T_Past.gameObject.SetActive(false);

                    this.Btn_Trojanwar01.gameObject.SetActive(false);

                    this.Btn_Troop.gameObject.SetActive(false);
                    this.Btn_General.gameObject.SetActive(false);

                    Open_PnlPast();
                } break;
        }
    }

    /// <summary>
    /// Redraws the content of the tab stored as current, which ChangeTroajnTab set last for a tab
    /// other than None.
    /// </summary>
    public void UpdateTrojanContent()
    {
        UpdateTrojanContent(CurrentTrojanTab);
    }
}
