/*
 * Lets the player register a nickname from the result screen. Click_OK cleans the input and sends
 * it to the server. On success, the completion handler stores the name locally, clears the field,
 * hides the panel and sets the IsButton_NickName preference to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

using JsonFx.Json;
using MiniGame;

public class Result_SetNickName_Panel : MonoBehaviour
{
    public InputField inputField_SetNickName;

    #region Signin

    public void Show ()
    {
        this.gameObject.SetActive (true);
    }

    public void Click_Cancel ()
    {
        this.gameObject.SetActive (false);
    }

    public void Click_OK ()
    {
        if (inputField_SetNickName.text.Length > 0) {
            // Longer input is cut to nine characters; for example, "PlayerOne12" becomes
            // "PlayerOne".
            if (inputField_SetNickName.text.Length > 9) {
                inputField_SetNickName.text = inputField_SetNickName.text.Substring (0, 9);
            }

            foreach (char letter in inputField_SetNickName.text.ToCharArray ()) {
                // A single character outside ASCII letters and digits empties the whole text, so
                // the check below sends nothing; a space or an accented letter is enough.
                if (!CheckEnglishNumber (letter.ToString ())) {
                    inputField_SetNickName.text = string.Empty;
                    break;
                }
            }
        }

        if (inputField_SetNickName.text.Length > 0) {
            Protocol_RegistNickName.Request (Protocol_RegistNickName_Complete, inputField_SetNickName.text);
        }
    }

    public void Protocol_RegistNickName_Complete (DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success) {
            try {
                RES_RegistNickName rTempJsonObject = JsonReader.Deserialize<RES_RegistNickName> (rDataStr);

                // The saved name is read from the field again here, so it is whatever the field
                // holds when the response arrives.
                Singleton<InstantDeviceID>.Instance.SetNickName (inputField_SetNickName.text);

                inputField_SetNickName.text = string.Empty;

                this.gameObject.SetActive (false);

                PlayerPrefs.SetInt ("IsButton_NickName", 1);
            } catch (System.Exception e) {
                Debug.Log ("Exception = " + e.ToString ());
            }

        } else if (rCode == DefineType.ResponseCode.Fail) {
        }
    }

    public bool CheckEnglishNumber (string letter)
    {
        bool returnValue = true;
        
        Regex aRegex = new Regex (@"[a-zA-Z]");
        // IsMatch searches anywhere in the string, so this is an exact per-character test only for
        // one-character input, which is what Click_OK passes.
        bool aRegexResult = aRegex.IsMatch (letter);
        
        Regex nRegex = new Regex (@"[0-9]");
        bool nRegexResult = nRegex.IsMatch (letter);
        
        if (!aRegexResult && !nRegexResult) {
            returnValue = false;
        }
        
        return returnValue;
    }
    #endregion
}
