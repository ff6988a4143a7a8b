/*
 * Defines the event menu's data types and the logic behind its four tabs: the glorious battle, a
 * guild tab that only shows a hint, the fight tab's reward buttons, and the team battle with its
 * views. StartComponentLinks first binds every named widget under the menu to a field.
 * CreateChallengerSlot and CreateAwardSlot then clone the glory slots from templates, which
 * UpdateInfo, SetChoose and SetAwardSlot fill. Server state is read from Main.NetManage on every
 * access, and empty objects come back until the server has sent it. Clicks arrive as
 * UIButtonDelegate events whose Tag carries a tab, slot or challenger index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_EventMenu : UIBase
{
    /// <summary>
    /// The views of the team-battle (Arena of King) tab. None is the state while another tab shows.
    /// </summary>
    public enum ETrojanTab
    {
        None,
        /// <summary>
        /// This is the challenger view, which both Init_TrojanWar and the TROJAN tab switch to.
        /// </summary>
        Trojan,
        /// <summary>
        /// UpdateTrojanContent fills this view with the saved line-up.
        /// </summary>
        Team,
        Past
    }

    /// <summary>
    /// In the order of the tabs' Tag (0..3), which OnTabClick casts to this type.
    /// </summary>
    public enum EventUnitTypes
    {
        /// <summary>
        /// Tag 0 is the glorious battle. TabUnitTable switches its background sprite, label colour
        /// and intro panel.
        /// </summary>
        Tab1,
        GUILD,
        FIGHT,
        /// <summary>
        /// Tag 3 has no background sprite switched in TabUnitTable; only Lbl_Tab4's colour follows
        /// it.
        /// </summary>
        TROJAN
    }

    /// <summary>
    /// One challenger slot of the glory battle: the slot object and the widgets it shows.
    /// </summary>
    public class ChallengerCell
    {
        /// <summary>
        /// Obj is the clone itself. CreateChallengerSlot finds the other fields among its children
        /// by their GameObject names.
        /// </summary>
        public GameObject Obj;
        public UIButtonDelegate Delegate;
        public UILabel LV;
        public UISprite Icon;
        public UISprite KingIcon;
        public UISprite Dragon;
        public UISprite BG;
        /// <summary>
        /// Its GameObject is active only on the chosen slot, as SetChoose sets it.
        /// </summary>
        public TweenAlpha ChallengerSlotAnimetion;
    }

    /// <summary>
    /// One treasure slot of the glory battle: its icon and name.
    /// </summary>
    public class AwardCell
    {
        public GameObject Obj;
        public UIButtonDelegate Delegate;
        public UISprite Icon;
        public UILabel Name;

        /// <summary>
        /// Init takes the first UISprite and the first UILabel under obj in hierarchy order,
        /// inactive ones included. A slot without either throws IndexOutOfRangeException. The
        /// delegate must sit on obj itself, since GetComponent looks at no child.
        /// </summary>
        public void Init(GameObject obj)
        {
            this.Obj = obj;
            this.Delegate = obj.GetComponent<UIButtonDelegate>();
            this.Icon = obj.GetComponentsInChildren<UISprite>(true)[0];
            this.Name = obj.GetComponentsInChildren<UILabel>(true)[0];
        }

        public void SetActive(bool active)
        {
            this.Obj.SetActive(active);
        }
    }

    /// <summary>
    /// The team battle as the server last sent it (022-002).
    /// </summary>
    public class NetTrojanData
    {
        /// <summary>
        /// It starts as an empty entry, so ID reads 0, meaning not joined, before the server fills
        /// it.
        /// </summary>
        public TrojanMySelf MySelf = new TrojanMySelf();

        /// <summary>
        /// Delphi date of the next reset of the team battle, the one the tab title counts down to.
        /// </summary>
        public double NextResetTime;
    }

    /// <summary>
    /// The player's own entry in the team battle; an ID of 0 means the player has not joined.
    /// </summary>
    public class TrojanMySelf
    {
        public int ID;

        public void Init()
        {
            // Only the id is held here, and it comes from the server as it is: nothing to prepare.
        }
    }

    /// <summary>
    /// The glory battle as the server sent it (030-001); Info stays null until then.
    /// </summary>
    public class GloryBattleData
    {
        public GloryBattleInfo Info;
    }

    public class GloryBattleInfo
    {
        /// <summary>
        /// UpdateInfo writes it into Lbl_Score_Num.
        /// </summary>
        public int Score;

        /// <summary>
        /// Diamonds for a new set of challengers (Retry).
        /// </summary>
        public int ResetPrice;

        /// <summary>
        /// Diamonds for a new set of treasures (Refresh).
        /// </summary>
        public int RefreshPrice;

        /// <summary>
        /// The array starts empty instead of null, so the Length checks in CheckOK, CheckRetry and
        /// the slot loops work on a fresh object. An empty array is what makes Retry show and OK
        /// hide.
        /// </summary>
        public GloryChallenger[] Challengers = new GloryChallenger[0];

        /// <summary>
        /// Kinds of the treasures on offer: 0 ring, 1 headdress, 2 necklace, 3 treasure.
        /// </summary>
        public int[] Treasures = new int[0];
    }

    public class GloryChallenger
    {
        /// <summary>
        /// UpdateInfo matches it against nowSelectID, and OnOKClick sends it. Since 0 means no
        /// choice there, a challenger with ID 0 cannot be challenged.
        /// </summary>
        public int ID;
        public int LV;
        /// <summary>
        /// King and Dragon switch the slot's crown and dragon sprites on or off in
        /// CreateChallengerSlot.
        /// </summary>
        public bool King;
        public bool Dragon;
    }

    /// <summary>
    /// Indexed by treasure kind in the order listed on GloryBattleInfo.Treasures. A kind outside
    /// 0..3 throws IndexOutOfRangeException in SetAwardSlot.
    /// </summary>
    private static readonly string[] TREASURE_SPRITE_NAMES = new string[]
    {
        CONSTSTRING.GLORY_RING_SPRITE_NAME,
        CONSTSTRING.GLORY_HEAD_DRESS_SPRITE_NAME,
        CONSTSTRING.GLORY_NECKLACE_SPRITE_NAME,
        CONSTSTRING.GLORY_TREASURE_SPRITE_NAME
    };

    /// <summary>
    /// Uses the same index as TREASURE_SPRITE_NAMES, so both arrays must keep one order and length.
    /// </summary>
    private static readonly string[] TREASURE_NAMES = new string[]
    {
        CONSTSTRING.GLORY_RING_NAME,
        CONSTSTRING.GLORY_HEAD_DRESS_NAME,
        CONSTSTRING.GLORY_NECKLACE_NAME,
        CONSTSTRING.GLORY_TREASURE_NAME
    };

    #region Unity UI
    /// <summary>
    /// StartComponentLinks assigns each of these from the child whose GameObject name matches the
    /// field name without its _Delegate or _UIButtonDelegate ending. A field whose object is absent
    /// from the hierarchy stays null.
    /// </summary>
    public UILabel Lbl_Title;
    public UIButtonDelegate Btn_Back_Delegate;
    public UIButtonDelegate Event_Menu_SSprite_BG_Delegate;

    public UISlicedSprite SSprite_TabBG;
    /// <summary>
    /// Each tab object carries both a UIButton and a UIButtonDelegate, so each tab has two fields
    /// filled from one name.
    /// </summary>
    public UIButton Tab1_GloriousBattle;
    public UIButtonDelegate Tab1_GloriousBattle_Delegate;
    public UISprite Sprite_Tab1_BG;
    public UILabel Lbl_Tab1;
    public UIButton Tab2_Guild;
    public UIButtonDelegate Tab2_Guild_Delegate;
    public UISprite Sprite_Tab2_BG;
    public UILabel Lbl_Tab2;
    public UIButton Tab3_Fight;
    public UIButtonDelegate Tab3_Fight_Delegate;
    public UISprite Sprite_Tab3_BG;
    public UIButton Tab4_PreSet;
    public UIButtonDelegate Tab4_PreSet_Delegate;
    public UILabel Lbl_Tab4;

    public UILabel Lbl_NoAvailableEventHint;

    //Glorious battle
    public UILabel Lbl_Intro;
    public UILabel Lbl_Time;
    public UILabel Lbl_Score;
    public UILabel Lbl_Score_Num;
    public UILabel Lbl_SelectChallenger;
    public UILabel Lbl_SelectHint;
    public UIButtonDelegate ChallengerSlot_Delegate;
    public UISprite Sprite_SlotBG;
    public UISprite Sprite_ChallengerIcon;
    public UISprite Sprite_King;
    public UISprite Sprite_Dragon;
    public UILabel Lbl_ChallengerLV;
    public TweenAlpha ChallengerSlotAnimetion;
    public UILabel Lbl_Chellenge;
    public UILabel Lbl_AwardName;
    public UILabel Lbl_FoodNumber;
    public UILabel Lbl_RubyNumber;
    public UILabel Lbl_StoneNumber;
    public UIButtonDelegate AwardSlot_Delegate;
    public UIButtonDelegate Btn_Rank_Delegate;
    public UILabel Lbl_Btn_Rank;
    public UIButton Btn_Refresh;
    public UIButtonDelegate Btn_Refresh_Delegate;
    public UILabel Lbl_Btn_Refresh;
    public UILabel Lbl_Btn_Refresh_RubyNumber;
    public UIButton Btn_Retry;
    public UIButtonDelegate Btn_Retry_Delegate;
    public UILabel Lbl_Btn_Retry;
    public UILabel Lbl_Btn_Retry_RubyNumber;
    public UIButtonDelegate Btn_OK_Delegate;
    public UILabel Lbl_Btn_OK;

    //Fight
    public UILabel Fight_Caption;
    public UILabel Fight_CaptionMassage;
    public UILabel Fight_Massage;
    /// <summary>
    /// Both arrays have five slots, filled from Fight_Reward0..4 and Fight_MedalGet0..4.
    /// SetupComponentNames needs all ten, or it throws NullReferenceException.
    /// </summary>
    public UIButtonDelegate[] Fight_RewardDelegate = new UIButtonDelegate[5];
    public UIButtonDelegate[] Fight_MedalGet_UIButtonDelegate = new UIButtonDelegate[5];

    //Team battle
    public UIButton Btn_T_Shop;
    public UIButtonDelegate Btn_T_Shop_UIButtonDelegate;
    public UILabel Label_T_Shop;
    public UIButton Btn_T_Award;
    public UIButtonDelegate Btn_T_Award_UIButtonDelegate;
    public UILabel Label_T_Award;
    public UIPanel Tab_Trojanwar;
    public UIPanel T_ChallengerPanel;
    public UIButtonDelegate Btn_T_AddApple_UIButtonDelegate;
    public UIPanel Team;
    public UILabel Label_Front_Title;
    public UILabel Label_Middle_Title;
    public UILabel Label_Back_Title;
    public UIButtonDelegate Btn_Front_General_UIButtonDelegate;
    public UIButtonDelegate Btn_Middle_General_UIButtonDelegate;
    public UIButtonDelegate Btn_Back_General_UIButtonDelegate;
    public UIButtonDelegate Btn_Front_Troop_UIButtonDelegate;
    public UIButtonDelegate Btn_Middle_Troop_UIButtonDelegate;
    public UIButtonDelegate Btn_Back_Troop_UIButtonDelegate;
    public UIButtonDelegate Btn_Auto_UIButtonDelegate;
    public UILabel Label_Auto;
    public UIPanel T_PastPanel;
    public UIButton Btn_T_Team;
    public UIButtonDelegate Btn_T_Team_UIButtonDelegate;
    public UILabel Label_T_Team;
    public UIButton Btn_T_Past;
    public UIButtonDelegate Btn_T_Past_UIButtonDelegate;
    public UILabel Label_T_Past;
    public UIButton Btn_T_Refresh;
    public UIButtonDelegate Btn_T_Refresh_UIButtonDelegate;
    public UILabel Label_T_Refresh;
    public UIButton Btn_Trojanwar01;
    public UIButtonDelegate Btn_Trojanwar01_UIButtonDelegate;
    public UILabel Label_Trojanwar01;
    public UIButton Btn_Trojanwar02;
    public UIButtonDelegate Btn_Trojanwar02_UIButtonDelegate;
    public UILabel Label_Trojanwar02;
    public UIButton Btn_Troop;
    public UIButtonDelegate Btn_Troop_UIButtonDelegate;
    public UILabel Label_Troop;
    public UIButton Btn_General;
    public UIButtonDelegate Btn_General_UIButtonDelegate;
    public UILabel Label_General;

    //Team battle award view
    public UISlicedSprite SSprite_BG;
    /// <summary>
    /// This is the award view's background. Its parent is the view that Init_TrojanWar closes and
    /// OnClick_TrojanAward toggles.
    /// </summary>
    public UIButtonDelegate SSprite_BG_UIButtonDelegate;
    public UILabel Label_TrojanwarAward_Title;
    public UILabel Label_TrojanwarAward_Explan01;
    public UILabel Label_TrojanwarAward_Explan02;
    public UILabel Label_1st;
    public UILabel Label_2nd;
    public UILabel Label_3rd;
    public UILabel Label_10th;
    public UILabel Label_50th;
    public UILabel Label_1stChat_test;
    public UILabel Label_2ndChat_test;
    public UILabel Label_3rdChat_test;
    public UISprite Sprite_1stCrown_Crown;
    public UISprite Sprite_2ndCrown_Crown;
    public UISprite Sprite_3rdCrown_Crown;
    public UISprite Sprite_1st01_Cloud;
    public UISprite Sprite_2nd01_Circle01;
    public UISprite Sprite_3rd01_Star01;
    public UISprite Sprite_1st02_Flower;
    public UISprite Sprite_2nd02_RStar01;
    public UISprite Sprite_3rd02_Pluse01;
    #endregion

    private GameObject[] TAward_Chat = new GameObject[3];
    private GameObject[] TAward_Crown = new GameObject[3];
    private GameObject[] TAward_Deco1 = new GameObject[3];
    private GameObject[] TAward_Deco2 = new GameObject[3];

    /// <summary>
    /// The four tabs' layout positions, taken before CheckPage moves any tab.
    /// </summary>
    private Vector3[] Tabposition = new Vector3[4];

    /// <summary>
    /// RefreshSelectHint puts Lbl_SelectHint back at this position.
    /// </summary>
    private Vector3 DEFAULT_SELECTHINT_POS;
    private Color Tab_LabelDefalt_Color;
    private Color Tab_LabelGray_Color;
    /// <summary>
    /// TabUnitTable draws the chosen tab's background one above this depth and the others one below
    /// it. With 10, the chosen tab gets 11 and the rest get 9, so the chosen one is drawn over its
    /// neighbours.
    /// </summary>
    private int tabBtnInitDepth;

    /// <summary>
    /// These are local units between neighbouring clones. Challenger clone 2 stands at the
    /// template's x plus 240, and award clone 2 at x plus 200.
    /// </summary>
    private const float CHALLENGER_SLOT_SPACING = 120;
    private const float AWARD_SLOT_SPACING = 100;

    /// <summary>
    /// Init_TrojanWar starts it at Trojan.
    /// </summary>
    private UI_EventMenu.ETrojanTab CurrentTrojanTab;
    /// <summary>
    /// It holds the last tab clicked, cast from that tab's Tag in OnTabClick.
    /// </summary>
    private EventUnitTypes _CurrentUnitTypes;

    /// <summary>
    /// The fight tab qualifies while the player's state says the fight event is on.
    /// </summary>
    private bool _FightStatus
    {
        get
        {
            return Main.NetManage.FightStatus;
        }
    }
    private bool _TrojanwarStatus;
    /// <summary>
    /// OnClick_Troop and OnClick_General set it before they open the event shop screen.
    /// </summary>
    private bool openToTrojan;
    /// <summary>
    /// OnClick_TRefresh sets it before its request, and TabUnitTable clears it when it shows the
    /// TROJAN tab.
    /// </summary>
    private bool refreshToTrojan;

    /// <summary>
    /// CreateChallengerSlot and CreateAwardSlot clone these templates, and each clone goes under
    /// its template's parent.
    /// </summary>
    private ChallengerCell Template_Challenger;
    private AwardCell Template_Award;
    /// <summary>
    /// Index i must stay the clone for Info.Challengers[i], because OnChallengerClick turns a
    /// clone's Tag straight into an index of that array.
    /// </summary>
    private List<ChallengerCell> ChallengerCellList = new List<ChallengerCell>();
    private List<AwardCell> AwardCellList = new List<AwardCell>();

    /// <summary>
    /// The chosen challenger's id (0 = none) and its index in ChallengerCellList (-1 = none).
    /// </summary>
    private int nowSelectID;
    private int selectIndex = -1;

    /// <summary>
    /// UpdateInfo copies this from Info.ResetPrice, and CheckRetry shows it. It stays 0 until the
    /// first UpdateInfo with data.
    /// </summary>
    private int resetPrice;
    /// <summary>
    /// It is Info.Treasures as of the last UpdateInfo, or null without Info, and SetAwardSlot takes
    /// it as input.
    /// </summary>
    private int[] gloryTreasureData;

    /// <summary>
    /// Net_TrojanData returns this while the server has sent nothing, so readers see ID 0 and a
    /// reset time of 0 instead of null.
    /// </summary>
    private UI_EventMenu.NetTrojanData emptyTrojanData = new UI_EventMenu.NetTrojanData();
    /// <summary>
    /// Its Info is null, so every glory method takes its no-data branch until real data arrives.
    /// </summary>
    private UI_EventMenu.GloryBattleData emptyGloryBattleData = new UI_EventMenu.GloryBattleData();

    /// <summary>
    /// Delphi date of the arena's reset, for the "King of Arena" reminder: the one the Arena tab counts down to.
    /// </summary>
    public double NextResetTime
    {
        get
        {
            // It reads through Net_TrojanData, so the value is 0 before the server has sent any
            // team battle.
            return Net_TrojanData.NextResetTime;
        }
    }

    private UI_EventMenu.NetTrojanData Net_TrojanData
    {
        get
        {
            // The check runs on every read, so once Main.NetManage.TrojanData is set the next read
            // returns it.
            if (Main.NetManage.TrojanData == null)
            {
                return this.emptyTrojanData;
            }

            return Main.NetManage.TrojanData;
        }
    }

    private UI_EventMenu.GloryBattleData gloryBattleData
    {
        get
        {
            // The same applies here: glory data set in Main.NetManage shows at the next read, with
            // no copy kept in this menu.
            if (Main.NetManage.GloryBattle == null)
            {
                return this.emptyGloryBattleData;
            }

            return Main.NetManage.GloryBattle;
        }
    }

    /// <summary>
    /// Walks every MonoBehaviour under this object and picks the field by the name of the
    /// GameObject that carries it. Where one object carries several components, the is checks route
    /// each to its own field. With a plain as cast, every component on that object is cast in turn,
    /// and the field keeps the result for the last one found. If two objects share a name, the
    /// later one in the hierarchy is the one kept.
    /// </summary>
    private void StartComponentLinks()
    {
        // Passing true includes inactive objects, so widgets on hidden panels are bound too.
        MonoBehaviour[] ComponentTmps = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ComponentTmps.Length; i++)
        {
            switch (ComponentTmps[i].gameObject.name)
            {
                #region Components
                case "Lbl_Title":
                    {
                        Lbl_Title = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Back":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Back_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Event_Menu_SSprite_BG":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Event_Menu_SSprite_BG_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "SSprite_TabBG":
                    {
                        SSprite_TabBG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Tab1_GloriousBattle":
                    {
                        // The UIButton branch also records the tab's position as laid out in the
                        // loaded hierarchy.
                        if (ComponentTmps[i] is UIButton)
                        {
                            Tab1_GloriousBattle = ComponentTmps[i] as UIButton;
                            Tabposition[0] = Tab1_GloriousBattle.transform.localPosition;
                        }
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Tab1_GloriousBattle_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Sprite_Tab1_BG":
                    {
                        Sprite_Tab1_BG = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Lbl_Tab1":
                    {
                        Lbl_Tab1 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Tab2_Guild":
                    {
                        if (ComponentTmps[i] is UIButton)
                        {
                            Tab2_Guild = ComponentTmps[i] as UIButton;
                            Tabposition[1] = Tab2_Guild.transform.localPosition;
                        }
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Tab2_Guild_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Sprite_Tab2_BG":
                    {
                        Sprite_Tab2_BG = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Lbl_Tab2":
                    {
                        Lbl_Tab2 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Tab3_Fight":
                    {
                        if (ComponentTmps[i] is UIButton)
                        {
                            Tab3_Fight = ComponentTmps[i] as UIButton;
                            Tabposition[2] = Tab3_Fight.transform.localPosition;
                        }
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Tab3_Fight_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Sprite_Tab3_BG":
                    {
                        Sprite_Tab3_BG = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Tab4_PreSet":
                    {
                        if (ComponentTmps[i] is UIButton)
                        {
                            Tab4_PreSet = ComponentTmps[i] as UIButton;
                            Tabposition[3] = Tab4_PreSet.transform.localPosition;
                        }
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Tab4_PreSet_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Tab4":
                    {
                        Lbl_Tab4 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_NoAvailableEventHint":
                    {
                        Lbl_NoAvailableEventHint = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Intro":
                    {
                        Lbl_Intro = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Time":
                    {
                        Lbl_Time = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Score":
                    {
                        Lbl_Score = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Score_Num":
                    {
                        Lbl_Score_Num = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_SelectChallenger":
                    {
                        Lbl_SelectChallenger = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_SelectHint":
                    {
                        Lbl_SelectHint = ComponentTmps[i] as UILabel;
                        break;
                    }
                // This binds the template slot's delegate. CreateChallengerSlot reads the same
                // child names again inside each clone.
                case "ChallengerSlot":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            ChallengerSlot_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Sprite_SlotBG":
                    {
                        Sprite_SlotBG = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_ChallengerIcon":
                    {
                        Sprite_ChallengerIcon = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_King":
                    {
                        Sprite_King = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_Dragon":
                    {
                        Sprite_Dragon = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Lbl_ChallengerLV":
                    {
                        Lbl_ChallengerLV = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "ChallengerSlotAnimetion":
                    {
                        if (ComponentTmps[i] is TweenAlpha)
                            ChallengerSlotAnimetion = ComponentTmps[i] as TweenAlpha;
                        break;
                    }
                case "Lbl_Chellenge":
                    {
                        Lbl_Chellenge = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_AwardName":
                    {
                        Lbl_AwardName = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_FoodNumber":
                    {
                        Lbl_FoodNumber = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_RubyNumber":
                    {
                        Lbl_RubyNumber = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_StoneNumber":
                    {
                        Lbl_StoneNumber = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "AwardSlot":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            AwardSlot_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Rank":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Rank_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Btn_Rank":
                    {
                        Lbl_Btn_Rank = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Refresh":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Refresh = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Refresh_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Btn_Refresh":
                    {
                        Lbl_Btn_Refresh = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Btn_Refresh_RubyNumber":
                    {
                        Lbl_Btn_Refresh_RubyNumber = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Retry":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Retry = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Retry_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Btn_Retry":
                    {
                        Lbl_Btn_Retry = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Btn_Retry_RubyNumber":
                    {
                        Lbl_Btn_Retry_RubyNumber = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_OK":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_OK_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Btn_OK":
                    {
                        Lbl_Btn_OK = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Fight_Caption":
                    {
                        Fight_Caption = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Fight_CaptionMassage":
                    {
                        Fight_CaptionMassage = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Fight_Massage":
                    {
                        Fight_Massage = ComponentTmps[i] as UILabel;
                        break;
                    }
                // The slot index comes from the digit in the object's name here, and
                // SetupComponentNames later copies it into the Tag.
                case "Fight_Reward0":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_RewardDelegate[0] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_Reward1":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_RewardDelegate[1] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_Reward2":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_RewardDelegate[2] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_Reward3":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_RewardDelegate[3] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_Reward4":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_RewardDelegate[4] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_MedalGet0":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_MedalGet_UIButtonDelegate[0] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_MedalGet1":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_MedalGet_UIButtonDelegate[1] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_MedalGet2":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_MedalGet_UIButtonDelegate[2] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_MedalGet3":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_MedalGet_UIButtonDelegate[3] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Fight_MedalGet4":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Fight_MedalGet_UIButtonDelegate[4] = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_T_Shop":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_T_Shop = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_Shop_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_T_Shop":
                    {
                        Label_T_Shop = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_T_Award":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_T_Award = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_Award_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_T_Award":
                    {
                        Label_T_Award = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Tab_Trojanwar":
                    {
                        Tab_Trojanwar = ComponentTmps[i] as UIPanel;
                        break;
                    }
                case "T_ChallengerPanel":
                    {
                        T_ChallengerPanel = ComponentTmps[i] as UIPanel;
                        break;
                    }
                case "Btn_T_AddApple":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_AddApple_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Team":
                    {
                        Team = ComponentTmps[i] as UIPanel;
                        break;
                    }
                case "Label_Front_Title":
                    {
                        Label_Front_Title = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_Middle_Title":
                    {
                        Label_Middle_Title = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_Back_Title":
                    {
                        Label_Back_Title = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Front_General":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Front_General_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Middle_General":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Middle_General_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Back_General":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Back_General_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Front_Troop":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Front_Troop_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Middle_Troop":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Middle_Troop_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Back_Troop":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Back_Troop_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Auto":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Auto_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_Auto":
                    {
                        Label_Auto = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "T_PastPanel":
                    {
                        T_PastPanel = ComponentTmps[i] as UIPanel;
                        break;
                    }
                case "Btn_T_Team":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_T_Team = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_Team_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_T_Team":
                    {
                        Label_T_Team = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_T_Past":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_T_Past = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_Past_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_T_Past":
                    {
                        Label_T_Past = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_T_Refresh":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_T_Refresh = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_T_Refresh_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_T_Refresh":
                    {
                        Label_T_Refresh = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Trojanwar01":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Trojanwar01 = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Trojanwar01_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_Trojanwar01":
                    {
                        Label_Trojanwar01 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Trojanwar02":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Trojanwar02 = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Trojanwar02_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_Trojanwar02":
                    {
                        Label_Trojanwar02 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_Troop":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Troop = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Troop_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_Troop":
                    {
                        Label_Troop = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Btn_General":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_General = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_General_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_General":
                    {
                        Label_General = ComponentTmps[i] as UILabel;
                        break;
                    }
                // The award view's background carries both a sprite and a delegate, so the is
                // check sorts them.
                case "SSprite_BG":
                    {
                        if (ComponentTmps[i] is UISlicedSprite)
                            SSprite_BG = ComponentTmps[i] as UISlicedSprite;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            SSprite_BG_UIButtonDelegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Label_TrojanwarAward_Title":
                    {
                        Label_TrojanwarAward_Title = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_TrojanwarAward_Explan01":
                    {
                        Label_TrojanwarAward_Explan01 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_TrojanwarAward_Explan02":
                    {
                        Label_TrojanwarAward_Explan02 = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_1st":
                    {
                        Label_1st = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_2nd":
                    {
                        Label_2nd = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_3rd":
                    {
                        Label_3rd = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_10th":
                    {
                        Label_10th = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_50th":
                    {
                        Label_50th = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_1stChat_test":
                    {
                        Label_1stChat_test = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_2ndChat_test":
                    {
                        Label_2ndChat_test = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Label_3rdChat_test":
                    {
                        Label_3rdChat_test = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Sprite_1stCrown_Crown":
                    {
                        Sprite_1stCrown_Crown = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_2ndCrown_Crown":
                    {
                        Sprite_2ndCrown_Crown = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_3rdCrown_Crown":
                    {
                        Sprite_3rdCrown_Crown = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_1st01_Cloud":
                    {
                        Sprite_1st01_Cloud = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_2nd01_Circle01":
                    {
                        Sprite_2nd01_Circle01 = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_3rd01_Star01":
                    {
                        Sprite_3rd01_Star01 = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_1st02_Flower":
                    {
                        Sprite_1st02_Flower = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_2nd02_RStar01":
                    {
                        Sprite_2nd02_RStar01 = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Sprite_3rd02_Pluse01":
                    {
                        Sprite_3rd02_Pluse01 = ComponentTmps[i] as UISprite;
                        break;
                    }
                #endregion
            }
        }
    }

    /// <summary>
    /// The fight tab's reward and medal buttons share OnFightGetClick; their Tag is the slot index.
    /// </summary>
    private void SetupComponentNames()
    {
        // The count is fixed at 5 to match the arrays' length, and every slot must have been bound
        // by StartComponentLinks first.
        for (int i = 0; i < 5; i++)
        {
            this.Fight_RewardDelegate[i].Tag = i;
            this.Fight_MedalGet_UIButtonDelegate[i].Tag = i;
        }
    }

    /// <summary>
    /// One copy of the template slot per challenger held, each beside the one before it. Each copy is
    /// named ChallengerSlot0, ChallengerSlot1, … by SetupTrojanChallengeCellComponentNames.
    /// </summary>
    private void CreateChallengerSlot()
    {
        // Without Info no slot is made. ChallengerCellList is only appended to here, so each call
        // adds one more set of clones.
        GloryBattleInfo info = this.gloryBattleData.Info;
        if (info == null)
        {
            return;
        }

        for (int i = 0; i < info.Challengers.Length; i++)
        {
            // The clone starts with the template's active state, and SetActive(true) below shows
            // it, so the template itself can stay hidden.
            GameObject obj = UnityEngine.Object.Instantiate(this.Template_Challenger.Obj) as GameObject;
            obj.transform.parent = this.Template_Challenger.Obj.transform.parent;
            // SlotPosition shifts only x. With the template at x -120 and spacing 120, clone 2
            // goes to x 120.
            obj.LocalPostion(this.SlotPosition(this.Template_Challenger.Obj, i, CHALLENGER_SLOT_SPACING));

            ChallengerCell cell = new ChallengerCell();
            cell.Obj = obj;
            // The lookup works as in StartComponentLinks but fills only this cell, so the
            // template's fields stay untouched.
            MonoBehaviour[] components = obj.GetComponentsInChildren<MonoBehaviour>(true);
            for (int j = 0; j < components.Length; j++)
            {
                switch (components[j].gameObject.name)
                {
                    case "ChallengerSlot":
                        {
                            if (components[j] is UIButtonDelegate)
                                cell.Delegate = components[j] as UIButtonDelegate;
                            break;
                        }
                    case "Lbl_ChallengerLV":
                        {
                            cell.LV = components[j] as UILabel;
                            break;
                        }
                    case "Sprite_ChallengerIcon":
                        {
                            cell.Icon = components[j] as UISprite;
                            break;
                        }
                    case "Sprite_King":
                        {
                            cell.KingIcon = components[j] as UISprite;
                            break;
                        }
                    case "Sprite_Dragon":
                        {
                            cell.Dragon = components[j] as UISprite;
                            break;
                        }
                    case "Sprite_SlotBG":
                        {
                            cell.BG = components[j] as UISprite;
                            break;
                        }
                    case "ChallengerSlotAnimetion":
                        {
                            if (components[j] is TweenAlpha)
                                cell.ChallengerSlotAnimetion = components[j] as TweenAlpha;
                            break;
                        }
                }
            }

            // Delegate, LV, KingIcon, Dragon and ChallengerSlotAnimetion must all have been found,
            // or these lines throw NullReferenceException.
            cell.Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnChallengerClick);
            cell.LV.text = info.Challengers[i].LV.ToString();
            cell.KingIcon.gameObject.SetActive(info.Challengers[i].King);
            cell.Dragon.gameObject.SetActive(info.Challengers[i].Dragon);
            // Every slot starts unmarked; SetChoose marks the chosen one later.
            cell.ChallengerSlotAnimetion.gameObject.SetActive(false);
            cell.Obj.SetActive(true);

            this.ChallengerCellList.Add(cell);
        }
    }

    /// <summary>
    /// One copy of the template slot per treasure held, each beside the one before it; the copies are
    /// named AwardSlot0, AwardSlot1, … and their Tag is their index.
    /// </summary>
    private void CreateAwardSlot()
    {
        GloryBattleInfo info = this.gloryBattleData.Info;
        if (info == null)
        {
            return;
        }

        // One clone is made per treasure. Unlike challengers, these get their name and Tag right
        // here.
        for (int i = 0; i < info.Treasures.Length; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(this.Template_Award.Obj) as GameObject;
            obj.transform.parent = this.Template_Award.Obj.transform.parent;
            obj.LocalPostion(this.SlotPosition(this.Template_Award.Obj, i, AWARD_SLOT_SPACING));
            obj.name = "AwardSlot" + i;

            AwardCell cell = new AwardCell();
            cell.Init(obj);
            // The Tag is the cell's index in AwardCellList, which OnRndAwardInfoClick uses to find
            // the cell's name.
            cell.Delegate.Tag = i;
            cell.Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnRndAwardInfoClick);

            this.AwardCellList.Add(cell);
        }
    }

    /// <summary>
    /// The index-th copy of a slot template stands that many spacings to the right of the template.
    /// </summary>
    private Vector3 SlotPosition(GameObject template, int index, float spacing)
    {
        // Only x moves. For index 3 with spacing 100 the result is the template's x plus 300,
        // while y and z are kept.
        Vector3 pos = template.transform.localPosition;
        return new Vector3(pos.x + spacing * index, pos.y, pos.z);
    }

    /// <summary>
    /// The team battle starts on the challenger view, with the award view closed.
    /// </summary>
    private void Init_TrojanWar()
    {
        // The team battle always reopens on the challenger view, whatever view showed last.
        this.CurrentTrojanTab = ETrojanTab.Trojan;

        // SSprite_BG's parent is the award view, the same object that OnClick_TrojanAward toggles.
        GlobalFunction.SetActiveCarefully(this.SSprite_BG.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// Names the challenger copies after their index, which is also their Tag, so a click tells the
    /// challengers apart.
    /// </summary>
    private void SetupTrojanChallengeCellComponentNames()
    {
        // This must run after CreateChallengerSlot and before any challenger click, since the Tag
        // set here is what OnChallengerClick reads as the index.
        for (int i = 0; i < this.ChallengerCellList.Count; i++)
        {
            this.ChallengerCellList[i].Obj.name = "ChallengerSlot" + i;
            this.ChallengerCellList[i].Delegate.Tag = i;
        }
    }

    /// <summary>
    /// Takes the glory battle's score, prices and treasures, and finds the chosen challenger
    /// (nowSelectID) among the challengers held.
    /// </summary>
    private void UpdateInfo()
    {
        // Takes the challengers' data as it stands now: the old index is dropped and found again
        // through the chosen ID.
        GloryBattleInfo info = this.gloryBattleData.Info;

        // The index is cleared first, so a chosen ID that no longer appears leaves -1 while
        // nowSelectID keeps its value.
        this.selectIndex = -1;

        if (info == null)
        {
            // A null value here makes SetAwardSlot hide every treasure slot. Lbl_Score_Num and
            // resetPrice keep their last values.
            this.gloryTreasureData = null;
            return;
        }

        this.Lbl_Score_Num.text = info.Score.ToString();
        this.resetPrice = info.ResetPrice;
        this.gloryTreasureData = info.Treasures;

        // The loop does not stop at a match, so with duplicate IDs the last one wins. With
        // nowSelectID 57 and IDs 12, 57, 80, selectIndex becomes 1.
        for (int i = 0; i < info.Challengers.Length; i++)
        {
            if (info.Challengers[i].ID == this.nowSelectID)
            {
                this.selectIndex = i;
            }
        }
    }

    /// <summary>
    /// Marks the challenger at index as chosen (its slot animation shows) and unmarks the others;
    /// -1 unmarks all.
    /// </summary>
    private void SetChoose(List<ChallengerCell> cells, int index)
    {
        // Any index of -1, or one past the list, marks nothing. With index 2 of four cells, only
        // cell 2's animation object is active.
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].ChallengerSlotAnimetion.gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// Shows one slot per treasure kind in data (icon and name) and hides the slots left over.
    /// </summary>
    private void SetAwardSlot(List<AwardCell> cells, int[] data)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            // The loop runs over the cells, so treasures beyond the cell count are not shown. With
            // three cells and data 2, 0, cell 0 shows the necklace, cell 1 the ring, and cell 2
            // hides.
            if (data != null && i < data.Length)
            {
                GlobalFunction.SetSprite(cells[i].Icon, TREASURE_SPRITE_NAMES[data[i]], string.Empty);
                cells[i].Name.text = TREASURE_NAMES[data[i]];
                cells[i].SetActive(true);
            }
            else
            {
                cells[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The rank button shows once glory data is held.
    /// </summary>
    private void CheckRank()
    {
        // The button is hidden while Info is null and shown once any glory data has been received.
        this.Btn_Rank_Delegate.gameObject.SetActive(this.gloryBattleData.Info != null);
    }

    /// <summary>
    /// OK shows while there is a challenger to fight.
    /// </summary>
    private void CheckOK()
    {
        GloryBattleInfo info = this.gloryBattleData.Info;

        // The condition does not look at the selection; OnOKClick handles the case of no choice.
        this.Btn_OK_Delegate.gameObject.SetActive(info != null && info.Challengers.Length > 0);
    }

    /// <summary>
    /// Retry shows, with its price, once no challenger is left.
    /// </summary>
    private void CheckRetry()
    {
        GloryBattleInfo info = this.gloryBattleData.Info;

        // With Info present, exactly one of OK and Retry shows, since OK needs challengers and
        // Retry needs none. With Info null, neither shows.
        this.Btn_Retry.gameObject.SetActive(info != null && info.Challengers.Length == 0);
        // The price is written even while the button is hidden. It is the one from the last
        // UpdateInfo, so that call should come first.
        this.Lbl_Btn_Retry_RubyNumber.text = this.resetPrice.ToString();
    }

    private void RefreshSelectHint()
    {
        this.Lbl_SelectHint.cachedTransform.localPosition = DEFAULT_SELECTHINT_POS;
    }

    private void UpdateRefreshInfo()
    {
        GloryBattleInfo info = this.gloryBattleData.Info;

        // With no Info the label shows the empty-cost text instead of a price.
        if (info == null)
        {
            this.Lbl_Btn_Refresh_RubyNumber.text = CONSTSTRING.UI_EVENTMENU_RETRYCOST_EMPTY;
        }
        else
        {
            this.Lbl_Btn_Refresh_RubyNumber.text = info.RefreshPrice.ToString();
        }
    }

    /// <summary>
    /// Highlights the chosen tab and shows its content: glory battle, the guild tab's hint (the
    /// guild event itself is not part of this code), fight, or the team battle's challenger view.
    /// </summary>
    public void TabUnitTable(EventUnitTypes type)
    {
        // Only tabs 1 to 3 have their backgrounds switched, so choosing TROJAN leaves all three in
        // the unselected sprite.
        GlobalFunction.SetSprite(this.Sprite_Tab1_BG, type == EventUnitTypes.Tab1 ? "BTN_003_N" : "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(this.Sprite_Tab2_BG, type == EventUnitTypes.GUILD ? "BTN_003_N" : "BTN_003_U", string.Empty);
        GlobalFunction.SetSprite(this.Sprite_Tab3_BG, type == EventUnitTypes.FIGHT ? "BTN_003_N" : "BTN_003_U", string.Empty);

        // The chosen tab's background rises above tabBtnInitDepth and the rest sink below it. With
        // 10, that means 11 against 9.
        this.Sprite_Tab1_BG.depth = type == EventUnitTypes.Tab1 ? tabBtnInitDepth + 1 : tabBtnInitDepth - 1;
        this.Sprite_Tab2_BG.depth = type == EventUnitTypes.GUILD ? tabBtnInitDepth + 1 : tabBtnInitDepth - 1;
        this.Sprite_Tab3_BG.depth = type == EventUnitTypes.FIGHT ? tabBtnInitDepth + 1 : tabBtnInitDepth - 1;

        // Labels 1, 2 and 4 follow the choice, so choosing FIGHT greys all three.
        this.Lbl_Tab1.color = type == EventUnitTypes.Tab1 ? Tab_LabelDefalt_Color : Tab_LabelGray_Color;
        this.Lbl_Tab2.color = type == EventUnitTypes.GUILD ? Tab_LabelDefalt_Color : Tab_LabelGray_Color;
        this.Lbl_Tab4.color = type == EventUnitTypes.TROJAN ? Tab_LabelDefalt_Color : Tab_LabelGray_Color;

        // Each content panel is active only for its own tab. TROJAN hides all three, and the team
        // battle is shown through ChangeTroajnTab below.
        GlobalFunction.SetActiveCarefully(this.Lbl_Intro.cachedTransform.parent.gameObject, type == EventUnitTypes.Tab1);
        GlobalFunction.SetActiveCarefully(this.Lbl_NoAvailableEventHint.cachedGameObject, type == EventUnitTypes.GUILD);
        GlobalFunction.SetActiveCarefully(this.Fight_Caption.cachedTransform.parent.gameObject, type == EventUnitTypes.FIGHT);

        // A Tag cast to a value outside the enum matches nothing here. In that case all content
        // hides and the team battle gets None.
        if (type == EventUnitTypes.TROJAN)
        {
            // The refresh that forced this tab has been used up.
            this.refreshToTrojan = false;
            ChangeTroajnTab(ETrojanTab.Trojan);
        }
        else
        {
            // Every other tab passes None, the state in which the team battle is not showing.
            ChangeTroajnTab(ETrojanTab.None);
        }
    }

    private void Open_PnlPast()
    {
        // The past records are not held here (NetTrojanData has the own id and the reset time
        // only), so the panel shows as laid out.
    }

    /// <summary>
    /// Team shows the saved line-up: under each row's general and troop button, the general's id
    /// and the troop's name, or "None" for an empty place.
    /// </summary>
    public void UpdateTrojanContent(UI_EventMenu.ETrojanTab tab)
    {
        switch (tab)
        {
            case ETrojanTab.Team:
                {
                    // The line-up comes from the player's saved state, which the login reply
                    // fills, not from NetTrojanData. It must be present before this view opens.
                    RDBTrojanBattleArray array = Main.SaveData.Trojan.Battle.BattleArray;

                    // Generals show their id as digits, so 1203 becomes "1203", and 0 shows the
                    // no-choice text.
                    SetTeamSlotText(this.Btn_Front_General_UIButtonDelegate, GeneralText(array.Front.GeneralSId));
                    SetTeamSlotText(this.Btn_Middle_General_UIButtonDelegate, GeneralText(array.Middle.GeneralSId));
                    SetTeamSlotText(this.Btn_Back_General_UIButtonDelegate, GeneralText(array.Back.GeneralSId));

                    SetTeamSlotText(this.Btn_Front_Troop_UIButtonDelegate, TroopText(array.Front.TroopId));
                    SetTeamSlotText(this.Btn_Middle_Troop_UIButtonDelegate, TroopText(array.Middle.TroopId));
                    SetTeamSlotText(this.Btn_Back_Troop_UIButtonDelegate, TroopText(array.Back.TroopId));
                } break;
        }
    }

    private static void SetTeamSlotText(UIButtonDelegate slot, string text)
    {
        // The text goes to the first UILabel under the button, inactive ones included. A button
        // without any label throws IndexOutOfRangeException.
        slot.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = text;
    }

    private static string GeneralText(int generalSId)
    {
        if (generalSId == 0)
        {
            return CONSTSTRING.UI_EVENTSHOP_NO_CHOOSE;
        }

        return generalSId.ToString();
    }

    private static string TroopText(int troopId)
    {
        if (troopId == 0)
        {
            return CONSTSTRING.UI_EVENTSHOP_NO_CHOOSE;
        }

        // A nonzero id is looked up in Main.TableManager, and the row's ComponentName is shown.
        return Main.TableManager.GetDataInfo(troopId).ComponentName;
    }

    private void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI(39);
    }

    private void OnTabClick(object sender, object e)
    {
        // Senders that are null or not a UIButtonDelegate are ignored here, as in the other Tag
        // handlers.
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // The Tag is cast without a range check, so tabs must carry 0 to 3 in EventUnitTypes
        // order.
        this._CurrentUnitTypes = (EventUnitTypes)tmpScript.Tag;
        this.TabUnitTable(this._CurrentUnitTypes);
    }

    private void OnChallengerClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // Info must be present and the Tag within Challengers. With Tag 1 and IDs 12, 57, 80,
        // nowSelectID becomes 57. Keeping the ID is what lets a later UpdateInfo find the choice
        // again at a new index.
        this.selectIndex = tmpScript.Tag;
        this.nowSelectID = this.gloryBattleData.Info.Challengers[this.selectIndex].ID;

        SetChoose(this.ChallengerCellList, this.selectIndex);
        // OK's visibility is checked again after each choice.
        this.CheckOK();
    }

    /// <summary>
    /// Challenges the chosen challenger; without one, asks the player to choose first.
    /// </summary>
    private void OnOKClick(object sender, object e)
    {
        // An ID of 0 means no challenger has been chosen since the menu began.
        if (this.nowSelectID == 0)
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_EVENTMENU_TITLE, CONSTSTRING.GLORY_EMPTY_SELECT);
            return;
        }

        // The request carries the challenger's ID, not its slot index.
        Main.NetManage.SendMsg_030_002(this.nowSelectID);
    }

    private void OnRetryClick(object sender, object e)
    {
        Main.NetManage.SendMsg_030_003();
    }

    private void OnRankClick(object sender, object e)
    {
        Main.NetManage.SendMsg_030_005();
    }

    private void OnRefreshClick(object sender, object e)
    {
        Main.NetManage.SendMsg_030_004();
    }

    /// <summary>
    /// Names the treasure of the clicked slot.
    /// </summary>
    private void OnRndAwardInfoClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // It shows the name text that SetAwardSlot last wrote into that cell, found through the
        // Tag set in CreateAwardSlot.
        GlobalFunction.MessageBox(CONSTSTRING.GLORY_SELECT, this.AwardCellList[tmpScript.Tag].Name.text);
    }

    private void OnFightGetClick(object sender, object e)
    {
        if (sender == null) return;

        UIButtonDelegate tmpScript = sender as UIButtonDelegate;
        if (tmpScript == null) return;

        // The Tag set in SetupComponentNames, 0 to 4, is sent as the slot index.
        Main.NetManage.SendMsg_030_006(tmpScript.Tag);
    }

    private void OnClick_TRefresh(object sender, object e)
    {
        // Set before the request, since its reply may redraw the menu at once.
        this.refreshToTrojan = true;

        Main.NetManage.SendMsg_022_002();
    }

    private void OnClick_AddApple(object sender, object e)
    {
        // The request goes out only after confirming; the second delegate is empty, so cancelling
        // sends nothing.
        GlobalFunction.MessageBox(CONSTSTRING.UI_MB_CONFIRM_TITLE, CONSTSTRING.UI_EVENTMENU_TROJAN_ADD_APPLE, delegate ()
        {
            Main.NetManage.SendMsg_022_004();
        }, delegate ()
        {
        });
    }

    private void OnClick_Troop(object sender, object e)
    {
        // The flag is set and the shop's type is chosen before the screen is shown, so both are in
        // place when it opens.
        openToTrojan = true;

        // Team content with the Soldier type and no position makes the shop list troops, while
        // OnClick_General below passes General instead.
        UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.Soldier, UI_EventShop.ETeamPos.None);

        Main.UIManager.ShowGameUI(79, true, false);
    }

    private void OnClick_General(object sender, object e)
    {
        openToTrojan = true;

        UI_EventShop.SetEType(UI_EventShop.EContentType.Team, UI_EventShop.ETeamType.General, UI_EventShop.ETeamPos.None);

        Main.UIManager.ShowGameUI(79, true, false);
    }

    /// <summary>
    /// Opens the award view, or closes it when it is open.
    /// </summary>
    private void OnClick_TrojanAward(object sender, object e)
    {
        GameObject awardView = this.SSprite_BG.cachedTransform.parent.gameObject;

        // activeSelf is the object's own switch, so the view toggles even while a parent is
        // hidden, and each click reverses the last.
        awardView.SetActive(!awardView.activeSelf);
    }

    private void OnClick_TrojanWar(object sender, object e)
    {
        // This returns the team battle to the challenger view from the Team or Past view.
        ChangeTroajnTab(ETrojanTab.Trojan);
    }
}
