/*
 * Holds a character's name and star labels and its obscured star and kill counts; adding a star
 * updates the label, broadcasts it, plays sound and an effect, and refreshes the rank list.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameCharacterStatusInfo : MonoBehaviour {
	public GameCharacter gameCharacter;
	public TMPro.TextMeshPro Name;
	public TMPro.TextMeshPro Level;
	public ObscuredInt StarPoint = 0;
	public ObscuredInt KillCount = 0;


	public void AddStarPoint()
	{
		StarPoint++;
		this.Level.text = StarPoint.ToString ();
		gameCharacter.gameCharacterPhotonController.SetStarPoint ();
		Singleton<GameSoundManager>.Instance.Play_StarPoint (gameCharacter.transform);
		GamePlay.Instance.gameEffectManager.Play_fx_StarPoint_Get (gameCharacter.characterFXPositonController.Position_FxHeal);
		GamePlay.Instance.gamePlayRank.SetText (this.Name.text, StarPoint.ToString ());
	}
}
