/*
 * Drives a ranking panel with two scroll lists, current top ranks and a hall of fame. Show opens
 * the panel and loads each list, from the server when connected or otherwise from JSON cached
 * under a local key; once a list holds rows it is only redrawn. Server responses are cached,
 * deserialized and copied into the private lists. The nested scroller delegates read those lists
 * back through Main.Instance.main_Rank_Panel, so that reference must point at this panel. Rank
 * data also goes into RankingManager, which the rank button reads.
 */
using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class Main_Rank_Panel : MonoBehaviour
{
	public EnhancedScrollerCellView cellViewPrefab;
	public EnhancedScroller ScrollView_Rank;
	public EnhancedScroller ScrollView_Fame; 
	private ScrollView_Rank_Delegate scrollView_Rank_Delegate;
	private ScrollView_Frame_Delegate scrollView_Frame_Delegate;

	public GameObject ItemRank;
	public Text textMyRank;
	public Text textMyScore;
	public Text textMyNickName;
	public Text textNorank;
	public GameObject Text_Score;
	public GameObject Text_Name;
	public GameObject scrollView_Content;
	public ContentSizeFitter contentSizeFitter;
	public Scrollbar scrollBar;

	private SmallList<RES_GetRank_Item> rankDataList = new SmallList<RES_GetRank_Item>();
	private SmallList<RES_GetHallofFame_Item> frameDataList = new SmallList<RES_GetHallofFame_Item>();

	/// <summary>
	/// Both scrollers get their cell delegates here; the ReloadData calls below ask these delegates
	/// for cell counts and cells.
	/// </summary>
	public void Start()
    {
		scrollView_Rank_Delegate = new ScrollView_Rank_Delegate ();
		scrollView_Frame_Delegate = new ScrollView_Frame_Delegate ();
		ScrollView_Rank.Delegate = scrollView_Rank_Delegate;
		ScrollView_Fame.Delegate = scrollView_Frame_Delegate;
	}

#region << ScrollView >>

	//------------------------------------------
	//   Rank
	//------------------------------------------

	public void Protocol_GetRank_Complete(DefineType.ResponseCode rCode, string rDataStr) {
		// On success the raw JSON is stored under "RankJSON" before parsing, so Show_Rank can
		// rebuild the list offline; a Fail code leaves the panel unchanged.
		if(rCode == DefineType.ResponseCode.Success)
        {
			Singleton<LocalDataManager>.Instance.SetData ("RankJSON", rDataStr);
			RES_GetRank data = JsonFx.Json.JsonReader.Deserialize<RES_GetRank>(rDataStr);
			Singleton<RankingManager>.Instance.rankData = data;
			// Refreshes the rank button label now that rankData holds the new MyRank.
			Main.Instance.button_Rank.OnEnable ();
			ScrollView_Rank.Awake_Force();
			ScrollView_Rank.gameObject.SetActive (true);
			SetList_Rank ();

        } else if(rCode == DefineType.ResponseCode.Fail) {


		}
	}

	public void Show_Rank()
	{
		// An empty list means nothing has been loaded yet; when offline and GetData returns null,
		// nothing is shown or changed.
		if (rankDataList.Count == 0) {
			if (Singleton<IRVManager>.Instance.IsConnected ()) {
				Protocol_GetRank.Request (Protocol_GetRank_Complete);
			} else {
				string strRank = Singleton<LocalDataManager>.Instance.GetData("RankJSON");
				if(strRank != null) {
					RES_GetRank data = JsonFx.Json.JsonReader.Deserialize<RES_GetRank>(strRank);
					Singleton<RankingManager>.Instance.rankData = data;
					Main.Instance.button_Rank.OnEnable ();
					ScrollView_Rank.Awake_Force();
					ScrollView_Rank.gameObject.SetActive (true);
					SetList_Rank ();
				}
			}
		} else {
			// Already loaded, so the rows are rebuilt from RankingManager's rankData without
			// fetching again.
			ScrollView_Rank.Awake_Force();
			ScrollView_Rank.gameObject.SetActive (true);
			SetList_Rank ();
		}
	}

	public void Protocol_GetHallofFame_Complete(DefineType.ResponseCode rCode, string rDataStr) {
		if(rCode == DefineType.ResponseCode.Success) {
			// The hall-of-fame JSON is cached under "HallofFrameJSON", and Show_Frame reads the
			// same key offline, so both strings must stay identical.
			Singleton<LocalDataManager>.Instance.SetData ("HallofFrameJSON", rDataStr);
			RES_GetHallofFame data = JsonFx.Json.JsonReader.Deserialize<RES_GetHallofFame>(rDataStr);
			ScrollView_Fame.Awake_Force();
			ScrollView_Fame.gameObject.SetActive (true);
			SetList_Frame (data);

        } else if(rCode == DefineType.ResponseCode.Fail) {


		}
	}

	//------------------------------------------
	//   Frame
	//------------------------------------------
	public void Show_Frame()
	{
		// Mirrors Show_Rank, but the parsed hall-of-fame data goes straight to SetList_Frame
		// instead of being kept in a manager.
		if (frameDataList.Count == 0) {
			if (Singleton<IRVManager>.Instance.IsConnected ()) {
				Protocol_GetHallofFame.Request (Protocol_GetHallofFame_Complete);
			} else {
				string strFrame = Singleton<LocalDataManager>.Instance.GetData("HallofFrameJSON");
				if(strFrame != null) {
					RES_GetHallofFame data = JsonFx.Json.JsonReader.Deserialize<RES_GetHallofFame>(strFrame);
					ScrollView_Fame.Awake_Force();
					ScrollView_Fame.gameObject.SetActive (true);
					SetList_Frame (data);
				}
			}
		} else {
			ScrollView_Fame.Awake_Force();
			ScrollView_Fame.gameObject.SetActive (true);
			// With null, SetList_Frame keeps the existing rows and does not reload the scroller.
			SetList_Frame (null);
		}
	}
#endregion

	//------------------------------------------
	//   Show/Hide
	//------------------------------------------
	public void Show()
	{
		gameObject.SetActive (true);

		Show_Rank ();
		Show_Frame ();
	}

	public void Click_Close()
	{
		Singleton<GameSoundManager>.Instance.PlayClick();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Needs RankingManager.rankData to be non-null. Shows either the player's rank, score and
	/// nickname or the no-rank label, then replaces rankDataList with TopRankList (left empty if
	/// that is null) and reloads the scroller.
	/// </summary>
	public void SetList_Rank () {

        ItemRank.SetActive(true);

		if (Singleton<RankingManager>.Instance.rankData.MyRank != null) {
			textMyRank.gameObject.SetActive (true);
			textMyScore.gameObject.SetActive (true);
			textMyNickName.gameObject.SetActive (true);
			textNorank.gameObject.SetActive (false);
			Text_Score.SetActive (true);
			Text_Name.SetActive (true);
			
			textMyRank.text = Singleton<RankingManager>.Instance.rankData.MyRank.Rank.ToString ();
			textMyScore.text = Singleton<RankingManager>.Instance.rankData.MyRank.BestScore.ToString ();

			// The nickname comes from the local device record, not from the rank response.
			textMyNickName.text = Singleton<InstantDeviceID>.Instance.GetNickName();


        } else {
			textMyRank.gameObject.SetActive (false);
			textMyScore.gameObject.SetActive (false);
			textMyNickName.gameObject.SetActive (false);
			textNorank.gameObject.SetActive (true);	
			Text_Score.SetActive (false);
			Text_Name.SetActive (false);
        }
            
		// Clearing first keeps repeated calls from duplicating rows.
		rankDataList.Clear ();
		if (Singleton<RankingManager>.Instance.rankData.TopRankList != null) {
			foreach (RES_GetRank_Item item in Singleton<RankingManager>.Instance.rankData.TopRankList) {
				rankDataList.Add (item);
			}
		}

		ScrollView_Rank.ReloadData ();
		 
	}

	/// <summary>
	/// A null argument does nothing. A non-null one replaces frameDataList, which stays empty when
	/// HallofFameList is null, and then reloads the scroller.
	/// </summary>
	public void SetList_Frame (RES_GetHallofFame rData) {
		if (rData != null) {
			frameDataList.Clear ();
			if (rData.HallofFameList != null) {
				foreach (RES_GetHallofFame_Item item in rData.HallofFameList) {
					frameDataList.Add (item);
				}
			}
			ScrollView_Fame.ReloadData ();

		}

	}

	/// <summary>
	/// Feeds the rank scroller from rankDataList; as a nested class it can read the panel's private
	/// fields, which it reaches through Main.Instance.
	/// </summary>
	private class ScrollView_Rank_Delegate : IEnhancedScrollerDelegate
	{
		//--------------------------------
		// Rank
		#region <<IEnhancedScrollerDelegate>>
		public int GetNumberOfCells (EnhancedScroller scroller) {
			return Main.Instance.main_Rank_Panel.rankDataList.Count;
		}


		public float GetCellViewSize (EnhancedScroller scroller, int dataIndex) {
			// Each rank row is 100 units tall whatever its content.
			return 100;
		}

		public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {
			// The scroller supplies a cell built from the shared prefab, which must carry a
			// RankItem for this cast to succeed.
			RankItem rank = scroller.GetCellView (Main.Instance.main_Rank_Panel.cellViewPrefab) as RankItem;
			rank.name = "Cell " + dataIndex.ToString ();
			rank.SetRank(Main.Instance.main_Rank_Panel.rankDataList[dataIndex].NickName, Main.Instance.main_Rank_Panel.rankDataList[dataIndex].Rank.ToString(), Main.Instance.main_Rank_Panel.rankDataList[dataIndex].BestScore.ToString());
			return rank;
		}

		#endregion

	}

	/// <summary>
	/// Feeds the hall-of-fame scroller from frameDataList, using the same prefab switched into its
	/// frame layout.
	/// </summary>
	private class ScrollView_Frame_Delegate : IEnhancedScrollerDelegate
	{
		//--------------------------------
		// Frame
		#region <<IEnhancedScrollerDelegate>>
		public int GetNumberOfCells (EnhancedScroller scroller) {
			return Main.Instance.main_Rank_Panel.frameDataList.Count;
		}


		public float GetCellViewSize (EnhancedScroller scroller, int dataIndex) {
			return 100;
		}

		public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {
			RankItem frame = scroller.GetCellView (Main.Instance.main_Rank_Panel.cellViewPrefab) as RankItem;
			frame.name = "Cell " + dataIndex.ToString ();
			// The achievement date is shown in the current culture's short date format.
			frame.SetFrame(Main.Instance.main_Rank_Panel.frameDataList[dataIndex].AchievementDate.ToShortDateString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].Rank.ToString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].NickName, Main.Instance.main_Rank_Panel.frameDataList[dataIndex].BestScore.ToString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].BestKill.ToString ());
			return frame;
		}

		#endregion

	}

}
