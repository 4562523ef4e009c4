/*
 * A list entry that takes its index from its own object name and forwards clicks to the main
 * character panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{

    public int idx;
    public Text Text_Name;

    public PlayMakerFSM characterFsm;

    public void OnEnable()
    {
        // The object name must be "CharacterItem_" followed by an integer, so "CharacterItem_4"
        // gives 4. Any other name makes int.Parse throw.
        idx = int.Parse(this.gameObject.name.Replace("CharacterItem_", string.Empty));
    }

    public void OnClick()
    {
        print(this.gameObject.name + " / OnClick");

        Main.Instance.main_Character_Panel.SelectCharacter(idx);
    }
}
