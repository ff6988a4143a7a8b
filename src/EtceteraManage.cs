/*
 * Schedules and cancels device notifications through the EtceteraAndroid plugin, and stores the
 * GCM registration id in DeviceToken. On first use, the static constructor finds or creates an
 * EtceteraAndroidEventListener in the scene and attaches handlers to the DcGCMManager events.
 * Set_Notify and Cancel_Notify call the plugin only when that listener resolves. Set_AllNotify
 * reads game state from Main (save data, tables, scene and troops), schedules one notification per
 * pending timer, then writes notifyData to a file that Load_localNotification reads back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// Singleton class to interact with Etcetera native services.
public class EtceteraManage {
	/// <summary>
	/// Both the registration and unregistration callbacks overwrite this with the id they receive;
	/// nothing here clears it.
	/// </summary>
	public static string DeviceToken;

	/// <summary>
	/// Slot 0 equal to 1 makes Set_AllNotify skip all scheduling. Each slot is saved and loaded as
	/// 4 bytes, so adding slots changes the file layout.
	/// </summary>
	public static int[] notifyData = new int[1];

	private static EtceteraAndroidEventListener _EtceteraAndroidEventListener;
	#region Initialize
	/// <summary>
	/// Reading the property here creates the listener before any handler is attached; if it still
	/// comes back null, only an error is logged and subscription goes ahead.
	/// </summary>
	static EtceteraManage() {
		if (EtceteraAndroidEventListenerInstance == null)
		{
			Debug.LogError("Initialize NotifyManager failure.");
		}

		DcGCMManager.onGetRegIdEvent += onGetRegId;
		DcGCMManager.onUnRegIdEvent += onUnRegId;
		DcGCMManager.onErrorEvent += onError;
		DcGCMManager.onRecoverableErrorEvent += onRecoverableError;
	}
	
	public EtceteraManage() {}

	public static EtceteraAndroidEventListener EtceteraAndroidEventListenerInstance
	{
		get 
		{
			if(_EtceteraAndroidEventListener == null) {
				// The cache is checked with Unity's null test, so a destroyed listener counts as
				// missing and is searched for again; a new GameObject is made only when the scene
				// holds none.
				_EtceteraAndroidEventListener = (EtceteraAndroidEventListener)GameObject.FindObjectOfType(typeof(EtceteraAndroidEventListener));
				if(_EtceteraAndroidEventListener == null) {
					var obj = new GameObject("EtceteraAndroidEventListener");
					_EtceteraAndroidEventListener = obj.AddComponent<EtceteraAndroidEventListener>();
				}
			}
			return _EtceteraAndroidEventListener; }
	}
	
	/// <summary>
	/// Runs when an instance is collected: it clears the cached listener and detaches the four
	/// static handlers.
	/// </summary>
	~EtceteraManage() {
		_EtceteraAndroidEventListener = null;
		
		DcGCMManager.onGetRegIdEvent -= onGetRegId;
		DcGCMManager.onUnRegIdEvent -= onUnRegId;
		DcGCMManager.onErrorEvent -= onError;
		DcGCMManager.onRecoverableErrorEvent -= onRecoverableError;
	}
	#endregion
	
	/// <summary>
	/// Returns the id from scheduleNotification, or 0 when the listener does not resolve. The if
	/// uses UnityEngine.Object's bool conversion, which is false for null or destroyed objects.
	/// </summary>
	public static int Set_Notify(long secondsFromNow, string title, string subtitle, string tickerText, string extraData) {
		int notify_ID = 0;
		if(EtceteraAndroidEventListenerInstance) {
			notify_ID = EtceteraAndroid.scheduleNotification( secondsFromNow, title, subtitle, tickerText, extraData );
		}
		
		return notify_ID;
	}
	
	public static void Cancel_Notify(int notifyId) {
		if(EtceteraAndroidEventListenerInstance) {
			EtceteraAndroid.cancelNotification( notifyId );
		}
	}
	
	/// <summary>
	/// Each section below checks its own Main dependency for null, and most schedule only when the
	/// computed delay is positive. Notifications scheduled earlier are not cancelled here.
	/// </summary>
	public static void Set_AllNotify() {
		
		if(notifyData[0] == 1) {
			Save_localNotification();
			
			return;
		}
		
		int seconds = 0;
		int rtnTime = 0;
		
		// 아레나 관련
		if(Main.UIManager != null && Main.UIManager.UIEventMenu != null) {
			// Targets one hour before the arena's next reset, measured from server time.
			seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.UIManager.UIEventMenu.NextResetTime.ToDateTime().AddHours(-1));
			
			if(seconds > 0) {
				Set_Notify(seconds, "Guardian of Dragon", "King of Arena will be end in 1hr. Come back to Fight!", "Guardian of Dragon", string.Empty);
			}
		}
		
		// 시간제한 아이템 관련
		if(Main.TableManager != null) {
			List<TrojanShopData> limitTimeItem = Main.TableManager.GetTrojanLimitTime();
			for(int i = 0; i < limitTimeItem.Count; i++) {
				// One notification for each limited-time item whose start is still ahead.
				seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, limitTimeItem[i].Start_Time.ToDateTime());
				if(seconds > 0) {
					Set_Notify(seconds, "Guardian of Dragon", "Limite commodity appear in Exchange. Only for 1 hour! Come back to exchange!", "Guardian of Dragon", string.Empty);
				}
			}
		}
		
		// 3월달 스페셜 시작 : 사냥 퀘
		if(Main.SaveData != null && Main.SaveData.RoleCreateTime != DateTime.MinValue) {
			System.DateTime NowDateTime = System.DateTime.Now;
			
			System.DateTime BaseDateTime = Main.SaveData.RoleCreateTime;		// 시간계산 결과가 나올 기준 일자
			DateTime RoleCreateTime_4am = new System.DateTime();				// RoleCreateTime의 4시 기준 일자
			
			DateTime SpecialQuestCountTime = new DateTime();					// 알림 시간 기준
			DateTime SpecialQuestCountTime2 = new DateTime();					// "알림 시각에 대한 조건"
			
			int seconds2 = 0;		// 만들어진 시점까지의 차이
			int rtnTime2 = 0;		// 알림 세팅시각 - 에 대한 초 차이
			
			// Stage one targets 4:00 on the creation day, or the next day if the role was created
			// at or after 4:00. The gap from server time to that 4:00 is added to the device
			// clock, then the next 12:30 on or after that moment is the target. Example: created D
			// 10:00, server time D 20:00 gives seconds2 = 28800; with matching clocks the count
			// time is D+1 04:00, 12:30 stays on D+1, and rtnTime2 = 59400.
			if(!Main.SaveData.FlagS.GetFlag_Infinity((int)RDBInfinity.EVENT_SPECIAL_TIME_1)) {
				if(BaseDateTime.Hour >= 4) {
					BaseDateTime = Main.SaveData.RoleCreateTime.AddDays(1);
				}
				RoleCreateTime_4am = new System.DateTime(BaseDateTime.Year, BaseDateTime.Month, BaseDateTime.Day, 
				                                         4,0,0);													// RoleCreateTime을 4시 기준으로 변경
				seconds2 = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, RoleCreateTime_4am);	// 두 기준 시간과 4시 기준의 만들어진 시간의 차이
				
				SpecialQuestCountTime = NowDateTime.AddSeconds(seconds2);		// 매일 4시 기준으로 변경한 간격 초값을 현재 시각 더해서 계산
				
				// 알림설정 기준시간(매일 12시 30분)과 계산된 계산된 4시 기준시간을 비교해서 알림 시각에 대한 알림세팅 계산
				SpecialQuestCountTime2 = new DateTime(SpecialQuestCountTime.Year, SpecialQuestCountTime.Month, SpecialQuestCountTime.Day, 12,30,0);
				
				// A negative result means 12:30 on that day falls before the computed 4:00-based
				// time, so the target moves one day later.
				if(SpecialQuestCountTime2.CompareTo(SpecialQuestCountTime) < 0) {		// SpecialQuestCountTime보다 이른시간인가?
					SpecialQuestCountTime2 = SpecialQuestCountTime2.AddDays(1);			// 이른시간이면 +1
				}
				
				rtnTime2 = GlobalFunction.DateTimeToTimeGapSecond(NowDateTime, SpecialQuestCountTime2);

				// A target already past is skipped, as in the other sections.
				if(rtnTime2 > 0) {
					Set_Notify(rtnTime2, "Guardian of Dragon", 
					           "Get Awoken Seed x 20 in the mail. Use them to make your general stronger.", 
					           "Guardian of Dragon", string.Empty);
				}
			}
			else if(!Main.SaveData.FlagS.GetFlag_Infinity((int)RDBInfinity.EVENT_SPECIAL_TIME_2)) {
				// Stage two runs once the first flag is set. It uses the day after the stage-one
				// target: D+2 when created at or after 4:00, otherwise D+1.
				if(BaseDateTime.Hour >= 4) {
					BaseDateTime = Main.SaveData.RoleCreateTime.AddDays(2);
				}
				else {
					BaseDateTime = Main.SaveData.RoleCreateTime.AddDays(1);
				}
				RoleCreateTime_4am = new System.DateTime(BaseDateTime.Year, BaseDateTime.Month, BaseDateTime.Day, 
				                                         4,0,0);													// RoleCreateTime을 4시 기준으로 변경
				seconds2 = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, RoleCreateTime_4am);	// 두 기준 시간과 4시 기준의 만들어진 시간의 차이
				
				SpecialQuestCountTime = NowDateTime.AddSeconds(seconds2);		// 매일 4시 기준으로 변경한 간격 초값을 현재 시각 더해서 계산
				
				// 알림설정 기준시간(매일 12시 30분)과 계산된 계산된 4시 기준시간을 비교해서 알림 시각에 대한 알림세팅 계산
				SpecialQuestCountTime2 = new DateTime(SpecialQuestCountTime.Year, SpecialQuestCountTime.Month, SpecialQuestCountTime.Day, 12,30,0);
				
				if(SpecialQuestCountTime2.CompareTo(SpecialQuestCountTime) < 0) {		// SpecialQuestCountTime보다 이른시간인가?
					SpecialQuestCountTime2 = SpecialQuestCountTime2.AddDays(1);			// 이른시간이면 +1
				}
				
				rtnTime2 = GlobalFunction.DateTimeToTimeGapSecond(NowDateTime, SpecialQuestCountTime2);

				if(rtnTime2 > 0) {
					Set_Notify(rtnTime2, "Guardian of Dragon", 
					           "Get Awoken Seed x 20 in the mail. Use them to make your general stronger.", 
					           "Guardian of Dragon", string.Empty);
				}
			}
		}
		
		// 3월달 스페셜 끝 : 사냥퀘
		
		// 무료가챠 시각
		if(Main.SaveData != null) {
			// Uses the stored free summon time; a time already past gives no notification.
			seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.FreeDrawTime);

			if(seconds > 0) {
				Set_Notify(seconds, "Guardian of Dragon", "Free to summon now! Come back to summon your own Hero and General!", "Guardian of Dragon", string.Empty);
			}
		}
		
		// 탐험 무료시각
		if(Main.SaveData != null && Main.TableManager != null && Main.SaveData.DrogenLv >= 5) {
			// Targets 13:00 on the device clock today and on the next two days, and only for
			// DrogenLv 5 or more. Today's slot is dropped when it has already passed.
			int nHour = 13;			// 매일 13시
			int nMaxCount = 3;		// 다음 3일까지 알림설정
			
			System.DateTime nDT = System.DateTime.Now;
			System.DateTime nDT2 = new System.DateTime(nDT.Year, nDT.Month, nDT.Day, nHour, 0, 0);
			
			// 포탈 테이블 가져와서 생성.
			RParm basicPortalData = Main.TableManager.GetParm((int)eParmType.EPortal_AllowTime);
			RDBFlagTmpType basicPortalFlag;
			
			// The portal flag is found through the index held in the parm's N4 field; its
			// EvntStatus decides whether today is skipped.
			Main.SaveData.FlagS.GetFlag_Temporary(Main.SaveData.FlagS.FindFlagT_Idx(basicPortalData.N4), out basicPortalFlag);
			
			for(int i = 0; i < nMaxCount; i++) {
				
				// 다음 3일까지 모두 알림설정(이벤트로 자유해금의 오차 방지)
				//         단, 오늘날짜의 탐험 이벤트가 발생한 상태이고
				if(i == 0 && basicPortalFlag.EvntStatus > 1) {
					continue;
				}
				
				rtnTime = GlobalFunction.DateTimeToTimeGapSecond(System.DateTime.Now, nDT2.AddDays(i));
				
				if(rtnTime > 0) {
					Set_Notify(rtnTime, "Guardian of Dragon", "Exploration is once free now. Come to try!!", "Guardian of Dragon", string.Empty);
				}
			}
		}
		
		// 건물 업글 예약시각
		if(Main.SaveData != null) {
			for(int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++) {
				rtnTime = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.Build_LvUpS[i].EndTime);
				
				if(rtnTime > 0) {
					// Skipped when the city is not loaded or no longer holds the unit; assumes the
					// index still resolves to a saved building. The message shows the level after upgrade.
					BuildEditUnit currentEditUnit = Main.SceneManager != null ? Main.SceneManager.GetBuildUnitBySerial(Main.SaveData.Build_LvUpS[i].Serial) : null;
					if(currentEditUnit == null)
					{ continue; }
					
					RDBBuild currentSaveData = Main.SaveData.Map.BuildS[Main.SaveData.Build_LvUpS[i].Index];
					
					string msg = string.Format("{0} has upgrade to Lv{1}！", currentEditUnit.TableData.ComponentName, currentSaveData.LV+1);
					Set_Notify(rtnTime, "Guardian of Dragon", msg, "Guardian of Dragon", string.Empty);
				}
			}
		}
		
		// 건물 자원 꽉찬 시각
		if(Main.SceneManager != null) {
			seconds = 0;
			rtnTime = 0;
			// Considers only crop and rock stores that pass every consistency check against saved
			// data. It keeps the longest time until full, so one notification fires when the
			// slowest store fills.
			foreach(var Unit in Main.SceneManager.DefancerList) {
				if( Unit.Value is BuildEditUnit ) {
					BuildEditUnit currentUnit = (BuildEditUnit)Unit.Value;
					if(currentUnit.TableData.ArmyType != (byte)EnumBattleArmyType.ArmyType_Build_CropsStore && currentUnit.TableData.ArmyType != (byte)EnumBattleArmyType.ArmyType_Build_RockStore)
					{ continue; }
					
					if(currentUnit.serial == 0)
					{ continue; }
					
					if(currentUnit.ServerIndex < 0 || currentUnit.ServerIndex >= Main.SaveData.Map.BuildS.Length)
					{ continue; }
					
					RDBBuild targetBuild = Main.SaveData.Map.BuildS[currentUnit.ServerIndex];
					
					if(targetBuild.ID != currentUnit.TableData.ID)
					{ continue; }
					
					if(targetBuild.ID == 0)
					{ continue; }
					
					LevelData targetLevelData = Main.TableManager.GetLevelData(targetBuild.LV);
					
					
					if(targetLevelData.Lv == 0)
					{ continue; }
					
					if(targetBuild._GetResTime == 0)
					{ continue; }
					
					int elapsedTime = GlobalFunction.DateTimeToTimeGapSecond(targetBuild.GetResTime, GlobalFunction.ServerDateTime);
					
					if(currentUnit.TableData.ArmyType == (byte)EnumBattleArmyType.ArmyType_Build_CropsStore) {
						// Example: foutput 100 per hour and 7200 s elapsed give foodValue 200.
						// With foodcap 500, seconds = (500 - 200) / 100 * 3600 = 10800.
						int foodValue = System.Convert.ToInt32(Math.Floor((elapsedTime / 3600f) * targetLevelData.foutput));
						
						if(foodValue <= 0)
						{ continue; }
						
						// A value already at the cap gives 0 seconds, which never raises rtnTime,
						// so a full store adds nothing.
						if(foodValue > targetLevelData.foodcap)
						{ continue; }
						
						seconds = System.Convert.ToInt32(((targetLevelData.foodcap - foodValue) / (float)targetLevelData.foutput) * 3600);
					}
					else if(currentUnit.TableData.ArmyType == (byte)EnumBattleArmyType.ArmyType_Build_RockStore) {
						int stoneValue = System.Convert.ToInt32(Math.Floor((elapsedTime / 3600f) * targetLevelData.soutput));
						
						if(stoneValue <= 0)
						{ continue; }
						
						if(stoneValue > targetLevelData.stonecap)
						{ continue; }
						
						seconds = System.Convert.ToInt32(((targetLevelData.stonecap - stoneValue) / (float)targetLevelData.soutput) * 3600);
					}
					
					if(seconds > rtnTime) {
						rtnTime = seconds;
					}
				}
			}
			
			if(rtnTime > 0) {
				Set_Notify(rtnTime, "Guardian of Dragon", "Your resources can be harvested now！", "Guardian of Dragon", string.Empty);
			}
		}
		
		// 푸쉬 알림
		if(Main.SaveData != null) {
			// Scheduled with no positivity check whenever save data exists, using the gap
			// AfterAddDayToTimeGapSecond returns for 2 days from server time.
			rtnTime = GlobalFunction.AfterAddDayToTimeGapSecond(GlobalFunction.ServerDateTime, 2);
			Set_Notify(rtnTime, "Guardian of Dragon", "We need your lead！Please come back！", "Guardian of Dragon", string.Empty);
		}
		
		// 훈련 완료 알림
		if(Main.TroopManager != null) {
			rtnTime = 0;
			// Remaining time is the held total minus the seconds since LastServerDateTime.
			// Example: 3600 held and 1000 elapsed give 2600, which is scheduled. With 3300
			// elapsed, 300 remains and nothing is scheduled, and the fallback does not apply
			// because the held total is not 0.
			int TotalTrainingNeedSeconds_Hold = Main.TroopManager.LastTotalTrainingNeedSeconds;

			if(TotalTrainingNeedSeconds_Hold > 0) {
				rtnTime = TotalTrainingNeedSeconds_Hold - GlobalFunction.DateTimeToTimeGapSecond(Main.TroopManager.LastServerDateTime, GlobalFunction.ServerDateTime);
			}

			if(rtnTime > 600) {
				Set_Notify(rtnTime, "Guardian of Dragon", "Training Finished!!",
				           "Guardian of Dragon", string.Empty);
			}
			else if(TotalTrainingNeedSeconds_Hold == 0 && Main.TroopManager.TotalTrainingNeedSeconds > 600) {
				Set_Notify(Main.TroopManager.TotalTrainingNeedSeconds, "Guardian of Dragon", "Training Finished!!",
				           "Guardian of Dragon", string.Empty);
			}
		}
		
		// 연구소 레벨업 시각
		if(Main.SaveData != null) {
			// Picks the single soonest future level-up (the smallest positive gap) and schedules
			// only that one.
			int LvUpInfo_Length = Main.SaveData.TroopS.LvUpInfo.Length;
			int InfoNum = -1;
			int TimeGap = int.MaxValue;
			
			for(int i = 0; i < LvUpInfo_Length; i++) {
				seconds = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.TroopS.LvUpInfo[i].Time);
				
				if(seconds > 0) {
					if(seconds < TimeGap) {
						TimeGap = seconds;
						InfoNum = i;
					}
				}
			}
			
			if(InfoNum != -1) {
				DataInfo currentData = Main.TableManager.GetDataInfo(Main.SaveData.TroopS.LvUpInfo[InfoNum].ID);
				// The level shown is the current TroopSLv at this entry's ID plus one, so TroopSLv
				// is indexed by that ID.
				string currentMsg = string.Format("{0} has update to Level{1}!!",
				                                  currentData.ComponentName,
				                                  (Main.SaveData.Tech_Tree.TroopSLv[Main.SaveData.TroopS.LvUpInfo[InfoNum].ID] + 1)
				                                  );
				Set_Notify(TimeGap, "Guardian of Dragon", currentMsg, "Guardian of Dragon", string.Empty);
			}
		}
		
		// Persists notifyData after scheduling, as the early return also does.
		Save_localNotification();
	}
	
	public static void Cancel_AllNotify() {
		if(EtceteraAndroidEventListenerInstance) {
			EtceteraAndroid.cancelAllNotifications();
		}
	}
	
	#region Native callback
	private static void onGetRegId( string rId )
	{
		DeviceToken = rId;
		Debug.Log( "GCMonGetRegIdEvent: " + rId );
	}
	
	private static void onUnRegId( string rId )
	{
		DeviceToken = rId;
		Debug.Log( "GCMonUnRegIdEvent: " + rId );
	}
	
	/// <summary>
	/// Errors are only logged; DeviceToken keeps its last value.
	/// </summary>
	private static void onError( string errorId )
	{
		Debug.Log( "GMConErrorEvent: " + errorId );
	}
	
	private static void onRecoverableError( string errorId )
	{
		Debug.Log( "GCMonRecoverableErrorEvent: " + errorId );
	}
	#endregion
	
	#region Save & Load
	/// <summary>
	/// Each slot is written as 4 BitConverter bytes into a fixed 256-byte buffer, so the file is
	/// always 256 bytes with zero padding, and at most 64 slots fit.
	/// </summary>
	public static void Save_localNotification() {
		string path = Application.persistentDataPath + "/localNotification.dat";
		int startPoint = 0;
		byte[] byteArray = new byte[256];
		
		for(int i = 0; i < notifyData.Length; i++) {
			byte[] data = System.BitConverter.GetBytes(notifyData[i]);
			data.CopyTo(byteArray, startPoint);
			startPoint += 4;
		}
		
		System.IO.File.WriteAllBytes(path, byteArray);
	}

	/// <summary>
	/// A missing file leaves notifyData as it is, with slot 0 defaulting to 0, so scheduling stays
	/// on. Bytes are read back with the same BitConverter byte order used when writing.
	/// </summary>
	public static void Load_localNotification() {
		string path = Application.persistentDataPath + "/localNotification.dat";
		
		if(!System.IO.File.Exists(path)) {
			return;
		}
		
		int startPoint = 0;
		// A file shorter than 4 bytes per slot makes ToInt32 throw.
		byte[] byteArray = System.IO.File.ReadAllBytes(path);
		
		for(int i = 0; i < notifyData.Length; i++) {
			notifyData[i] = System.BitConverter.ToInt32(byteArray, startPoint);
			startPoint += 4;
		}
	}
	#endregion
}
