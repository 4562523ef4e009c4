/*
 * One scroller cell shared by both ranking lists. SetRank shows the rank layout with nickname,
 * rank and score, and SetFrame shows the hall-of-fame layout with week, rank, nickname, score and
 * kills. Each method turns on its own group and text fields and turns off the other's, because a
 * recycled cell may last have been used in the other layout.
 */
using UnityEngine;
using UnityEngine.UI;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class RankItem : EnhancedScrollerCellView
{
	public GameObject Rank;
	public Text Text_nickName;
	public Text Text_rank;
	public Text Text_score;

	public GameObject Frame;
	public Text Text_week;
	public Text Var_Rank;
	public Text Var_UserID;
	public Text Var_Score;
	public Text Var_Kill;

	public void SetRank(string nickName, string rank, string score) {

		Rank.SetActive (true);
		Frame.SetActive (false);
		
		Text_nickName.gameObject.SetActive(true);
		Text_rank.gameObject.SetActive(true);
		Text_score.gameObject.SetActive(true);
		Text_week.gameObject.SetActive(false);
		Var_Rank.gameObject.SetActive(false);
		Var_UserID.gameObject.SetActive(false);
		Var_Score.gameObject.SetActive(false);
		Var_Kill.gameObject.SetActive(false);

		Text_nickName.text = nickName;
		Text_rank.text = rank;
		Text_score.text = score;

	}

	public void SetFrame(string week, string rank, string nickName, string score, string kill) {

		Rank.SetActive (false);
		Frame.SetActive (true);

		Text_nickName.gameObject.SetActive(false);
		Text_rank.gameObject.SetActive(false);
		Text_score.gameObject.SetActive(false);
		Text_week.gameObject.SetActive(true);
		Var_Rank.gameObject.SetActive(true);
		Var_UserID.gameObject.SetActive(true);
		Var_Score.gameObject.SetActive(true);
		Var_Kill.gameObject.SetActive(true);

		// The week label gets whatever date string the caller passes.
		Text_week.text = week;
		Var_Rank.text = rank;
		Var_UserID.text = nickName;
		Var_Score.text = score;
		Var_Kill.text = kill;

	}

}
