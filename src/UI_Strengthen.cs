/*
 * Runs the harvest booster panel for a crops store or rock store building. Setup binds the panel
 * to a scene unit and its saved buff slot, Update redraws it once a second through UpdateLayout,
 * and the two buttons go through CheckBuff to either BuyBuff or GetBuffResource. The state these
 * calls share is currentID (the scene unit), currentBuffID (an index into
 * Main.SaveData.Build_BuffS) and armyType. Both IDs start at -1, so layout and output stay idle
 * until Setup succeeds. Awake must link components before Init reads table parameters 206 and 207
 * for the normal and VIP offers. A slot is in normal or VIP mode according to which of its two end
 * times is non-zero; buying fills the slot and deducts Gold, and collecting adds the computed
 * total to Food or Stone and then clears the slot.
 */
using System;
using UnityEngine;
using CGEngine.Memory;

/// <summary>
/// 煉金祕法
/// </summary>
public class UI_Strengthen : UIBase
{
    /// <summary>
    /// Seconds between layout refreshes in Update, so timer labels tick once per second rather than
    /// every frame.
    /// </summary>
    private const float CHECKBUFFGAP = 1f;

    /// <summary>
    /// The numeric values matter: BuyBuff casts the kind to a byte and sends it to the server, and
    /// None doubles as the "no active buff" result of GetCurBuffKind.
    /// </summary>
    public enum BuffKind : int
    {
        NormalBuff = 0,

        VIPBuff = 1,

        None = 2
    }

    #region Unity UI
    public UILabel Title_Lbl;
    public UISprite Title_Icon;
    public UILabel Info_Lbl;

    public UIButton Back_Btn;
    public UIButtonScale Back_Btn_Scale;
    public UIButtonOffset Back_Btn_Offset;
    public UIButtonSound Back_Btn_Sound;
    public UIButtonDelegate Back_Btn_Delegate;
    public UISprite Back_Btn_BG;

    public UIButton NBtn;
    public UIButtonScale NBtn_Scale;
    public UIButtonOffset NBtn_Offset;
    public UIButtonSound NBtn_Sound;
    public UIButtonDelegate NBtn_Delegate;
    public UISprite NBtn_Icon;
    public UISprite NBtn_BG1;
    public UILabel NBtn_Icon_Lbl;
    public UILabel NBtn_Timer_Lbl;
    public TweenAlpha NBtn_Timer_Lbl_TA;
    public UILabel NBtn_Pur_Lbl;
    public UISprite NBtn_Pur_Icon;
    public UILabel NBtn_Get_Lbl;

    public UIButton VBtn;
    public UIButtonScale VBtn_Scale;
    public UIButtonOffset VBtn_Offset;
    public UIButtonSound VBtn_Sound;
    public UIButtonDelegate VBtn_Delegate;
    public UISprite VBtn_Icon;
    public UISprite VBtn_BG1;
    public UILabel VBtn_Icon_Lbl;
    public UILabel VBtn_Timer_Lbl;
    public TweenAlpha VBtn_Timer_Lbl_TA;
    public UILabel VBtn_Pur_Lbl;
    public UISprite VBtn_Pur_Icon;
    public UILabel VBtn_Get_Lbl;

    public UIButtonDelegate SSprite_BBG_Delegate;

    #endregion

    #region Parameter
    /// <summary>
    /// Army type of the bound building, copied from its table data in Setup; only the crops store
    /// and rock store types give any output.
    /// </summary>
    private byte armyType;

    /// <summary>
    /// Time.time after which Update next redraws; because it starts at 0, the first frame redraws.
    /// </summary>
    private float updateTime;

    /// <summary>
    /// Prices, durations and effects of the normal (N) and VIP (V) offers. Durations are minutes,
    /// since BuyBuff passes them to AddMinutes and the labels multiply them by 60. Effects are
    /// percentages of building output. RefreshUI may discount the prices.
    /// </summary>
    private int NNeedGold;
    private int VNeedGold;
    private ushort NBuffTime;
    private ushort VBuffTime;
    private ushort NBuffEffect;
    private ushort VBuffEffect;

    //檢查進度用.
    private int BuffOwnerSecond;

    //暫存的字顏色
    private UnityEngine.Color NFontColor;
    private UnityEngine.Color VFontColor;

    //分享圖片是用的前面金鑽副本按鈕的原始大小
    Vector3 orinScale = new Vector3(0, 0, 0);

    //分享圖片時用來設定顯示的多寡
    float Multiple = 0.8f;

    //目前面板上設定的建築物語BuffID
    private int currentID = -1;

    //目前在面板上設定的BuffID
    private int currentBuffID = -1;

    #endregion

    #region UI property
    /// <summary>
    /// 統一取得LV的介面
    /// </summary>
    private byte LV
    {
        // Resolves the scene unit to its saved map record through ServerIndex and reads its level;
        // returns 0 until Setup has set currentID.
        get
        {
            if (currentID >= 0)
            {
                BuildEditUnit mUnit = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;
                RDBBuild mData = Main.SaveData.Map.BuildS[mUnit.ServerIndex];
                return mData.LV;
            }
            return 0;
        }
    }

    /// <summary>
    /// 統一取得爺出的介面
    /// </summary>
    private ushort Output
    {
        get
        {
            // Crops stores read food output and rock stores read stone output for the building's
            // level; any other type yields 0, which makes every Cal_TotalOutput result 0.
            if (armyType == (byte)EnumBattleArmyType.ArmyType_Build_CropsStore)
            {
                LevelData mData = Main.TableManager.GetLevelData(LV);
                return mData.foutput;
            }
            else if (armyType == (byte)EnumBattleArmyType.ArmyType_Build_RockStore)
            {
                return (ushort)Main.TableManager.GetLevelData(LV).soutput;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 統一取得Buff Effect的介面
    /// </summary>
    private int Effect
    {
        get
        {
            // Reads the percentage saved on the buff slot, so an active buff keeps the effect it
            // was bought with.
            if (currentBuffID >= 0)
            {
                return Main.SaveData.Build_BuffS[currentBuffID].Effect;
            }
            return 0;
        }
    }

    /// <summary>
    /// 統一取得Buff EffectTime的介面
    /// </summary> 如果是沒有掛鐘的狀態在回傳DataTable的設定
    private ushort EffectTime
    {
        get
        {
            if (currentBuffID >= 0)
            {
                // A stored duration of 0 falls back to the table duration of whichever kind is
                // active; with no active kind the result is 0.
                if (Main.SaveData.Build_BuffS[currentBuffID].EffectTime == 0)
                {
                    switch (GetCurBuffKind())
                    {
                        case BuffKind.NormalBuff: return NBuffTime;
                        case BuffKind.VIPBuff: return VBuffTime;
                    }
                    return 0;
                }
                return Main.SaveData.Build_BuffS[currentBuffID].EffectTime;
            }
            return 0;
        }
    }
    #endregion

    #region Unity

    /// <summary>
    /// 連結UI並設定delegate
    /// </summary>
	private void StartComponentLinks()
    {
        // Passing true includes inactive children, so hidden widgets are linked too.
        MonoBehaviour[] childComponents = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < childComponents.Length; ++i)
        {
            // A failure on one component is logged and the loop moves on to the next.
            try
            {
                var item = childComponents[i];
                // Several components can share one GameObject name, so for those names a type test
                // decides which field receives each component, and the first matching type wins.
                switch (item.name)
                {
                    case "Strengthen_Info_Lbl":
                        Info_Lbl = item as UILabel;
                        break;
                    case "Strengthen_Title_Icon":
                        Title_Icon = item as UISprite;
                        break;
                    case "Strengthen_Title_Lbl":
                        Title_Lbl = item as UILabel;
                        break;
                    case "Back_Btn":
                        if (item is UIButton)
                            Back_Btn = item as UIButton;
                        else if (item is UIButtonScale)
                            Back_Btn_Scale = item as UIButtonScale;
                        else if (item is UIButtonOffset)
                            Back_Btn_Offset = item as UIButtonOffset;
                        else if (item is UIButtonSound)
                            Back_Btn_Sound = item as UIButtonSound;
                        else if (item is UIButtonDelegate)
                            Back_Btn_Delegate = item as UIButtonDelegate;
                        break;
                    case "Back_Btn_BG":
                        Back_Btn_BG = item as UISprite;
                        break;
                    case "NBtn":
                        if (item is UIButton)
                            NBtn = item as UIButton;
                        else if (item is UIButtonScale)
                            NBtn_Scale = item as UIButtonScale;
                        else if (item is UIButtonOffset)
                            NBtn_Offset = item as UIButtonOffset;
                        else if (item is UIButtonSound)
                            NBtn_Sound = item as UIButtonSound;
                        else if (item is UIButtonDelegate)
                            NBtn_Delegate = item as UIButtonDelegate;
                        break;
                    case "NBtn_Icon":
                        NBtn_Icon = item as UISprite;
                        break;
                    case "NBtn_BG1":
                        NBtn_BG1 = item as UISprite;
                        break;
                    case "NBtn_Pur_Lbl":
                        NBtn_Pur_Lbl = item as UILabel;
                        break;
                    case "NBtn_Pur_Icon":
                        NBtn_Pur_Icon = item as UISprite;
                        break;
                    case "NBtn_Icon_Lbl":
                        NBtn_Icon_Lbl = item as UILabel;
                        break;
                    case "NBtn_Timer_Lbl":
                        if (item is UILabel)
                            NBtn_Timer_Lbl = item as UILabel;
                        else if (item is TweenAlpha)
                            NBtn_Timer_Lbl_TA = item as TweenAlpha;
                        break;
                    case "NBtn_Get_Lbl":
                        NBtn_Get_Lbl = item as UILabel;
                        break;
                    case "VBtn":
                        if (item is UIButton)
                            VBtn = item as UIButton;
                        else if (item is UIButtonScale)
                            VBtn_Scale = item as UIButtonScale;
                        else if (item is UIButtonOffset)
                            VBtn_Offset = item as UIButtonOffset;
                        else if (item is UIButtonSound)
                            VBtn_Sound = item as UIButtonSound;
                        else if (item is UIButtonDelegate)
                            VBtn_Delegate = item as UIButtonDelegate;
                        break;
                    case "VBtn_Icon":
                        VBtn_Icon = item as UISprite;
                        break;
                    case "VBtn_BG1":
                        VBtn_BG1 = item as UISprite;
                        break;
                    case "VBtn_Pur_Lbl":
                        VBtn_Pur_Lbl = item as UILabel;
                        break;
                    case "VBtn_Pur_Icon":
                        VBtn_Pur_Icon = item as UISprite;
                        break;
                    case "VBtn_Icon_Lbl":
                        VBtn_Icon_Lbl = item as UILabel;
                        break;
                    case "VBtn_Timer_Lbl":
                        if (item is UILabel)
                            VBtn_Timer_Lbl = item as UILabel;
                        else if (item is TweenAlpha)
                            VBtn_Timer_Lbl_TA = item as TweenAlpha;
                        break;
                    case "VBtn_Get_Lbl":
                        VBtn_Get_Lbl = item as UILabel;
                        break;
                    case "SSprite_BBG":
                        if (childComponents[i] is UIButtonDelegate)
                            SSprite_BBG_Delegate = childComponents[i] as UIButtonDelegate;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex, this);
            }
        }
    }

    public void Awake()
    {
        StartComponentLinks();
        // Init uses the fields that StartComponentLinks fills, so this order must hold.
        Init();
    }

    /// <summary>
    /// 更新時間Lab用的Format新思路
    /// </summary>
    private void Update()
    {
        // Throttle example: a redraw at Time.time 10.3 sets the next one for 11.3.
        if (updateTime < Time.time)
        {
            updateTime = Time.time + CHECKBUFFGAP;
            UpdateLayout();
        }
    }
    #endregion

    #region Init

    /// <summary>
    /// UI初始化
    /// </summary>
    protected virtual void Init()
    {
        // A missing linked widget or table row stops the rest of initialisation at that point and
        // is only logged, so the delegates after it stay unset.
        try
        {
            //從表格讀參數
            RParm mBuffData = Main.TableManager.GetParm(206);
            RParm mBuffData_Vip = Main.TableManager.GetParm(207);

            transform.localPosition = Vector3.zero;

            Title_Lbl.text = "Harvest booster";
            // Judging by how they are used here and in BuyBuff, N1 is the duration in minutes, N2
            // the effect percentage and N3 the price.
            NBuffTime = (ushort)mBuffData.N1;
            VBuffTime = (ushort)mBuffData_Vip.N1;
            NNeedGold = mBuffData.N3;
            VNeedGold = mBuffData_Vip.N3;
            NBuffEffect = (ushort)mBuffData.N2;
            VBuffEffect = (ushort)mBuffData_Vip.N2;
            NBtn_Icon_Lbl.text = mBuffData.N2 + "%";
            VBtn_Icon_Lbl.text = mBuffData_Vip.N2 + "%";
            NBtn_Pur_Lbl.text = mBuffData.N3.ToString();
            VBtn_Pur_Lbl.text = mBuffData_Vip.N3.ToString();

            //添加委託
            Back_Btn_Delegate.OnClick_Event = OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;
            NBtn_Delegate.OnClick_Event = OnNormalClick;
            VBtn_Delegate.OnClick_Event = OnVIPClick;

            //分享圖片是用的前面金鑽副本按鈕的原始大小
            orinScale = NBtn_Icon.gameObject.transform.localScale;

            //暫存font的原始顏色
            NFontColor = NBtn_Timer_Lbl.color;
            VFontColor = VBtn_Timer_Lbl.color;

            // Draws the idle offer state before any building is bound.
            ResetLayout();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex, this);
        }
    }
    #endregion

    #region Callback
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        // Prices are recomputed every time the panel opens, so an event discount that started or
        // ended after Init takes effect.
        RefreshUI();
        // 40 is the same UI number that this class passes to CloseGameUI.
        Main.UIManager.ClearResChgObjList(40, true);
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a restart the panel closes without playing the animation.
        if (Main.GameStatus == EGameStatus.ReStartGame)
            base.Close();
        else
            base.Close(AniPlayer);
    }

    /// <summary>
    /// 開啟面板時去刷一次價格.
    /// </summary>
    public void RefreshUI()
    {
        RParm mBuffData = Main.TableManager.GetParm(206);
        RParm mBuffData_Vip = Main.TableManager.GetParm(207);

        NNeedGold = mBuffData.N3;
        VNeedGold = mBuffData_Vip.N3;

        // Keep the undiscounted prices, because NNeedGold and VNeedGold are overwritten below.
        int NOriginNeedGold = NNeedGold;
        int VOriginNeedGold = VNeedGold;

        ushort mDiscount;

        //檢查事件狀態.
        if (GlobalFunction.CheckHaveEvent(14, out mDiscount))
        {
            // Rounds up: a price of 45 with a factor of 0.75 gives 33.75 and charges 34. The
            // discount index comes from CheckHaveEvent for event 14.
            NNeedGold = (int)Math.Ceiling(NOriginNeedGold * Main.Event_Info[14].Discount[mDiscount]);
            VNeedGold = (int)Math.Ceiling(VOriginNeedGold * Main.Event_Info[14].Discount[mDiscount]);
        }

        // ResetLayout also writes these fields into the labels, so the discounted prices survive
        // later redraws.
        NBtn_Pur_Lbl.text = NNeedGold.ToString();
        VBtn_Pur_Lbl.text = VNeedGold.ToString();
    }

    private void UpdateLayout()
    {
        // Nothing to draw until Setup has bound a building and found its buff slot.
        if (currentBuffID < 0)
            return;

        if (currentID < 0)
            return;

        // The normal end time is checked first, matching GetCurBuffKind, so if both were set the
        // normal buff would be shown.
        if (Main.SaveData.Build_BuffS[currentBuffID]._N_Buff_EndTime > 0)
        {
            // Once server time passes the end time, the button switches to the collect state:
            // "GET!!", the total to collect, no price icon, and the timer fade starting from 0.
            if (GlobalFunction.ServerDateTime.CompareTo(Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime) > 0)
            {
                //設定昨日流程:已經過了buff結束時間
                NBtn_Timer_Lbl.text = "GET!!";
                SetFontStyle(ref NBtn_Timer_Lbl, NFontColor, UILabel.Effect.Outline, UnityEngine.Color.white);
                NBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                NBtn_Pur_Lbl.text = "Keeping...";
                SetFontStyle(ref NBtn_Pur_Lbl, Color.white, UILabel.Effect.Outline, NFontColor);
                NBtn_Pur_Icon.cachedGameObject.SetActive(false);
                NBtn_Timer_Lbl_TA.from = 0;
                NBtn_Get_Lbl.cachedGameObject.SetActive(false);
            }
            else
            {
                // Otherwise the label shows the remaining seconds as a countdown, and the total
                // shown is what collecting will give.
                BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime);
                NBtn_Timer_Lbl.text = string.Format("{0}", GlobalFunction.SecondToTimeString2(BuffOwnerSecond));
                SetFontStyle(ref NBtn_Timer_Lbl, Color.white, UILabel.Effect.Outline, NFontColor);
                NBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
            }

            // The other offer keeps its default duration and total with BG1 shown over it, since
            // only one buff may run at a time.
            VBtn_BG1.cachedGameObject.SetActive(true);
            VBtn_Timer_Lbl.text = GlobalFunction.SecondToTimeString2(VBuffTime * 60);
            VBtn_Icon_Lbl.text = Cal_TotalOutput(VBuffEffect, VBuffTime).ToString();
        }
        else if (Main.SaveData.Build_BuffS[currentBuffID]._V_Buff_EndTime > 0)
        {
            // Same collect-or-countdown handling as above, for the VIP button.
            if (GlobalFunction.ServerDateTime.CompareTo(Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime) > 0)
            {
                //設定昨日流程:已經過了buff結束時間
                VBtn_Timer_Lbl.text = "GET!!";
                SetFontStyle(ref VBtn_Timer_Lbl, VFontColor, UILabel.Effect.Outline, UnityEngine.Color.white);
                VBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
                VBtn_Pur_Lbl.text = "Keeping...";
                SetFontStyle(ref VBtn_Pur_Lbl, Color.white, UILabel.Effect.Outline, VFontColor);
                VBtn_Pur_Icon.cachedGameObject.SetActive(false);
                VBtn_Timer_Lbl_TA.from = 0;
                VBtn_Get_Lbl.cachedGameObject.SetActive(false);
            }
            else
            {
                BuffOwnerSecond = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime);
                VBtn_Timer_Lbl.text = string.Format("{0}", GlobalFunction.SecondToTimeString2(BuffOwnerSecond));
                SetFontStyle(ref VBtn_Timer_Lbl, Color.white, UILabel.Effect.Outline, VFontColor);
                VBtn_Icon_Lbl.text = Cal_TotalOutput(Effect, EffectTime).ToString();
            }

            // The normal button shows its default offer with BG1 over it.
            NBtn_BG1.cachedGameObject.SetActive(true);
            NBtn_Timer_Lbl.text = GlobalFunction.SecondToTimeString2(NBuffTime * 60);
            NBtn_Icon_Lbl.text = Cal_TotalOutput(NBuffEffect, NBuffTime).ToString();
        }
        else
        {
            // With no active buff the idle layout is redrawn on every tick, which also undoes any
            // earlier collect or countdown styling.
            ResetLayout();
        }
    }

    /// <summary>
    /// 重整UI排版
    /// </summary>
    private void ResetLayout()
    {
        // Durations are minutes, so multiplying by 60 gives seconds: a 120-minute offer passes
        // 7200.
        NBtn_Timer_Lbl.text = string.Format("{0}", GlobalFunction.SecondToTimeString2(NBuffTime * 60));
        SetFontStyle(ref NBtn_Timer_Lbl, NFontColor, UILabel.Effect.None);
        VBtn_Timer_Lbl.text = string.Format("{0}", GlobalFunction.SecondToTimeString2(VBuffTime * 60));
        SetFontStyle(ref VBtn_Timer_Lbl, VFontColor, UILabel.Effect.None);
        NBtn_Icon_Lbl.text = Cal_TotalOutput(NBuffEffect, NBuffTime).ToString();
        VBtn_Icon_Lbl.text = Cal_TotalOutput(VBuffEffect, VBuffTime).ToString();

        // Hiding BG1 and showing the Get labels and price icons reverses what UpdateLayout sets
        // for an active buff.
        NBtn_BG1.cachedGameObject.SetActive(false);
        VBtn_BG1.cachedGameObject.SetActive(false);

        NBtn_Get_Lbl.cachedGameObject.SetActive(true);
        VBtn_Get_Lbl.cachedGameObject.SetActive(true);
        NBtn_Get_Lbl.text = "You can get...";
        VBtn_Get_Lbl.text = "You can get...";
        NBtn_Pur_Lbl.text = NNeedGold.ToString();
        VBtn_Pur_Lbl.text = VNeedGold.ToString();

        SetFontStyle(ref NBtn_Pur_Lbl, Color.white, UILabel.Effect.None);
        SetFontStyle(ref VBtn_Pur_Lbl, Color.white, UILabel.Effect.None);
        NBtn_Pur_Icon.cachedGameObject.SetActive(true);
        VBtn_Pur_Icon.cachedGameObject.SetActive(true);

        // Restores the timer fade to start from full alpha; the collect state sets it to 0.
        NBtn_Timer_Lbl_TA.from = 1;
        VBtn_Timer_Lbl_TA.from = 1;
    }
    #endregion

    #region Event
    public virtual void OnCloseClick(object sender, object e)
    {
        Main.UIManager.CloseGameUI(40);
    }

    /// <summary>
    /// 點了一般副本按鈕
    /// </summary>
    public void OnNormalClick(object sender, object e)
    {
        CheckBuff(BuffKind.NormalBuff);
    }

    /// <summary>
    /// 點了VIP副本按鈕
    /// </summary>
    public void OnVIPClick(object sender, object e)
    {
        CheckBuff(BuffKind.VIPBuff);
    }
    #endregion

    #region Public

    /// <summary>
    /// 計算能夠得到多少資源.
    /// </summary>
    /// <param name="effect">每60分鐘可以生產多少</param>
    /// <param name="effectTime">持續的時間(分鐘)</param>
    private int Cal_TotalOutput(int effect, ushort effectTime)
    {
        int mTotal;
        // An exception while reading Output is logged and counts as a total of 0.
        try
        {
            // effectTime / 60 is integer division, so only whole hours count. Effect 20, 150
            // minutes and output 500 give 20 × 2 × 500 / 100 = 200, and any duration under 60
            // minutes gives 0.
            mTotal = (effect * (effectTime / 60) * Output) / 100;
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
            mTotal = 0;
        }
        return mTotal;
    }

    /// <summary>
    /// 檢查狀態.
    /// </summary>
    /// <param name="kind">購買或拜訪的按鍵</param>
    private void CheckBuff(BuffKind kind)
    {
        DateTime mNowTime = GlobalFunction.ServerDateTime;

        switch (kind)
        {
            case BuffKind.NormalBuff:
                switch (GetCurBuffKind())
                {
                    case BuffKind.NormalBuff:
                        // Pressing the running kind only collects once its end time has passed;
                        // before that the click does nothing.
                        if (Main.SaveData.Build_BuffS[currentBuffID].N_Buff_EndTime < mNowTime)
                        {
                            // The collect message is sent before GetBuffResource runs its own
                            // checks.
                            Main.MainSceneManager.SendCollectMsg(0);
                            GetBuffResource();
                        }
                        break;
                    case BuffKind.VIPBuff:
                        // Only one buff may run per building, so the other kind is refused while
                        // one is active.
                        GlobalFunction.MessageBox("Harvest booster", "You have to wait until one program finished.");
                        break;
                    case BuffKind.None:
                        // With no active buff, either button starts a purchase of its own kind.
                        BuyBuff(kind);
                        break;
                }
                break;
            case BuffKind.VIPBuff:
                switch (GetCurBuffKind())
                {
                    case BuffKind.NormalBuff:
                        GlobalFunction.MessageBox("Harvest booster", "You have to wait until one program finished.");
                        break;
                    case BuffKind.VIPBuff:
                        if (Main.SaveData.Build_BuffS[currentBuffID].V_Buff_EndTime < mNowTime)
                        {
                            Main.MainSceneManager.SendCollectMsg(0);
                            GetBuffResource();
                        }
                        break;
                    case BuffKind.None:
                        BuyBuff(kind);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 取得當前的建築物庫存狀態
    /// </summary>
    public BuffKind GetCurBuffKind()
    {
        // A slot is normal or VIP according to which end-time field is non-zero; BuyBuff always
        // leaves the other one at 0.
        if (currentBuffID < 0)
            return BuffKind.None;

        if (Main.SaveData.Build_BuffS[currentBuffID]._N_Buff_EndTime > 0)
            return BuffKind.NormalBuff;

        if (Main.SaveData.Build_BuffS[currentBuffID]._V_Buff_EndTime > 0)
            return BuffKind.VIPBuff;

        return BuffKind.None;
    }

    /// <summary>
    /// 從倉庫中領取所有資源。
    /// </summary>
    private void GetBuffResource()
    {
        BuildEditUnit mUnit = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;

        // Serial 0, a negative ServerIndex or one beyond the map length ends the call with nothing
        // collected.
        if (mUnit.serial == 0)
            return;

        if (mUnit.ServerIndex < 0)
            return;

        if (mUnit.ServerIndex > Main.SaveData.Map.BuildS.Length)
            return;

        //確認是否還存在於GameManager中.
        int mBuffIndex = Main.SaveData.Find_BuildBuffInfoS(mUnit.serial);

        // No slot for this serial means there is nothing to collect.
        if (mBuffIndex < 0)
            return;


        // Reads Effect and EffectTime from the slot chosen in Setup; a zero total ends here
        // without sending or clearing anything.
        int mTotal = Cal_TotalOutput(Effect, EffectTime);

        if (mTotal <= 0)
            return;

        switch (armyType)
        {
            case (byte)EnumBattleArmyType.ArmyType_Build_CropsStore:
                // Refuses only when the store is already at or above its maximum; otherwise the
                // whole total is added.
                if (Main.SaveData.Food >= Main.SaveData.MaxFood)
                {
                    GlobalFunction.MessageBox("Harvest booster", "Food storage has full.");
                    return;
                }
                Main.SaveData.Food += mTotal;
                break;
            case (byte)EnumBattleArmyType.ArmyType_Build_RockStore:
                if (Main.SaveData.Stone >= Main.SaveData.MaxStone)
                {
                    GlobalFunction.MessageBox("Harvest booster", "Gold storage has full.");
                    return;
                }
                Main.SaveData.Stone += mTotal;
                break;
            // Other building types add nothing but still go on to the send and clear below.
            default:
                break;
        }

        // Tells the server, then empties the slot so GetCurBuffKind reports None next time.
        Main.NetManage.SendMsg_005_010(mUnit.ServerIndex, mUnit.serial);
        Main.SaveData.Build_BuffS[mBuffIndex].Clear();

        // Refreshes building highlights, the resource display and hints, then closes the panel.
        Main.SceneManager.ShowBuffBuildLight();
        GlobalFunction.ReFreshMainUI_Resource(false);
        GlobalFunction.RefreshHint();
        Main.UIManager.CloseGameUI(40);
    }

    /// <summary>
    /// 購買解鎖按鈕進入到第一階段.
    /// </summary>
    /// <param name="kind"></param>
    private void BuyBuff(BuffKind kind)
    {
        BuildEditUnit mUnit = Main.SceneManager.GetBattleUnit(currentID) as BuildEditUnit;

        if (mUnit.serial == 0)
            return;

        if (mUnit.ServerIndex < 0)
            return;

        if (mUnit.ServerIndex > Main.SaveData.Map.BuildS.Length)
            return;

        int mCost = 0;                     //購買时扣除金鑽
        int mBuffTime = 0;                 //買了可以開啟的時間(分)

        int mBuffIndex = -1;
        DateTime mNowTime = GlobalFunction.ServerDateTime;
        double mNBuffEndTime = 0;
        double mVBuffEndTime = 0;

        mBuffIndex = Main.SaveData.Find_BuildBuffInfoS(mUnit.serial);

        switch (kind)
        {
            case BuffKind.NormalBuff:
                mCost = NNeedGold;
                mBuffTime = NBuffTime;
                // The end time is converted with CSharpToDelphiTime. Only the bought kind gets one
                // and the other stays 0, which is how GetCurBuffKind tells the two apart.
                mNBuffEndTime = GlobalFunction.ServerDateTime.AddMinutes(NBuffTime).CSharpToDelphiTime();
                break;
            case BuffKind.VIPBuff:
                mCost = VNeedGold;
                mBuffTime = VBuffTime;
                mVBuffEndTime = GlobalFunction.ServerDateTime.AddMinutes(VBuffTime).CSharpToDelphiTime();
                break;
        }

        // A zero or negative price or duration from the table is reported as a data error.
        if (mCost <= 0)
        {
            GlobalFunction.MessageBox("Harvest booster", "DATA error");
            return;
        }
        if (mBuffTime <= 0)
        {
            GlobalFunction.MessageBox("Harvest booster", "DATA error");
            return;
        }
        // The price is checked against Gold, the balance the message calls Diamonds.
        if (Main.SaveData.Gold < mCost)
        {
            GlobalFunction.MessageBox("Harvest booster", "Not enough Diamonds");
            return;
        }
        // Reuses this building's existing slot, otherwise takes a free one, and fails when none is
        // left.
        if (mBuffIndex < 0)
        {
            mBuffIndex = Main.SaveData.FindEmty_BuildBuffInfoS();
        }
        if (mBuffIndex < 0)
        {
            GlobalFunction.MessageBox("Harvest booster", "There is NO SPACE");
            return;
        }

        // The server is told first, then the local slot and Gold are updated right away from the
        // same values.
        Main.NetManage.SendMsg_005_009((byte)kind, mUnit.ServerIndex, mUnit.serial, mCost);

        Main.SaveData.Build_BuffS[mBuffIndex].Serial = mUnit.serial;
        Main.SaveData.Build_BuffS[mBuffIndex].Index = mUnit.ServerIndex;
        // Storing the effect and duration on the slot lets Effect and EffectTime keep reading them
        // later.
        Main.SaveData.Build_BuffS[mBuffIndex].Effect = kind == BuffKind.VIPBuff ? VBuffEffect : NBuffEffect;
        Main.SaveData.Build_BuffS[mBuffIndex].EffectTime = (ushort)mBuffTime;
        Main.SaveData.Build_BuffS[mBuffIndex]._N_Buff_EndTime = mNBuffEndTime;
        Main.SaveData.Build_BuffS[mBuffIndex]._V_Buff_EndTime = mVBuffEndTime;

        Main.SaveData.Gold -= mCost;

        // Closes any open message box before the panel itself closes.
        if (Main.UIManager.UIMessageBox != null)
            Main.UIManager.UIMessageBox.Close();

        Main.SceneManager.ShowBuffBuildLight();
        GlobalFunction.RefreshHint();
        Main.UIManager.CloseGameUI(40);
    }

    /// <summary>
    /// 設定好這個UI當下要使用的數值個建築物的ID
    /// </summary>
    /// <param name="id"></param>
    public void Setup(int id)
    {
        BuildEditUnit mUnit = Main.SceneManager.GetBattleUnit(id) as BuildEditUnit;

        // Same unit checks as BuyBuff; when they fail, the panel keeps the previous building's
        // state.
        if (mUnit.serial == 0)
            return;

        if (mUnit.ServerIndex < 0)
            return;

        if (mUnit.ServerIndex > Main.SaveData.Map.BuildS.Length)
            return;

        RDBBuild mData = Main.SaveData.Map.BuildS[mUnit.ServerIndex];
        currentID = id;
        armyType = mUnit.TableData.ArmyType;

        // Clears any styling left from a previous building before the new slot is drawn.
        ResetLayout();

        if (armyType == (byte)EnumBattleArmyType.ArmyType_Build_CropsStore)
        {
            // A building with no slot gets -1, so UpdateLayout and GetCurBuffKind treat it as
            // idle.
            currentBuffID = Main.SaveData.Find_BuildBuffInfoS(mUnit.serial);

            //圖示
            GlobalFunction.SetSprite(Title_Icon, "P106", string.Empty);
            GlobalFunction.SetSprite(NBtn_Icon, "SALE005", string.Empty);
            GlobalFunction.SetSprite(VBtn_Icon, "SALE006", string.Empty);

            //分享圖片的時候會用到.
            NBtn_Icon.cachedTransform.localScale = orinScale * Multiple;
            VBtn_Icon.cachedTransform.localScale = orinScale * Multiple;

            //描述
            Info_Lbl.text = "Farm  Level" + LV;
        }

        if (armyType == (byte)EnumBattleArmyType.ArmyType_Build_RockStore)
        {
            currentBuffID = Main.SaveData.Find_BuildBuffInfoS(mUnit.serial);
            currentID = id;

            // Restores the full size that the crops branch may have shrunk, since the same panel
            // is reused.
            NBtn_Icon.cachedTransform.localScale = orinScale;
            VBtn_Icon.cachedTransform.localScale = orinScale;

            //圖示
            GlobalFunction.SetSprite(Title_Icon, "P104", string.Empty);
            GlobalFunction.SetSprite(NBtn_Icon, "SALE008", string.Empty);
            GlobalFunction.SetSprite(VBtn_Icon, "SALE009", string.Empty);

            //描述
            Info_Lbl.text = "Mine  Level" + LV;
        }

        // Draws the active-buff state, if there is one, over the idle layout.
        UpdateLayout();
    }

    /// <summary>
    /// 設定 font style
    /// </summary>
    /// <param name="font"></param>
    /// <param name="fontColor"></param>
    /// <param name="effect"></param>
    /// <param name="effectColor"></param>
    private void SetFontStyle(ref UILabel font, UnityEngine.Color fontColor, UILabel.Effect effect, UnityEngine.Color? effectColor = null)
    {
        font.color = fontColor;
        font.effectStyle = effect;
        // A null effect colour defaults to white.
        font.effectColor = effectColor.HasValue ? effectColor.Value : Color.white;
    }
    #endregion
}
