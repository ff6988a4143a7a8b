/*
 * Runs the option window: on Awake it binds its public fields to child components by GameObject
 * name, then Init wires click handlers, writes label text and lays out the visible buttons. Most
 * buttons share one handler, Onclick_Event, which tells them apart by the integer Tag each
 * UIButtonDelegate was given in Init. A few buttons get their own handlers through UIEventListener
 * or a direct OnClick_Event assignment. State lives in Main, GlobalFunction and EtceteraManage,
 * and the ON/OFF labels are rewritten from that state after each toggle. StartComponentLinks must
 * run before Init, because Init dereferences nearly every field it fills; Open refreshes the
 * account labels, and Escape replays the back button.
 */
using UnityEngine;

public class UI_Option : UIBase
{
    /// <summary>
    /// Tag values handed to each UIButtonDelegate in Init and read back in Onclick_Event's switch.
    /// They must stay distinct, since two buttons with the same value run the same case, as the
    /// backdrop does on purpose by reusing TAG_BUTTON_BACK.
    /// </summary>
    private const int TAG_BUTTON_BACK = 0;
    private const int TAG_BUTTON_BGM = 1;
    private const int TAG_BUTTON_NOTIFY = 2;
    private const int TAG_BUTTON_MESSAGE = 3;
    private const int TAG_BUTTON_SERVICEMAIL = 4;
    private const int TAG_BUTTON_TUTORIAL = 5;
    private const int TAG_BUTTON_CREDITS = 6;
    private const int TAG_BUTTON_COUPON = 7;
    private const int TAG_BUTTON_OFFICIALSITE = 8;
    private const int TAG_BUTTON_SOCIAL_LOGOUT = 9;
    private const int TAG_BUTTON_SOCIAL_DEREGISTER = 10;

    private const int TAG_BUTTON_BIND_DRAGON = 11;
	
    /// <summary>
    /// These fields are public so they can be set in the inspector, but StartComponentLinks
    /// overwrites each one whose child name it finds. Fields named X_Scale, X_Offset, X_Sound and
    /// X_Delegate hold the separate components that sit on the single object named X.
    /// </summary>
    public UIPanel Pnl_WindowPanel;
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISprite Sprite_Back;
    public UIButton Btn_BGM;
    public UIButtonScale Btn_BGM_Scale;
    public UIButtonOffset Btn_BGM_Offset;
    public UIButtonDelegate Btn_BGM_Delegate;
    public UILabel Lbl_BGM;
    public UILabel Lbl_BGM_IO;
    public UISlicedSprite SSprite_BGM_BG;
    public UIButton Btn_Notify;
    public UIButtonScale Btn_Notify_Scale;
    public UIButtonOffset Btn_Notify_Offset;
    public UIButtonDelegate Btn_Notify_Delegate;
    public UILabel Lbl_Notify;
    public UILabel Lbl_Notify_IO;
    public UISlicedSprite SSprite_Notify_BG;
    public UIButton Btn_Message;
    public UIButtonScale Btn_Message_Scale;
    public UIButtonOffset Btn_Message_Offset;
    public UIButtonDelegate Btn_Message_Delegate;
    public UILabel Lbl_Message;
    public UILabel Lbl_Message_IO;
    public UISlicedSprite SSprite_Message_BG;
    public UIButton Btn_Credits;
    public UIButtonScale Btn_Credits_Scale;
    public UIButtonOffset Btn_Credits_Offset;
    public UIButtonSound Btn_Credits_Sound;
    public UIButtonDelegate Btn_Credits_Delegate;
    public UILabel Lbl_Credits;
    public UISlicedSprite SSprite_Credits_BG;
    public UIButton Btn_OfficialSite;
    public UIButtonScale Btn_OfficialSite_Scale;
    public UIButtonOffset Btn_OfficialSite_Offset;
    public UIButtonSound Btn_OfficialSite_Sound;
    public UIButtonDelegate Btn_OfficialSite_Delegate;
    public UILabel Lbl_OfficialSite;
    public UISlicedSprite SSprite_OfficialSite_BG;
    public UIButton Btn_ServiceMail;
    public UIButtonScale Btn_ServiceMail_Scale;
    public UIButtonOffset Btn_ServiceMail_Offset;
    public UIButtonSound Btn_ServiceMail_Sound;
    public UIButtonDelegate Btn_ServiceMail_Delegate;
    public UILabel Lbl_ServiceMail;
    public UISlicedSprite SSprite_ServiceMail_BG;
    public UIButton Btn_Tutorial;
    public UIButtonScale Btn_Tutorial_Scale;
    public UIButtonOffset Btn_Tutorial_Offset;
    public UIButtonSound Btn_Tutorial_Sound;
    public UIButtonDelegate Btn_Tutorial_Delegate;
    public UILabel Lbl_Tutorial;
    public UISlicedSprite SSprite_Tutorial_BG;
    public UIButton Btn_Coupon;
    public UIButtonScale Btn_Coupon_Scale;
    public UIButtonOffset Btn_Coupon_Offset;
    public UIButtonSound Btn_Coupon_Sound;
    public UIButtonDelegate Btn_Coupon_Delegate;
    public UILabel Lbl_Coupon;
    public UISlicedSprite SSprite_Coupon_BG;

    public UIButton Btn_BindDragon;
    public UIButtonScale Btn_BindDragon_Scale;
    public UIButtonOffset Btn_BindDragon_Offset;
    public UIButtonSound Btn_BindDragon_Sound;
    public UIButtonDelegate Btn_BindDragon_Delegate;
    public UILabel Lbl_BindDragon;
    public UISlicedSprite SSprite_BindDragon_BG;
	
    public UILabel Lbl_OptionTitle;
	
    public UISprite SSprite_OptionUI_BG;
	
	public UILabel Lbl_Game_ID;
	
	public UILabel Lbl_Game_Code;
	
    public UISprite SSprite_OptionUI_Title_Line;
    public UISprite SSprite_OptionUI_Title_Line2;
    public UISprite SSprite_OptionUI_Title_Line3;
    public UISlicedSprite SSprite_OptionUI_BBG;
    /// <summary>
    /// Delegate on the backdrop sprite; Init gives it TAG_BUTTON_BACK, so a tap on the backdrop
    /// closes the window the same way the back button does.
    /// </summary>
    public UIButtonDelegate SSprite_OptionUI_BBG_Delegate;

    /// <summary>
    /// The bind and switch-account buttons are clicked through UIEventListener in Init rather than
    /// through a UIButtonDelegate, so they carry no Tag and bypass Onclick_Event.
    /// </summary>
    public UIButton Btn_BindFB;
    public UILabel Lbl_BindFB;
    public UIButton Btn_SwitchAccount;
    public UILabel Lbl_SwitchAccount;

    /// <summary>
    /// Only the delegate component is looked up for the feedback and Btn_TapJoy objects; Init gives
    /// each its own handler instead of Onclick_Event.
    /// </summary>
    public UIButtonDelegate Btn_FeedBack_Delegate;
    public UILabel Lbl_FeedBack;

    public UIButtonDelegate Btn_TapJoy_Delegate;

    public UIButton Btn_Social_Logout;
    public UILabel Lbl_Social_Logout;
    public UISprite SSprite_Social_Logout_BG;
    public UIButtonDelegate Btn_Social_Logout_Delegate;

    public UIButton Btn_Social_Deregister;
    public UILabel Lbl_Social_Deregister;
    public UISprite SSprite_Social_Deregister_BG;
    public UIButtonDelegate Btn_Social_Deregister_Delegate;

    /// <summary>
    /// Hidden in ReFlashUI_Size through cachedGameObject rather than gameObject.
    /// </summary>
    public UILabel Lbl_Social_ID;

    /// <summary>
    /// Fills the fields by walking every MonoBehaviour under this object and switching on the name
    /// of the GameObject it sits on. Names with no case are ignored, and if two objects share a
    /// name, the one later in the array wins. Where one object hosts several components, an
    /// is-chain routes each component to its field, and a type that is not in the chain leaves the
    /// fields untouched.
    /// </summary>
    private void StartComponentLinks()
    {
        // Passing true includes inactive children, so objects that start disabled in the prefab
        // still get bound. Init and ReFlashUI_Size dereference them whether or not they end up
        // shown.
        MonoBehaviour[] ComponentTmps = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ComponentTmps.Length; i++)
        {
            switch (ComponentTmps[i].gameObject.name)
            {
                #region Components
                // Cases that use a bare as-cast assign once for every MonoBehaviour on the named
                // object, and a component of another type stores null. Such objects are therefore
                // expected to carry exactly one MonoBehaviour, or the matching one must come last
                // in the array.
                case "Pnl_WindowPanel":
                    {
                        Pnl_WindowPanel = ComponentTmps[i] as UIPanel;
                        break;
                    }
                case "Btn_Back":
                    {
                        // Each component on the Btn_Back object arrives in its own loop iteration,
                        // so this chain sets at most one field per pass, and all five fields are
                        // filled once every component on the object has been seen.
                        if (ComponentTmps[i] is UIButton)
                            Btn_Back = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Back_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Back_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_Back_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Back_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Sprite_Back":
                    {
                        Sprite_Back = ComponentTmps[i] as UISprite;
                        break;
                    }
                // The BGM, Notify and Message chains have no UIButtonSound branch, so a sound
                // component on these objects is not stored anywhere.
                case "Btn_BGM":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_BGM = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_BGM_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_BGM_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_BGM_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_BGM":
                    {
                        Lbl_BGM = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_BGM_IO":
                    {
                        Lbl_BGM_IO = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_BGM_BG":
                    {
                        SSprite_BGM_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_Notify":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Notify = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Notify_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Notify_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Notify_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Notify":
                    {
                        Lbl_Notify = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Notify_IO":
                    {
                        Lbl_Notify_IO = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_Notify_BG":
                    {
                        SSprite_Notify_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_Message":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Message = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Message_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Message_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Message_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Message":
                    {
                        Lbl_Message = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Message_IO":
                    {
                        Lbl_Message_IO = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_Message_BG":
                    {
                        SSprite_Message_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_Credits":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Credits = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Credits_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Credits_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_Credits_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Credits_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Credits":
                    {
                        Lbl_Credits = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_Credits_BG":
                    {
                        SSprite_Credits_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_OfficialSite":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_OfficialSite = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_OfficialSite_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_OfficialSite_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_OfficialSite_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_OfficialSite_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_OfficialSite":
                    {
                        Lbl_OfficialSite = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_OfficialSite_BG":
                    {
                        SSprite_OfficialSite_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_ServiceMail":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_ServiceMail = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_ServiceMail_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_ServiceMail_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_ServiceMail_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_ServiceMail_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_ServiceMail":
                    {
                        Lbl_ServiceMail = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_ServiceMail_BG":
                    {
                        SSprite_ServiceMail_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_Tutorial":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Tutorial = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Tutorial_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Tutorial_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_Tutorial_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Tutorial_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Tutorial":
                    {
                        Lbl_Tutorial = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_Tutorial_BG":
                    {
                        SSprite_Tutorial_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }
                case "Btn_Coupon":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Coupon = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_Coupon_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_Coupon_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_Coupon_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Coupon_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Coupon":
                    {
                        Lbl_Coupon = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_Coupon_BG":
                    {
                        SSprite_Coupon_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }				
                case "Btn_BindDragon":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_BindDragon = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonScale)
                            Btn_BindDragon_Scale = ComponentTmps[i] as UIButtonScale;
                        else if (ComponentTmps[i] is UIButtonOffset)
                            Btn_BindDragon_Offset = ComponentTmps[i] as UIButtonOffset;
                        else if (ComponentTmps[i] is UIButtonSound)
                            Btn_BindDragon_Sound = ComponentTmps[i] as UIButtonSound;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_BindDragon_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_BindDragon":
                    {
                        Lbl_BindDragon = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "SSprite_BindDragon_BG":
                    {
                        SSprite_BindDragon_BG = ComponentTmps[i] as UISlicedSprite;
                        break;
                    }				
                case "Lbl_OptionTitle":
                    {
                        Lbl_OptionTitle = ComponentTmps[i] as UILabel;
                        break;
                    }				
                case "SSprite_OptionUI_BG":
                    {
                        SSprite_OptionUI_BG = ComponentTmps[i] as UISprite;
                        break;
                    }
                // The backdrop object carries both the sliced sprite and the delegate that Init
                // wires to the back action, so both are picked out by type here.
                case "SSprite_OptionUI_BBG":
                    {
                        if (ComponentTmps[i] is UISlicedSprite)
                            SSprite_OptionUI_BBG = ComponentTmps[i] as UISlicedSprite;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            SSprite_OptionUI_BBG_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "SSprite_OptionUI_Title_Line":
                    {
                        SSprite_OptionUI_Title_Line = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "SSprite_OptionUI_Title_Line2":
                    {
                        SSprite_OptionUI_Title_Line2 = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "SSprite_OptionUI_Title_Line3":
                    {
                        SSprite_OptionUI_Title_Line3 = ComponentTmps[i] as UISprite;
                        break;
                    }
                case "Lbl_Game_ID":
                    {
                        Lbl_Game_ID = ComponentTmps[i] as UILabel;
                        break;
                    }
                case "Lbl_Game_Code":
                    {
                        Lbl_Game_Code = ComponentTmps[i] as UILabel;
                        break;
                    }
                // From here on the cases check the type before casting, so a non-matching
                // component on the object leaves the field as it was instead of overwriting it
                // with null.
                case "Btn_BindFB":
                    {
                        if (ComponentTmps[i] is UIButton)
                        {
                            Btn_BindFB = ComponentTmps[i] as UIButton;
                        }
                        break;
                    }
                case "Lbl_BindFB":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_BindFB = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
                case "Btn_SwitchAccount":
                    {
                        if (ComponentTmps[i] is UIButton)
                        {
                            Btn_SwitchAccount = ComponentTmps[i] as UIButton;
                        }
                        break;
                    }
                case "Lbl_SwitchAccount":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_SwitchAccount = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
                // Only the delegate is kept for this object; Init needs nothing else from it and
                // reaches its GameObject through the delegate to show or hide it.
                case "Btn_FeedBack":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_FeedBack_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_FeedBack":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_FeedBack = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
                case "Btn_TapJoy":
                    {
                        if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_TapJoy_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Btn_Social_Logout":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Social_Logout = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Social_Logout_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Social_Logout":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_Social_Logout = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
                case "SSprite_Social_Logout_BG":
                    {
                        if (ComponentTmps[i] is UISprite)
                        {
                            SSprite_Social_Logout_BG = ComponentTmps[i] as UISprite;
                        }
                        break;
                    }
                case "Btn_Social_Deregister":
                    {
                        if (ComponentTmps[i] is UIButton)
                            Btn_Social_Deregister = ComponentTmps[i] as UIButton;
                        else if (ComponentTmps[i] is UIButtonDelegate)
                            Btn_Social_Deregister_Delegate = ComponentTmps[i] as UIButtonDelegate;
                        break;
                    }
                case "Lbl_Social_Deregister":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_Social_Deregister = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
                case "SSprite_Social_Deregister_BG":
                    {
                        if (ComponentTmps[i] is UISprite)
                        {
                            SSprite_Social_Deregister_BG = ComponentTmps[i] as UISprite;
                        }
                        break;
                    }
                case "Lbl_Social_ID":
                    {
                        if (ComponentTmps[i] is UILabel)
                        {
                            Lbl_Social_ID = ComponentTmps[i] as UILabel;
                        }
                        break;
                    }
				#endregion
            }
        }
    }

    /// <summary>
    /// Wires handlers, writes the static text and sets the initial visibility. It assumes
    /// StartComponentLinks has already run and that every field used here was found; otherwise the
    /// first null dereference throws and leaves the remaining buttons unwired. Awake calls the two
    /// methods in that order.
    /// </summary>
    public void Init()
    {
        Btn_Back_Delegate.OnClick_Event = Onclick_Event;
        Btn_Back_Delegate.Tag = TAG_BUTTON_BACK;

        Btn_BGM_Delegate.OnClick_Event = Onclick_Event;
        Btn_BGM_Delegate.Tag = TAG_BUTTON_BGM;

        Btn_Notify_Delegate.OnClick_Event = Onclick_Event;
        Btn_Notify_Delegate.Tag = TAG_BUTTON_NOTIFY;

        Btn_Message_Delegate.OnClick_Event = Onclick_Event;
        Btn_Message_Delegate.Tag = TAG_BUTTON_MESSAGE;

        Btn_Credits_Delegate.OnClick_Event = Onclick_Event;
        Btn_Credits_Delegate.Tag = TAG_BUTTON_CREDITS;

        Btn_OfficialSite_Delegate.OnClick_Event = Onclick_Event;
        Btn_OfficialSite_Delegate.Tag = TAG_BUTTON_OFFICIALSITE;

        Btn_ServiceMail_Delegate.OnClick_Event = Onclick_Event;
        Btn_ServiceMail_Delegate.Tag = TAG_BUTTON_SERVICEMAIL;

        Btn_Tutorial_Delegate.OnClick_Event = Onclick_Event;
        Btn_Tutorial_Delegate.Tag = TAG_BUTTON_TUTORIAL;

        Btn_Coupon_Delegate.OnClick_Event = Onclick_Event;
        Btn_Coupon_Delegate.Tag = TAG_BUTTON_COUPON;

        // The backdrop shares TAG_BUTTON_BACK, so Onclick_Event treats a tap on it exactly like
        // the back button.
        SSprite_OptionUI_BBG_Delegate.OnClick_Event = Onclick_Event;
        SSprite_OptionUI_BBG_Delegate.Tag = TAG_BUTTON_BACK;

        // These two get dedicated handlers and no Tag, so they never reach Onclick_Event's switch.
        Btn_FeedBack_Delegate.OnClick_Event = ClickFeedBack;
        Btn_TapJoy_Delegate.OnClick_Event = ClickTapJoy;

        // Handlers set through UIEventListener receive the clicked GameObject instead of the
        // (sender, args) pair that UIButtonDelegate passes, which is why OnClick_BindFB and
        // OnClick_SwitchAccount have a different signature.
        UIEventListener.Get(Btn_BindFB.gameObject, int.MaxValue, int.MaxValue).onClick = OnClick_BindFB;
        // The game ID and invitation code are written again in Open, so these values are refreshed
        // each time the window is shown rather than fixed at Awake.
        SetUIText(Lbl_Game_ID, "GAME ID: " + Main.SaveData.PlayerID);
        SetUIText(Lbl_Game_Code, "Code: " + Main.SaveData.Mail.Alliance.InvitationCode);        
        SetUIText(Lbl_BindFB, "Binding FB");

        UIEventListener.Get(Btn_SwitchAccount.gameObject, int.MaxValue, int.MaxValue).onClick = OnClick_SwitchAccount;
        SetUIText(Lbl_SwitchAccount, "Switch Account");

        SetUIText(Lbl_Social_Logout, "Logout");
        Btn_Social_Logout_Delegate.OnClick_Event = Onclick_Event;
        Btn_Social_Logout_Delegate.Tag = TAG_BUTTON_SOCIAL_LOGOUT;

        SetUIText(Lbl_Social_Deregister, "Deregister");
        Btn_Social_Deregister_Delegate.OnClick_Event = Onclick_Event;
        Btn_Social_Deregister_Delegate.Tag = TAG_BUTTON_SOCIAL_DEREGISTER;

        SetUIText(Lbl_OptionTitle, "Option");
        SetUIText(Lbl_Credits, "The Credits");
        SetUIText(Lbl_OfficialSite, "Official Site");
        SetUIText(Lbl_ServiceMail, "Service Mail");
        SetUIText(Lbl_Tutorial, "Tutorial");
        SetUIText(Lbl_BGM, "BGM");
        // This BGM state text is provisional; SetBGMLbl below replaces it from
        // GlobalFunction.IsAudioOpen.
        SetUIText(Lbl_BGM_IO, "ON");
        SetUIText(Lbl_Notify, "Notification");

        SetUIText(Lbl_FeedBack, "FeedBack");

        SetUIText(Lbl_Coupon, "Coupon");

        // SetNotifyLbl must run while Lbl_Notify_IO still holds its initial text. If that text is
        // empty, the call only displays the stored state; otherwise it flips notifyData[0].
        InitMessageLbl();
        SetNotifyLbl();
        SetBGMLbl();

        // The feedback button shows only when UnlockBossAttack is set and UnlockEmail is not.
        // UnlockEmail being set or UnlockBossAttack being unset hides it; for example, with both
        // flags set the first operand is true and the button is hidden.
        if (Main.SaveData.FlagS.GetFlag_Infinity(eFI.UnlockEmail) || !Main.SaveData.FlagS.GetFlag_Infinity(eFI.UnlockBossAttack))
        {
            Btn_FeedBack_Delegate.gameObject.SetActive(false);
        }
        else
        {
            Btn_FeedBack_Delegate.gameObject.SetActive(true);
        }

        // Runs last so the layout pass sees the final visibility of what Init changed. It also
        // makes further show/hide decisions of its own before packing the buttons.
        ReFlashUI_Size();
    }

    /// <summary>
    /// Hides a fixed set of objects and applies the SwitchInfo rules, then packs the buttons that
    /// remain visible into fixed slots and resizes the background to the number placed. The slot
    /// positions are copied from five buttons' current local positions, so the prefab layout
    /// defines the slots. The buttons in n_Buttons are moved into those slots in list order, and
    /// inactive ones are skipped.
    /// </summary>
    private void ReFlashUI_Size()
    {
        #region init
     
        // The message, logout, deregister and social ID objects are hidden every time this runs,
        // so the labels and tags Init gave them are wired but never shown.
        Lbl_Message.gameObject.SetActive(false);
        Btn_Message.gameObject.SetActive(false);
        Btn_Social_Logout.gameObject.SetActive(false);
        Btn_Social_Deregister.gameObject.SetActive(false);
        Lbl_Social_ID.cachedGameObject.SetActive(false);
        // Switch-account is shown only when SwitchInfo.SwitchAccount is 0, which is also the value
        // OnClick_SwitchAccount checks first.
        Btn_SwitchAccount.gameObject.SetActive(Main.SwitchInfo.SwitchAccount == 0);
        Btn_BindFB.gameObject.SetActive(false);

        // OfficialSite is hidden only when Research equals 1; any other value leaves it as the
        // prefab set it.
        if (Main.SwitchInfo.Research == 1)
        {
            Btn_OfficialSite.gameObject.SetActive(false);
        }

        Btn_Tutorial.gameObject.SetActive(false);

        Btn_BindDragon.gameObject.SetActive(false);
        #endregion
        // List order decides which slot each visible button takes. Btn_BindFB and Btn_BindDragon
        // come after the four base buttons and switch-account, so they can only claim a slot while
        // fewer than five buttons ahead of them are active.
        System.Collections.Generic.List<UIButton> n_Buttons = new System.Collections.Generic.List<UIButton>();

        n_Buttons.Add(Btn_ServiceMail);
        n_Buttons.Add(Btn_Coupon);
        n_Buttons.Add(Btn_OfficialSite);
        n_Buttons.Add(Btn_Credits);

        n_Buttons.Add(Btn_SwitchAccount);
        n_Buttons.Add(Btn_BindFB);

        n_Buttons.Add(Btn_BindDragon);

        // Captured before any button is moved, and since Vector3 is a value type, writing
        // positions in the loop leaves these slots unchanged. Only five slots exist for the seven
        // listed buttons.
        Vector3[] PivotPos = { Btn_ServiceMail.transform.localPosition, 
                                 Btn_Coupon.transform.localPosition, 
                                 Btn_OfficialSite.transform.localPosition, 
                                 Btn_Credits.transform.localPosition ,  
                                 Btn_SwitchAccount.transform.localPosition
                             };

        // ActiveCount counts the placed buttons and indexes the next free slot; the break stops at
        // PivotPos.Length, so it never exceeds 5. Example: with Research 1 and SwitchAccount 0,
        // OfficialSite is hidden, so if ServiceMail, Coupon and Credits are active they take slots
        // 0 to 2, SwitchAccount takes slot 3, and ActiveCount ends at 4.
        int ActiveCount = 0;
        for (int i = 0; i < n_Buttons.Count; i++)
        {
            // activeInHierarchy is false if any parent is inactive, so a button only counts when
            // its whole parent chain is active at this moment.
            if (n_Buttons[i].gameObject.activeInHierarchy)
            {
                n_Buttons[i].transform.localPosition = PivotPos[ActiveCount];
                ActiveCount++;

                if (ActiveCount >= PivotPos.Length)
                    break;
            }
        }

        // The pivot is set to TopLeft before scaling, so the background keeps its top-left corner
        // in place and grows downward and rightward when its scale is changed below.
        SSprite_OptionUI_BG.pivot = UIWidget.Pivot.TopLeft;

        // There are three size bands by number of placed buttons: 0 to 2 gives 680x400 with the
        // parent at y -70, 3 or 4 gives 680x480 at y -100, and 5 gives 680x540 at y -130. Because
        // ActiveCount is capped at 5, the last band is reached only at exactly 5. The four-button
        // example above lands in the middle band.
        if (ActiveCount < 3)
        {
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -70, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 400, 1);
        }
        else if (ActiveCount >= 3 && ActiveCount < 5)
        {
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -100, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 480, 1);
        }
        else if (ActiveCount >= 5 && ActiveCount < 7)
        {
            SSprite_OptionUI_BG.cachedTransform.parent.localPosition = new Vector3(0, -130, 0);
            SSprite_OptionUI_BG.cachedTransform.localScale = new Vector3(680, 540, 1);
        }
    }

    /// <summary>
    /// Unity calls Awake once, when the object first becomes active. Binding must come before Init
    /// because Init uses the bound fields.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// Opens through the base class with the animation player, then rewrites the ID and invitation
    /// code so a value that changed since Awake shows up.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        SetUIText(Lbl_Game_ID, "GAME ID: " + Main.SaveData.PlayerID);
        SetUIText(Lbl_Game_Code, "Code: " + Main.SaveData.Mail.Alliance.InvitationCode);        
    }
    /// <summary>
    /// While the game status is ReStartGame, the base close without an animation player is used; in
    /// every other status the close goes through AniPlayer.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }

    #region
    /// <summary>
    /// Branches on the stored community binding. When nothing is bound, it switches Main.ISocial to
    /// Main.FbManager and asks for confirmation; when already bound, it only reports that; any
    /// other login type does nothing.
    /// </summary>
    public void OnClick_BindFB(GameObject go)
    {
        switch (Main.SystemFile.CommunityBind)
        {
            case eLoginType.LoginType_None:
                {
                    Main.ISocial = Main.FbManager;   //切換為 FB平台
                    // Main.ISocial.IBind is read after the assignment above, so the confirm action
                    // comes from the manager just selected. Swapping these two lines would pick up
                    // whatever ISocial held before.
                    GlobalFunction.MessageBox("Community account", "Confirm to bind Facebook account?", Main.ISocial.IBind, null);
                    break;
                }
            case eLoginType.LoginType_FB:
                {
                    GlobalFunction.MessageBox("Community account", "Community account has bound.");
                    break;
                }
            default:
                break;
        }
    }
    public void OnClick_SwitchAccount(GameObject go)
    {
        // When SwitchAccount is 0, which is also the only case in which ReFlashUI_Size shows this
        // button, it opens game UI 78 and stops there.
        if(Main.SwitchInfo.SwitchAccount == 0)
        {
            Main.UIManager.ShowGameUI(78);
            return;
        }

        // On the other path a bound community account is required; with none, only a message is
        // shown and no state changes.
        if (Main.SystemFile.CommunityBind == eLoginType.LoginType_None)
        {
            GlobalFunction.MessageBox("Switch Account", "No Community account bind");
            return;
        }
        #region Register No Login
        // CommunityBind is set to LoginType_Select before the coroutine is started, so the value
        // is already in place when the coroutine begins. The coroutine is run on Main.Instance, so
        // it does not depend on this window's GameObject staying active, which Unity requires for
        // coroutines it hosts.
        Main.SystemFile.CommunityBind = eLoginType.LoginType_Select;
        Main.Instance.StartCoroutine(Main.Instance.SwitchAccount());
        #endregion
    }
    #endregion
    /// <summary>
    /// Shared click handler for every button wired with a Tag. It ignores a null sender or one that
    /// is not a UIButtonDelegate, then dispatches on Temp.Tag. KeyUp_Esc also calls it directly
    /// with Btn_Back_Delegate to reuse the back path.
    /// </summary>
    private void Onclick_Event(object Sender, object e)
    {
        if (Sender == null)
            return;
        UIButtonDelegate Temp = Sender as UIButtonDelegate;
        if (Temp == null)
            return;
        switch (Temp.Tag)
        {
            case TAG_BUTTON_BACK:
                {
                    // Back sends SendMsg_001_081 before closing game UI 27, the same id that
                    // ClickFeedBack closes.
                    Main.NetManage.SendMsg_001_081();
                    Main.UIManager.CloseGameUI(27);
                    break;
                }
            case TAG_BUTTON_BGM:
                {
                    // Flips audio from the current IsAudioOpen, copies the new value into
                    // SystemFile.Music only when the two differ, then redraws the label from the
                    // same flag. Example: audio on, press: SetBGM(false), Music becomes false, and
                    // the label shows OFF.
                    GlobalFunction.SetBGM(!GlobalFunction.IsAudioOpen);

                    if (Main.SystemFile.Music != GlobalFunction.IsAudioOpen)
                        Main.SystemFile.Music = GlobalFunction.IsAudioOpen;

                    SetBGMLbl();
                    break;
                }
            case TAG_BUTTON_NOTIFY:
                {
                    // The label is non-empty after Init, since both branches of SetNotifyLbl write
                    // ON or OFF, so here SetNotifyLbl always takes its toggle branch.
                    SetNotifyLbl();
                    break;
                }
            case TAG_BUTTON_MESSAGE:
                {
                    break;
                }
            case TAG_BUTTON_CREDITS:
                {
                    Main.UIManager.ShowGameUI(38);
                    break;
                }
            case TAG_BUTTON_SERVICEMAIL:
                {
                    // Plays sound 14, then hands WebviewManage the address
                    // GameSet.OPTION_OFFICIAL_EMAIL together with a preset subject and body.
                    Main.SoundManager.PlaySound(14);
                    Main.WebviewManage.OpenMail(GameSet.OPTION_OFFICIAL_EMAIL, "User question", "Hi! My question is:");
                    break;
                }
            case TAG_BUTTON_OFFICIALSITE:
                {
                    Main.WebviewManage.OpenURLByExternal(GameSet.FB_OFFICIALSITE_LINK);
                    break; 
                }
            case TAG_BUTTON_TUTORIAL:
                {
                    Main.SoundManager.PlaySound(14);
                    Main.WebviewManage.OpenURL(GameSet.OPTION_WIKI_URL);
                    break;
                }
            case TAG_BUTTON_COUPON:
                {
                    Main.UIManager.ShowGameUI(66);
                    break;
                }
            case TAG_BUTTON_SOCIAL_LOGOUT:
                {
                    break;
                }
            case TAG_BUTTON_SOCIAL_DEREGISTER:
                {
                    break;
                }
            case TAG_BUTTON_BIND_DRAGON:
                {
                    break;
                }
            // Default runs only for a tag with no case. Every tag assigned in Init has one, so the
            // coming-soon box appears only if a new tag is wired without adding a case here.
            default:
                GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, CONSTSTRING.UI_MAIN_COMINGSOON);
                break;
        }
    }

    /// <summary>
    /// EtceteraManage.notifyData[0] holds the notification state, with 0 meaning ON and any other
    /// value OFF. An empty Lbl_Notify_IO marks the first call, which only shows the state; every
    /// later call flips it, writing 1 when it was 0 and 0 otherwise, then shows the new state.
    /// Example: stored 0 and label empty shows ON; the next press writes 1 and shows OFF.
    /// </summary>
    private void SetNotifyLbl()
    {
        if (Lbl_Notify_IO.text == string.Empty)
        {
            if (EtceteraManage.notifyData[0] == 0)
                SetUIText(Lbl_Notify_IO, "ON");
            else
                SetUIText(Lbl_Notify_IO, "OFF");
        }
        else
        {
            if (EtceteraManage.notifyData[0] == 0)
            {
                EtceteraManage.notifyData[0] = 1;
                SetUIText(Lbl_Notify_IO, "OFF");
            }
            else
            {
                EtceteraManage.notifyData[0] = 0;
                SetUIText(Lbl_Notify_IO, "ON");
            }
        }
    }

    /// <summary>
    /// Only reads GlobalFunction.IsAudioOpen and writes the label, so it can be called any number
    /// of times without changing the audio state.
    /// </summary>
    public void SetBGMLbl()
    {
        if (GlobalFunction.IsAudioOpen)
        {
            SetUIText(Lbl_BGM_IO, "ON");
        }
        else
        {
            SetUIText(Lbl_BGM_IO, "OFF");
        }
    }

    #region

    private string SetBindDragonUrl()
    {
        string account = Main.SystemFile.Account;
        string playername = Main.SaveData.PlayerName;
        
        string game_id = GLOBALCONST.DRAGON_CASHFLOW_GAME_ID;
        string A_id = GlobalFunction.DBID;
        string flowtype = GLOBALCONST.DRAGON_FLOW;

        return string.Empty;
    }
    #endregion

    public void InitMessageLbl()
    {
    }

    public void SetMessageLbl()
    {
    }

    /// <summary>
    /// The status is read back from the label text, so it is true only when Lbl_Message_IO shows
    /// exactly OFF; any other text, including empty, gives false.
    /// </summary>
    public bool GetMessageStatus()
    {
        return Lbl_Message_IO.text == "OFF";
    }

    /// <summary>
    /// All label writes go through here, and a null label throws, which is why every label passed
    /// in must have been bound by StartComponentLinks.
    /// </summary>
    public void SetUIText(UILabel label, string text)
    {
        label.text = text;
    }

    /// <summary>
    /// Sets UI_Beginer's style to FeedBack before showing game UI 26, so the style is already in
    /// place when that UI opens, then closes game UI 27.
    /// </summary>
    private void ClickFeedBack(object Sender, object e)
    {
        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.FeedBack);
        Main.UIManager.ShowGameUI(26);
        Main.UIManager.CloseGameUI(27);
    }

    private void ClickTapJoy(object Sender, object e)
    {
    }

    #region Input
    /// <summary>
    /// Polled every frame while the component is enabled. Escape is ignored while an NGUI input has
    /// focus, so a key pressed during typing does not close the window. On Android, Unity reports
    /// the back key as KeyCode.Escape.
    /// </summary>
    private void Update()
    {
        if (UICamera.inputHasFocus)
            return;

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            KeyUp_Esc();
        }
    }
    /// <summary>
    /// Opened comes from UIBase, and while it is false Escape does nothing; it is also ignored
    /// while BeginerManager.IsLock is set. Otherwise it calls Onclick_Event with Btn_Back_Delegate,
    /// whose Tag is TAG_BUTTON_BACK from Init, so Escape and the back button share one path.
    /// </summary>
    void KeyUp_Esc()
    {
        if (Opened == false)
            return;

        if (Main.BeginerManager.IsLock)
            return;

        Onclick_Event(Btn_Back_Delegate, null);
    }
    #endregion
}
