/// <summary>
/// Holds a special item button and names the special item kinds.
/// </summary>
public class WeaponManager: UnityEngine.MonoBehaviour
{
    public enum SpecialItemType
    {
        None,
        MachineGun,
        Bazzoka,
        Bomb,
    }

    public SpecialItemButton specialItemButton;
}
