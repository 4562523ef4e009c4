/// <summary>
/// Holds the Tag enum that targeting code compares against GameObject tag strings.
/// </summary>
public class GameDefine
{
    public enum Tag
    {
        None,
        Mob,
        AI,
        Player,
		OtherPlayer,
    }
}
