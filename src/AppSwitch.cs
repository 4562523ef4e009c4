/*
 * Holds the build's fixed app id, an ObscuredInt set to MiniGame_12_Android (23), plus the enum of
 * app ids. The ad managers pick their ids from it, and local save file names include it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AppSwitch : Singleton<AppSwitch>
{
	protected AppSwitch (){}

	public readonly ObscuredInt AppID = (int)AppIDType.MiniGame_12_Android;

	public enum AppIDType {
		MiniGame_01_Android = 1,
		MiniGame_01_iOS = 2,
		MiniGame_02_Android = 3,
		MiniGame_02_iOS = 4,
		MiniGame_03_Android = 5,
		MiniGame_03_iOS =6,
		MiniGame_04_Android = 7,
		MiniGame_04_iOS = 8,
		MiniGame_05_Android = 9,
		MiniGame_05_iOS = 10,
		MiniGame_06_Android = 11,
		MiniGame_06_iOS = 12,
		MiniGame_07_Android = 13,
		MiniGame_07_iOS = 14,
		MiniGame_08_Android = 15,
		MiniGame_08_iOS = 16,
		MiniGame_12_Android = 23,
		MiniGame_12_iOS = 24,
		MiniGame_13_Android = 25,
		MiniGame_13_iOS = 26
	};
}
