/*
 * Holds the main screen's panel references and exposes one Main through the static Instance. Awake
 * fills Instance by finding the GameObject named "Main". ManagedStart resets the score, shows
 * cross-promotion, loads ad tick and balance data, resets the stage and runs the start setup, then
 * redraws shared views through ForceOnEnable. Other panels call ForceOnEnable after coins change
 * so the rank button, settings and gold text stay current.
 */
using UnityEngine;

public class Main : MonoBehaviour 
{
	private static Main _instance							= null;
	public static Main Instance
	{
		get
		{
			return _instance;
		}
	}

	public Result_SetNickName_Panel							result_SetNickName_Panel;

	public Main_Panel										Main_Panel;
	public Text_Best										text_Best;
	public Button_Rank										button_Rank;

	public Main_Settings_Panel								main_Settings_Panel;
	
	public Result_Panel										result_Panel;
	public Main_Rank_Panel									main_Rank_Panel;

	public AdsTickManager									adsTickManager;
	
	public Game_Pause										game_Pause;
	public Main_Shop_Panel									main_Shop_Panel;
	
	public Text_Diamond										text_Diamond;
	public Result_Comment_1_Panel							result_Comment_1_Panel;
	public Result_Comment_2_Panel							result_Comment_2_Panel;

	public Share_PanelPopUp									share_PanelPopUp;
	public ScreenShot										screenShot;
	
	public Main_RewardGold									main_RewardGold;
	public Main_FreeGold									main_FreeGold;

	public Text_Gold										text_Gold;

	public Main_Help_Panel									main_Help_Panel;
	public Button_Start_Online								button_Start_Online;

	public Main_Character_Panel								main_Character_Panel;

	public GameObject										BackPanel;

	public void Awake()
	{
        // Instance comes from the object named "Main", not from this component. It stays null if
        // no such object with a Main component exists when Awake runs.
        if (_instance == null)
        {
            var obj = GameObject.Find("Main");
            if (obj != null)
            {
                _instance = obj.GetComponent<Main>();
            }
        }
	}

	/// <summary>
	/// The order matters: the balance data is fetched and the stage reset before FirstSetting, and
	/// the views are redrawn last.
	/// </summary>
	public void ManagedStart()
	{
		Singleton<GameScoreManager>.Instance.ResetScore					();
		Singleton<CrosspromotionManager>.Instance.Show					();
		adsTickManager.SetData											();
		Singleton<CustomGameBalanceData>.Instance.GetGameBalanceData	();
		GamePlay.Instance.stageManager.Reset							();
		Singleton<GameStartManager>.Instance.FirstSetting				();
		ForceOnEnable													();
	}

	/// <summary>
	/// Calls each view's OnEnable directly, so the view redraws without its GameObject being turned
	/// off and on.
	/// </summary>
	public void ForceOnEnable()
	{
		button_Rank.OnEnable			();
		main_Settings_Panel.OnEnable	();
		text_Gold.OnEnable				();
	}
}
