using UnityEngine;


public class DefineType 
{
	/// <summary>
	/// Values are numbered by position, as the trailing comments show; inserting or reordering
	/// entries shifts them.
	/// </summary>
	public enum Protocol
	{
		VersionCheck_v1,   //0. version check.
		Login_v1,		   //1. login.
		Create_v1,         //2. create id.
		SocialLogin_v1,    //3. social login.
		UpdateRank_v1,     //4. update rank.
		GetRank_v1,        //5. get rank.
		RegistNickName_v1, //6. regist nickname.
		UpdateLevel_v1,    //7. update level.
		UpdateItem_v1,     //8. update item.
		GetGhostPlay_v1,   //9. get replay
		UpdateGhostPlay_v1,//10. upload my playdata
		UpdateSkill_v1,		//11. update skill
		UpdateStatus_v1,	//12. update status
		UpdateRank_v2,    //13. update rank.
		GetRank_v2,        //14. get rank.
		GetHallofFrame_v2 //15 get Hall of Fame list
	}
	
	/** 응답 상태 코드 */
	public enum ResponseCode
	{
		/// <summary>
		/// Numbered by order as well, starting with Success at 0.
		/// </summary>
		Success, Fail, LoginFail, AlreadyUser, NotFindUser,    OverAddCount, Pass
		
	}
	
}
