/*
 * Lays out the menu half of the scene in code: one "Main" root carrying Main, the character model
 * placeholders, the menu screen and every panel the menu opens. Each panel is made inactive and is
 * wired both into Main's fields and into the buttons that open it. Most buttons come from
 * Kit.Press, which puts the handler component on the button's own object and binds the tap to one
 * of its methods, so a button and its behaviour are made in one call. Build keeps the
 * BackButtonManager in a static field and hooks Join to SceneManager.sceneLoaded; Join then runs
 * once, on the next load event, and completes the back key's references. Kit.Fill takes the single
 * object of a field's type when exactly one exists, so if any of these component types were made
 * twice, Fill would create a fresh child instead of reusing the one made here.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The menu side of "Main_MG012": the root "Main" (Main, which MGSceneManager finds by that name and
/// starts with ManagedStart) with the menu screen and its panels. The match side finds by name
/// "Main_UI", the menu screen a match hides (GameStartManager.main), and "Main_Panel", the equipped
/// character's model (GameStartManager.main_Panel); Fill hands it the menu's components by type.
/// </summary>
public static class MainMenu
{
	/// <summary>
	/// Shared between Build and Join. Join reads it, so Build must have run before the scene load
	/// that triggers Join.
	/// </summary>
	static BackButtonManager back;

	public static void Build ()
	{
		GameObject root = Kit.Node ("Main");
		Transform r = root.transform;
		Main main = root.AddComponent<Main> ();
		main.adsTickManager = root.AddComponent<AdsTickManager> ();

		// The equipped character's model, one placeholder per character, labelled for `screen`.
		main.Main_Panel = Kit.Node ("Main_Panel", r).AddComponent<Main_Panel> ();
		// Each placeholder is a label whose text Model derives from its name, for example
		// "Character_10000" shows "Character 10000 model". The three ids match the character list
		// and the status images further down.
		main.Main_Panel.Character_10000 = Model ("Character_10000", main.Main_Panel.transform);
		main.Main_Panel.Character_10100 = Model ("Character_10100", main.Main_Panel.transform);
		main.Main_Panel.Character_10200 = Model ("Character_10200", main.Main_Panel.transform);
		main.BackPanel = Kit.Ui ("BackPanel", r, false);
		main.BackPanel.AddComponent<Image> ();

		// The menu screen.
		Transform ui = Kit.Ui ("Main_UI", r).transform;
		main.text_Gold = Kit.Label ("Text_Gold", ui).gameObject.AddComponent<Text_Gold> ();
		// The same Text is localized by the key "Text_Best" and handed to Text_Best as bestText,
		// so both act on one label.
		Text best = Localized ("Text_Best", ui, "Text_Best");
		main.text_Best = best.gameObject.AddComponent<Text_Best> ();
		main.text_Best.bestText = best;
		// The lambda receives the Button_Rank component that Press has just added, so the tap
		// calls that instance's Click_Button.
		main.button_Rank = Kit.Press<Button_Rank> ("Button_Rank", ui, b => b.Click_Button);
		main.button_Rank.textRank = Localized ("Text_Rank", main.button_Rank.transform, "Text_Rank");
		main.button_Start_Online = Kit.Press<Button_Start_Online> ("Button_Start_Online", ui, b => b.Click_Button);
		Kit.Press<Button_Start_Offline> ("Button_Start_Offline", ui, b => b.Click_Button);
		var settingsButton = Kit.Press<Button_Settings> ("Button_Settings", ui, b => b.Click_Button);
		Kit.Press<Button_Shop> ("Button_Shop", ui, b => b.Click_Button);
		Kit.Press<Button_FreeGold> ("Button_FreeGold", ui, b => b.Click_Button);
		var crossButton = Kit.Press<Button_CrossPromotion> ("Button_CrossPromotion", ui, b => b.Click_Download);
		crossButton.crossPromotionImage = crossButton.gameObject.AddComponent<Image> ();
		// Made with no listener because the help panel it opens is only built further down; the
		// listener is added once that panel exists.
		Button howToPlay = Kit.Button ("Button_HowToPlay", ui, null);
		Kit.Press<Button_Help> ("Button_Help", ui, b => b.Click_Button);
		Kit.Press<Button_MoreGames> ("Button_MoreGames", ui, b => b.Click_Button);
		Kit.Press<Button_Rate> ("Button_Rate", ui, b => b.Click_Button);
		var share = Kit.Press<Button_Share> ("Button_Share", ui, b => b.Click_Share);
		share.Frame = Kit.Ui ("Frame", share.transform);

		// Settings.
		var settings = main.main_Settings_Panel = settingsButton.main_Settings_Panel = Kit.Ui ("Main_Settings_Panel", r, false).AddComponent<Main_Settings_Panel> ();
		Transform s = settings.transform;
		settings.Text_Id = Kit.Label ("Text_Id", s);
		var sound = Kit.Ui ("Button_Sound", s).AddComponent<Button_Sound> ();
		// Each toggle pairs an On child and an Off child, each wired to the matching method.
		// Button_BGM reuses the Button_Sound_On and Button_Sound_Off field names.
		sound.Button_Sound_On = Kit.Button ("Button_Sound_On", sound.transform, sound.Click_On).gameObject;
		sound.Button_Sound_Off = Kit.Button ("Button_Sound_Off", sound.transform, sound.Click_Off).gameObject;
		var bgm = Kit.Ui ("Button_BGM", s).AddComponent<Button_BGM> ();
		bgm.Button_Sound_On = Kit.Button ("Button_BGM_On", bgm.transform, bgm.Click_On).gameObject;
		bgm.Button_Sound_Off = Kit.Button ("Button_BGM_Off", bgm.transform, bgm.Click_Off).gameObject;
		// Named so that FirebaseGoogleLoginManager.Login finds it after signing in.
		var google = settings.button_GoogleLogin = Kit.Ui ("Button_GoogleLogin", s).AddComponent<Button_GoogleLogin> ();
		google.googleLogin = Kit.Button ("Button_GoogleSignIn", google.transform, google.Click_GoogleLogin).gameObject;
		google.googleLogout = Kit.Button ("Button_GoogleSignOut", google.transform, google.Click_GoogleLogOut).gameObject;
		// A nickname is at most 9 letters or digits: the field takes no more, as InputField_SetNickName
		// and the server expect.
		InputField nickName = Kit.Ui ("InputField_SetNickName", s).AddComponent<InputField> ();
		nickName.characterLimit = 9;
		var setNickName = nickName.gameObject.AddComponent<InputField_SetNickName> ();
		// onEndEdit passes the edited string, which is dropped here; EndEdit is called with no
		// argument.
		nickName.onEndEdit.AddListener (_ => setNickName.EndEdit ());
		Kit.Press<Button_Id> ("Button_Id", s, b => b.Click_Button);
		Kit.Press<Button_Credits> ("Button_Credits", s, b => b.Click_Button);
		Kit.Button ("Button_Settings_Close", s, settings.Click_Close);

		// Ranking: the ranks and my rank, and the hall of fame, each in a scroller of RankItem cells.
		var rank = main.main_Rank_Panel = main.button_Rank.main_Rank_Panel = Kit.Ui ("Main_Rank_Panel", r, false).AddComponent<Main_Rank_Panel> ();
		Transform rp = rank.transform;
		rank.cellViewPrefab = RankCell ();
		// ItemRank holds the player's own row and starts hidden, as do both scrollers below it.
		rank.ItemRank = Kit.Ui ("ItemRank", rp, false);
		Transform mine = rank.ItemRank.transform;
		rank.textMyRank = Kit.Label ("Text_MyRank", mine);
		rank.Text_Name = Kit.Label ("Text_Name", mine, "Name").gameObject;
		rank.textMyNickName = Kit.Label ("Text_MyNickName", mine);
		rank.Text_Score = Kit.Label ("Text_Score", mine, "Score").gameObject;
		rank.textMyScore = Kit.Label ("Text_MyScore", mine);
		rank.textNorank = Kit.Label ("Text_NoRank", mine, "No rank yet");
		rank.ScrollView_Rank = Kit.Ui ("ScrollView_Rank", rp, false).AddComponent<EnhancedScroller> ();
		rank.ScrollView_Fame = Kit.Ui ("ScrollView_Fame", rp, false).AddComponent<EnhancedScroller> ();
		Kit.Button ("Button_Rank_Close", rp, rank.Click_Close);

		// Characters: the list (CharacterItem_<id>), the selected one's stats, buy and close.
		var characters = main.main_Character_Panel = Kit.Ui ("Main_Character_Panel", r, false).AddComponent<Main_Character_Panel> ();
		Transform cp = characters.transform;
		characters.ScrollContent = Kit.Ui ("ScrollContent", cp).transform;
		// Each id gets an item named CharacterItem_<id>, for example CharacterItem_10100, with its
		// own PlayMakerFSM. The same ids name the models and the StatusImg children.
		foreach (int id in new [] { 10000, 10100, 10200 }) {
			var item = Kit.Press<CharacterItem> ("CharacterItem_" + id, characters.ScrollContent, i => i.OnClick);
			item.Text_Name = Kit.Label ("Text_Name", item.transform, "Character " + id);
			item.characterFsm = item.gameObject.AddComponent<PlayMakerFSM> ();
		}
		characters.Var_Attack = Kit.Label ("Var_Attack", cp);
		characters.Var_Defence = Kit.Label ("Var_Defence", cp);
		characters.Var_Life = Kit.Label ("Var_Life", cp);
		characters.Var_Stemina = Kit.Label ("Var_Stemina", cp);
		characters.Var_MoveSpeed = Kit.Label ("Var_MoveSpeed", cp);
		characters.Text_Comment = Localized ("Text_Comment", cp, "");
		characters.StatusImage = Kit.Ui ("StatusImage", cp).AddComponent<Image> ();
		characters.StatusImg_10000 = Kit.Ui ("StatusImg_10000", characters.StatusImage.transform);
		characters.StatusImg_10100 = Kit.Ui ("StatusImg_10100", characters.StatusImage.transform);
		characters.StatusImg_10200 = Kit.Ui ("StatusImg_10200", characters.StatusImage.transform);
		characters.BuyButton = Kit.Button ("BuyButton", cp, characters.Buy).gameObject;
		characters.Var_Gold = Kit.Label ("Var_Gold", characters.BuyButton.transform);
		characters.UpgradeButton = Kit.Button ("UpgradeButton", cp, characters.Upgrage).gameObject;
		// The character panel shares the menu screen's Text_Gold component instead of having one
		// of its own.
		characters.text_Gold = main.text_Gold;
		Kit.Button ("Button_Character_Close", cp, characters.Hide);
		Kit.Node ("MainShopPanel3D", cp).AddComponent<MainShopPanel3D> ();

		// Free gold, and the reward it shows.
		var free = main.main_FreeGold = Kit.Ui ("Main_FreeGold", r, false).AddComponent<Main_FreeGold> ();
		Transform f = free.transform;
		free.Button_Free = Kit.Button ("Button_Free", f, free.Click_Button_Free).gameObject;
		// Both reward texts are named "Text_Reward", but they sit under different buttons and read
		// different keys: "Text_FreeGold" here and "Text_VideoGold" for the video button.
		free.Button_Free_Text_Gold = Localized ("Text_Reward", free.Button_Free.transform, "Text_FreeGold");
		free.Button_Free_CoolTime = Kit.Ui ("Button_Free_CoolTime", f, false);
		free.Button_Free_CoolTime_Text_CoolTime = Kit.Label ("Text_CoolTime", free.Button_Free_CoolTime.transform);
		free.Button_Video = Kit.Button ("Button_Video", f, free.Click_Button_Video).gameObject;
		free.Button_Video_Text_Gold = Localized ("Text_Reward", free.Button_Video.transform, "Text_VideoGold");
		free.Button_Video_CoolTime = Kit.Ui ("Button_Video_CoolTime", f, false);
		free.Button_Video_CoolTime_Text_CoolTime = Kit.Label ("Text_CoolTime", free.Button_Video_CoolTime.transform);
		// Kit.Label takes no active flag, so the sold-out label is made visible and then hidden on
		// the next line.
		free.Button_Video_Sellout = Kit.Label ("Button_Video_Sellout", f, "Sold out").gameObject;
		free.Button_Video_Sellout.SetActive (false);
		Kit.Button ("Button_FreeGold_Close", f, free.Hide);
		var reward = main.main_RewardGold = Kit.Ui ("Main_RewardGold", r, false).AddComponent<Main_RewardGold> ();
		reward.Text_RewardGold = Kit.Label ("Text_RewardGold", reward.transform);
		Kit.Button ("Button_RewardGold_OK", reward.transform, reward.Hide);

		// Cross-promotion: the popup the menu shows once a start, found by name by the back key.
		var cross = root.AddComponent<CrosspromotionManager> ();
		// The container for both popups starts hidden. The rewarded popup is a bare object with no
		// component of its own.
		cross.Crosspromotion = Kit.Ui ("Crosspromotion", r, false);
		var popup = cross.PopUp_CrossPromotion_Normal = Kit.Ui ("PopUp_CrossPromotion_Normal", cross.Crosspromotion.transform, false).AddComponent<PopUp_CrossPromotion_Normal> ();
		popup.crossPromotionImage = Kit.Ui ("Image", popup.transform).AddComponent<Image> ();
		popup.textTitle = Kit.Label ("Text_Title", popup.transform);
		popup.textDetail = Kit.Label ("Text_Detail", popup.transform);
		Kit.Button ("Button_Download", popup.transform, popup.Click_Download);
		Kit.Button ("Button_Cancel", popup.transform, popup.Click_Cancel);
		cross.PopUp_CrossPromotion_Rewarded = Kit.Ui ("PopUp_CrossPromotion_Rewarded", cross.Crosspromotion.transform, false);

		// Help, share and exit.
		var help = main.main_Help_Panel = Kit.Ui ("Main_Help_Panel", r, false).AddComponent<Main_Help_Panel> ();
		Kit.Label ("Text_Help", help.transform, "Move with the stick, attack and dash with the buttons, pick up stars to level up.");
		Kit.Button ("Button_Help_Close", help.transform, help.Hide);
		// The how-to-play button made earlier now opens the same help panel as Button_Help.
		howToPlay.onClick.AddListener (help.Show);
		main.share_PanelPopUp = Kit.Ui ("Share_PanelPopUp", r, false).AddComponent<Share_PanelPopUp> ();
		main.share_PanelPopUp.image = Kit.Ui ("Image", main.share_PanelPopUp.transform).AddComponent<Image> ();
		var exit = Kit.Ui ("Main_Exit_Panel", r, false).AddComponent<Main_Exit_Panel> ();
		Kit.Label ("Text_Exit", exit.transform, "Quit the game?");
		Kit.Button ("Button_Exit", exit.transform, exit.Click_Exit);
		Kit.Button ("Button_Exit_Cancel", exit.transform, exit.Hide);

		// Coins again, from an earlier game's layout; Main keeps the reference, the menu hides it.
		main.text_Diamond = Kit.Label ("Text_Diamond", r).gameObject.AddComponent<Text_Diamond> ();
		main.text_Diamond.gameObject.SetActive (false);

		// The back key gets the menu screen and the rank and settings panels as GameObjects, and
		// the exit panel as its component.
		back = root.AddComponent<BackButtonManager> ();
		back.main = ui.gameObject;
		back.main_Exit_Panel = exit;
		back.main_Rank_Panel = rank.gameObject;
		back.main_Settings_Panel = settings.gameObject;
		// Join removes itself when it runs, so it runs on the next sceneLoaded event and only once
		// per Build.
		SceneManager.sceneLoaded += Join;
	}

	/// <summary>
	/// Once both halves are built and filled: the back key's in-game check reads the match UI
	/// (GameStartManager.gamePlay_UI), and its cross-promotion popup stays unset as the editor left
	/// it, since BackButtonManager finds that one by name on a press.
	/// </summary>
	static void Join (Scene scene, LoadSceneMode mode)
	{
		// The handler is removed before anything else, so it never runs again, even if a later
		// line throws.
		SceneManager.sceneLoaded -= Join;
		GameStartManager start = Object.FindObjectOfType<GameStartManager> ();
		// When the match side has set its UI, the back key shares that object; otherwise the
		// object that Fill left in the field is hidden instead.
		if (start != null && start.gamePlay_UI != null) back.gamePlay_UI = start.gamePlay_UI;
		else back.gamePlay_UI.SetActive (false);
		// Whatever Fill put into the field is destroyed and the field is emptied, so the popup
		// stays unset for BackButtonManager to find by name.
		Object.DestroyImmediate (back.popUp_CrossPromotion_Normal);
		back.popUp_CrossPromotion_Normal = null;
	}

	static Text Localized (string name, Transform parent, string key)
	{
		// Returns a plain label that also carries a LocalizationItem with the given key.
		Text text = Kit.Label (name, parent);
		text.gameObject.AddComponent<LocalizationItem> ().key = key;
		return text;
	}

	static GameObject Model (string name, Transform parent)
	{
		// Returns the label's GameObject, since Main_Panel's character fields hold GameObjects.
		return Kit.Label (name, parent, name.Replace ('_', ' ') + " model").gameObject;
	}

	/// <summary>The rank list's cell prefab: a rank row and a hall-of-fame row.</summary>
	static RankItem RankCell ()
	{
		// The cell is built while the scope returned by EngineHost.BuildAsset is open. The using
		// block disposes that scope as the method returns the cell.
		using (EngineHost.BuildAsset ()) {
			var cell = Kit.Ui ("RankItem").AddComponent<RankItem> ();
			// The identifier matches the object's own name, "RankItem".
			cell.cellIdentifier = "RankItem";
			// Rank holds the fields of a rank row and Frame holds those of a hall-of-fame row, so
			// one prefab serves both scrollers.
			cell.Rank = Kit.Ui ("Rank", cell.transform);
			cell.Text_rank = Kit.Label ("Text_rank", cell.Rank.transform);
			cell.Text_nickName = Kit.Label ("Text_nickName", cell.Rank.transform);
			cell.Text_score = Kit.Label ("Text_score", cell.Rank.transform);
			cell.Frame = Kit.Ui ("Frame", cell.transform);
			cell.Text_week = Kit.Label ("Text_week", cell.Frame.transform);
			cell.Var_Rank = Kit.Label ("Var_Rank", cell.Frame.transform);
			cell.Var_UserID = Kit.Label ("Var_UserID", cell.Frame.transform);
			cell.Var_Score = Kit.Label ("Var_Score", cell.Frame.transform);
			cell.Var_Kill = Kit.Label ("Var_Kill", cell.Frame.transform);
			return cell;
		}
	}
}
