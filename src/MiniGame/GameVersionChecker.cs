/*
 * Asks the server whether this build needs updating, then shows the matching panel or continues
 * through NextStep. Start hides all three panels; CheckVersion sends the request and the
 * completion handler decides.
 */
using UnityEngine;

using JsonFx.Json;
using MiniGame;

namespace MiniGame
{
    public class GameVersionChecker : Singleton<GameVersionChecker>
    {
        protected GameVersionChecker ()
        {
        }

        public GameObject VersionCheck;

        public GameObject Main_NewUpdateAvailable_Panel;
        public GameObject Main_NewUpdate_Panel;

        // Use this for initialization

        public void Start ()
        {
            this.VersionCheck.SetActive (false);
            this.Main_NewUpdateAvailable_Panel.SetActive (false);
            this.Main_NewUpdate_Panel.SetActive (false);
        }

        public void CheckVersion ()
        {
            Protocol_VersionCheck.Request (Protocol_VersionCheck_Complete);
        }

        public void Protocol_VersionCheck_Complete (DefineType.ResponseCode rCode, string rDataStr)
        {
            // A failed response leaves every panel hidden and does not call NextStep.
            if (rCode == DefineType.ResponseCode.Success) {
                RES_VersionCheck rTempJsonObject = JsonReader.Deserialize<RES_VersionCheck> (rDataStr);

                // No update needed, an unknown UpdateType, or an optional update that CheckDaily
                // turns down: each of these goes straight to NextStep.
                if (rTempJsonObject.IsUpdate) {
                    if (rTempJsonObject.UpdateType == 1) {
                        // The CheckDaily key includes the app version, so each new version gets
                        // its own check.
                        if (Singleton<BalanceDataManager>.Instance.CheckDaily ("VersionCheck" + rTempJsonObject.AppVersion.ToString ())) {
                            this.VersionCheck.SetActive (true);
                            Main_NewUpdateAvailable_Panel.SetActive (true);
                        } else {
                            NextStep ();
                        }
                    } else if (rTempJsonObject.UpdateType == 2) {
                        // Forced update: NextStep is not called here, so startup stops at this
                        // panel, whose only button opens the store.
                        this.VersionCheck.SetActive (true);
                        Main_NewUpdate_Panel.SetActive (true);
                    } else {
                        NextStep ();
                    }
                } else {
                    NextStep ();
                }
            } else if (rCode == DefineType.ResponseCode.Fail) {
            }
        }
        
        public void NextStep ()
        {
        }
    }
}
