/*
 * Handles the Escape key, which is also the Android back button, closing at most one thing per
 * press. The cross-promotion popup is checked first, and nothing else happens during gameplay.
 * Otherwise the first open main panel or result sub-panel is closed. The result panel itself
 * blocks the key, and the exit panel is toggled only on the main screen.
 */
using UnityEngine;

public class BackButtonManager : Singleton<BackButtonManager>
{
	protected BackButtonManager (){}

	public Main_Exit_Panel main_Exit_Panel;
	public GameObject gamePlay_UI;

	public GameObject main;

	public GameObject main_Rank_Panel;
	public GameObject main_Settings_Panel;
	public GameObject popUp_CrossPromotion_Normal;

	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			CheckBackButton ();
		}
	}

	private void CheckBackButton ()
	{
		// The popup is looked up by name only while the field is null; once found, it is kept.
		if (popUp_CrossPromotion_Normal == null) {
			popUp_CrossPromotion_Normal = GameObject.Find ("PopUp_CrossPromotion_Normal");
		}
		if (popUp_CrossPromotion_Normal != null) {
			if (popUp_CrossPromotion_Normal.activeSelf) {
				popUp_CrossPromotion_Normal.SetActive (false);
				return;
			}
		}

		// 게임 중
		if (gamePlay_UI.activeSelf) {
			return;
		}

		// 메인 랭킹 패널
		if (main_Rank_Panel.activeSelf) {
			main_Rank_Panel.SetActive (false);
			return;
		}

		// 메인 설정 패널
		if (main_Settings_Panel.activeSelf) {
			main_Settings_Panel.SetActive (false);		
			return;
		}

		// 메인 캐릭선택 패널
		if (Main.Instance.main_Character_Panel.gameObject.activeSelf) {
			Main.Instance.main_Character_Panel.gameObject.SetActive (false);	
			return;
		}

		if (Main.Instance.main_RewardGold.gameObject.activeSelf) {
			Main.Instance.main_RewardGold.gameObject.SetActive (false);	
			return;
		}

		if (Main.Instance.main_FreeGold.gameObject.activeSelf) {
			Main.Instance.main_FreeGold.gameObject.SetActive (false);	
			return;
		}

		// 결과창 1 가이드 패널
		if (Main.Instance.result_Comment_1_Panel.gameObject.activeSelf) {
			Main.Instance.result_Comment_1_Panel.gameObject.SetActive (false);		
			return;
		}

		// 결과창 2 다시보기
		if (Main.Instance.result_Comment_2_Panel.gameObject.activeSelf) {
			Main.Instance.result_Comment_2_Panel.gameObject.SetActive (false);	
			return;
		}

		// 결과창
		if (Main.Instance.result_Panel.gameObject.activeSelf) {
			// Back never closes the result panel itself; it only closes the two comment panels
			// checked above.
			return;
		}

		// 메인 화면에서만
		if (!main.activeSelf) {
			return;
		}

		if (!main_Exit_Panel.gameObject.activeSelf) {
			main_Exit_Panel.Show ();
		} else {
			main_Exit_Panel.Hide ();
		}
	}
}
