public enum EGameStatus
{
	Playing,
	ReStartGame
}

public enum eLoginType
{
	LoginType_None,
	LoginType_FB,
	LoginType_Select
}

/// <summary>
/// Rows of the parameter table named by their use.
/// </summary>
public enum eParmType
{
	EPortal_AllowTime = 150
}

/// <summary>
/// Ids of the permanent flags.
/// </summary>
public enum RDBInfinity
{
	EVENT_SPECIAL_TIME_1 = 601,
	EVENT_SPECIAL_TIME_2 = 602
}

public enum eFI
{
	UnlockEmail = 530,
	UnlockBossAttack = 531
}

public enum EnumBattleArmyType
{
	ArmyType_Build_RockStore = 14,
	ArmyType_Build_CropsStore = 15
}
