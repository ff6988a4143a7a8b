// Screen 79, the event shop of the larger game. The shop itself is not part of this code: this is a
// blank screen that only keeps what the event menu asks it to show.
public class UI_EventShop : UIBase
{
    public enum EContentType
    {
        Team,
        Shop
    }

    public enum ETeamType
    {
        General,
        Soldier
    }

    public enum ETeamPos
    {
        None = -1,
        Front = 0,
        Middle = 1,
        Back = 2
    }

    public static EContentType ContentType;
    public static ETeamType TeamType;
    public static ETeamPos TeamPos = ETeamPos.None;

    public static void SetEType(EContentType content, ETeamType teamType, ETeamPos pos)
    {
        ContentType = content;
        TeamType = teamType;
        TeamPos = pos;
    }
}
