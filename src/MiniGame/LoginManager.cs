/*
 * Drives the account flow against the server. FirstCheck sends create and login requests on the
 * first launch, and only login after that. A successful create triggers another login, and a login
 * that finds no user triggers a create, so the two callbacks can cycle while the server answers
 * that way. A successful login copies the id, nickname, balance, cross-promotion, localization,
 * coins and items into the local managers, and takes the coin count only when the server's amount
 * is larger.
 */
using UnityEngine;
using JsonFx.Json;
using static DefineType;

namespace MiniGame
{
    public class LoginManager : Singleton<LoginManager>
    {
        protected LoginManager() { }

        // 가장 먼저 체크 시작
        public void FirstCheck()
        {
            // The flag defaults to 1 and is cleared before the requests go out, so later launches
            // only log in even if these requests fail.
            int firstLogin = PlayerPrefs.GetInt("FirstLogin", 1);
            if (firstLogin == 1)
            {
                PlayerPrefs.SetInt("FirstLogin", 0);
                
                // 회원가입
                Protocol_Create.Request(Protocol_Create_Complete);

                // 로그인
                Protocol_Login.Request(Protocol_Login_Complete);
            }
            else
            {
                // 로그인
                Protocol_Login.Request(Protocol_Login_Complete);
            }
        }

        // 회원가입 완료
        public void Protocol_Create_Complete(ResponseCode rCode, string rDataStr)
        {
            switch (rCode)
            {
                // A created account is followed by a login so the new user's data gets loaded.
                case ResponseCode.Success:
                    // 정상
                    Protocol_Login.Request(Protocol_Login_Complete);
                    break;
                // AlreadyUser ends here without a login; on first launch FirstCheck has already
                // sent one.
                case ResponseCode.AlreadyUser:
                    // 정상
                    break;
                case ResponseCode.Fail:
                    break;
            }
        }

        // 유저 정보 요청 완료
        public void Protocol_Login_Complete(ResponseCode rCode, string rDataStr)
        {
            switch (rCode)
            {
                case ResponseCode.Success:
                    RES_Login datas = JsonReader.Deserialize<RES_Login>(rDataStr);

                    // 고유 ID와 닉네임 부여
                    Singleton<InstantDeviceID>.Instance.SetUniqueID(datas.UserInfoData.UniqueID);
                    Singleton<InstantDeviceID>.Instance.SetNickName(datas.UserInfoData.NickName);

                    // 밸런스 데이터 적용
                    Singleton<BalanceDataManager>.Instance.SetDatas(datas.BalanceData);
                    Singleton<CustomGameBalanceData>.Instance.Reset();

                    // 크로스 프로모션
                    Singleton<CrosspromotionManager>.Instance.SetDatas(datas.CrosspromotionData);

                    // 현지화 데이터
                    Singleton<LocalizationDataManager>.Instance.SetDatas(datas.LocalizationData);

                    // Game Money
                    if (Singleton<LocalDataManager>.Instance.GetCoin() < datas.GameMoneyData.Coin) Singleton<LocalDataManager>.Instance.SetCoin(datas.GameMoneyData.Coin);
                    
                    // 유저 아이템 갱신
                    if (datas.ItemDataList != null)
                    {
                        // UpdateItem runs once for each server item; a null list leaves local
                        // items untouched.
                        foreach (PData_Item itemData in datas.ItemDataList)
                        {
                            Singleton<LocalDataManager>.Instance.UpdateItem(itemData);
                        }
                    }
                    break;
                // With no account found, one is created, and that callback's Success case logs in
                // again.
                case ResponseCode.NotFindUser:
                    // 회원가입
                    Protocol_Create.Request(Protocol_Create_Complete);
                    break;
                case ResponseCode.Fail:
                    break;
            }
        }
    }
}
