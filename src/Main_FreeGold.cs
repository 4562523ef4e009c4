/*
 * Drives two reward buttons in the gold panel: a free-gold button with a saved cooldown and a
 * rewarded-video button limited by ad tick counts. Each Check method disposes its previous timer
 * and decides whether to show the button, a countdown or, for video, a sold-out marker. While
 * waiting, a UniRx timer redraws the countdown every half second and calls the same Check method
 * again once the time runs out. Click_Button_Free pays the reward and stores the next allowed
 * time, and Complete_Video pays the video reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

using UniRx;

public class Main_FreeGold : MonoBehaviour 
{
	// Free
	public GameObject		Button_Free;
	public Text				Button_Free_Text_Gold;
	public GameObject		Button_Free_CoolTime;
	public Text				Button_Free_CoolTime_Text_CoolTime;

	// Video
	public GameObject		Button_Video;
	public Text				Button_Video_Text_Gold;
	public GameObject		Button_Video_CoolTime;
	public Text				Button_Video_CoolTime_Text_CoolTime;
	public GameObject		Button_Video_Sellout;
	
	/// <summary>
	/// Each Check method keeps its subscription here so the next check can stop the old countdown.
	/// Both start as Disposable.Empty, so calling Dispose before the first timer does nothing.
	/// </summary>
	private IDisposable		freeAdsTimer															= Disposable.Empty;
	private IDisposable		freeCoinTimer															= Disposable.Empty;

	public void OnEnable()
	{
		CheckFreeCoinTime													();
		CheckFreeVideoTime													();
	}

	/// <summary>
	/// Stops the free-gold countdown while the panel is inactive. OnEnable starts the check again.
	/// </summary>
	public void OnDisable()
	{
		freeCoinTimer.Dispose												();
		freeCoinTimer														= Disposable.Empty;
	}

	public void Show()
	{
		gameObject.SetActive												(true);
		SetTexts															();
	}

	public void Hide()
	{
		gameObject.SetActive												(false);
	}

	public void CheckFreeVideoTime()
	{
		// Disposing first keeps at most one video timer at a time, including when this method is
		// called from inside its own timer callback.
		freeAdsTimer.Dispose												();
		freeAdsTimer														= Disposable.Empty;

		if (Main.Instance.adsTickManager.IsShowAds() && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo())
		{
			Button_Video.SetActive											(true);
			Button_Video_CoolTime.SetActive									(false);
			Button_Video_Sellout.SetActive									(false);
		}
		else
		{
			int currentOneTick												= Int32.Parse(Main.Instance.adsTickManager.GetData("CurrentOneTickCount"));
			int currentDayTick												= Int32.Parse(Main.Instance.adsTickManager.GetData("CurrentDayTickCount"));

			// With no ad available, both tick counts at zero means the limit is used up. The
			// sold-out marker is shown and no timer is started.
			if (currentOneTick == 0 && currentDayTick == 0)
			{
				Button_Video.SetActive										(false);
				Button_Video_CoolTime.SetActive								(false);
				Button_Video_Sellout.SetActive								(true);
			}
			else
			{
				Button_Video.SetActive										(false);
				Button_Video_CoolTime.SetActive								(true);
				Button_Video_Sellout.SetActive								(false);

				long calcTime												= 0;
				// AddTick_Delay holds the absolute UTC tick when the next ad is allowed. The
				// difference from now is the time left; for example, 90 seconds equals 900,000,000
				// ticks.
				long saveTick												= long.Parse(Main.Instance.adsTickManager.GetData("AddTick_Delay"));
				calcTime													= saveTick - DateTime.UtcNow.Ticks;
				
				if (calcTime > 0)
				{
					Button_Video_CoolTime_Text_CoolTime.text					= LongToTime(calcTime);
					// saveTick stays fixed while calcTime is recomputed on each half-second tick
					// against the current clock.
					freeAdsTimer													= Observable.Interval										(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
					{
						calcTime												= saveTick - DateTime.UtcNow.Ticks;
						if (calcTime > 0)
						{
							Button_Video_CoolTime_Text_CoolTime.text				= LongToTime(calcTime);
						}
						else
						{
							// Once the delay passes, the recheck disposes this interval and
							// chooses the new button state.
							CheckFreeVideoTime					();
						}
					});
				}
				else
				{
					// The cooldown is over but no video is loaded yet: checks again in half a second.
					freeAdsTimer													= Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => CheckFreeVideoTime());
				}
				
			}
		}
	}

	public void CheckFreeCoinTime()
	{
		freeCoinTimer.Dispose												();
		freeCoinTimer														= Disposable.Empty;

		// The saved free-coin time is an absolute UTC tick count. Once the clock reaches it, the
		// button becomes available.
		long time															= Singleton<LocalDataManager>.Instance.GetFreeCoinTime();
		if (DateTime.UtcNow.Ticks >= time)
		{
			Button_Free.SetActive											(true);
			Button_Free_CoolTime.SetActive									(false);
		}
		else
		{
			Button_Free.SetActive											(false);
			Button_Free_CoolTime.SetActive									(true);

			long calcTime													= time - DateTime.UtcNow.Ticks;
			// If that moment passes between the two clock reads, calcTime is zero or less. The
			// check then runs again at once and shows the button.
			if (calcTime > 0)
			{
				Button_Free_CoolTime_Text_CoolTime.text						= LongToTime(calcTime);
				freeCoinTimer													= Observable.Interval										(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
				{
					calcTime													= time - DateTime.UtcNow.Ticks;
					if (calcTime > 0)
					{
						Button_Free_CoolTime_Text_CoolTime.text					= LongToTime(calcTime);
					}
					else
					{
						CheckFreeCoinTime					();
					}
				});
			}
			else
			{
				CheckFreeCoinTime							();
			}
		}
	}

	/// <summary>
	/// Converts a span of ticks to "HH:MM:SS", dropping partial seconds and padding each part to
	/// two digits. For example, 37,230 seconds gives "10:20:30" and 3,725 seconds gives "01:02:05".
	/// Hours above 99 simply use more digits.
	/// </summary>
	public string LongToTime(long time)
	{
		time				/= TimeSpan.TicksPerSecond;

		string				text	=	string.Empty;

		long hour = time / 3600;
		time = time % 3600;
		long min = time / 60;
		time = time % 60;
		long sec = time;

		if (hour > 9)
		{
			text			+=	hour.ToString() + ":";	
		}
		else
		{
			text			+=	"0" + hour.ToString() + ":";
		}

		if (min > 9)
		{
			text			+=	min.ToString() + ":";
		}
		else
		{
			text			+=	"0" + min.ToString() + ":";
		}

		if (sec > 9)
		{
			text			+=	sec.ToString();
		}
		else
		{
			text			+=	"0" + sec.ToString();
		}

		return text;
	}

	
	public void SetTexts()
	{
		// Reward amounts are read as strings from the balance data, parsed to int and passed to
		// the localization item to fill in each button's text.
		Button_Free_Text_Gold.GetComponent<LocalizationItem>  ().SetText( Int32.Parse(Singleton<BalanceDataManager>.Instance.GetData("freeRewardGold")));

		Button_Video_Text_Gold.GetComponent<LocalizationItem> ().SetText( Int32.Parse(Singleton<BalanceDataManager>.Instance.GetData("movieAdsRewardGold")));

	}

	public void Click_Button_Free()
	{
		Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI	("Button", "FreeGold");

		// The new balance is the current coins plus freeRewardGold, held as an ObscuredInt and
		// cast back to int for saving.
		ObscuredInt haveCoinValue												= Singleton<LocalDataManager>.Instance.GetCoin() + Int32.Parse(Singleton<BalanceDataManager>.Instance.GetData("freeRewardGold"));
		Singleton<LocalDataManager>.Instance.SetCoin								((int)haveCoinValue);
		// The next free time is now plus freeRewardTime minutes in ticks. For example, 30 minutes
		// adds 30 × 600,000,000 ticks.
		Singleton<LocalDataManager>.Instance.SetFreeCoinTime						(DateTime.UtcNow.Ticks + (long.Parse(Singleton<BalanceDataManager>.Instance.GetData("freeRewardTime")) * TimeSpan.TicksPerMinute));
		
		// Rechecking at once turns the button into the countdown.
		CheckFreeCoinTime													();

		// The gold text is redrawn before the reward popup opens.
		Main.Instance.ForceOnEnable											();
		Main.Instance.main_RewardGold.Show									(Main_RewardGold.GetType.Free);
	}

	public void Click_Button_Video()
	{
		Singleton<GameSoundManager>.Instance.PlayClick						();

		// Uses the same test as CheckFreeVideoTime. While no ad can be shown, a click only plays
		// the sound.
		if (Main.Instance.adsTickManager.IsShowAds() && Singleton<AdsMediation>.Instance.IsIsAvailable_RewardedVideo())
		{
			Singleton<FirebaseAnalyticsManager>.Instance.LogEvent_UI		("Button", "VideoGold");
			Singleton<FirebaseAnalyticsManager>.Instance.LogEvent			("ShowRewardedVideo");
			Singleton<AdsMediation>.Instance.ShowRewardedVideo				();

			// The gold is not paid here; Complete_Video pays it.
			CheckFreeVideoTime												();
		}
	}

	public void Complete_Video()
	{
		// Adds movieAdsRewardGold to the saved coins, the same way the free reward is added.
		ObscuredInt haveCoinValue											= Singleton<LocalDataManager>.Instance.GetCoin() + Int32.Parse(Singleton<BalanceDataManager>.Instance.GetData("movieAdsRewardGold"));
		Singleton<LocalDataManager>.Instance.SetCoin						((int)haveCoinValue);
		
		Main.Instance.main_RewardGold.Show									(Main_RewardGold.GetType.Video);
		Main.Instance.ForceOnEnable											();

		CheckFreeVideoTime													();
	}
}
