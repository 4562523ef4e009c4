/*
 * Keeps an InputField in step with the stored nickname. When enabled, the field shows the stored
 * name. On end of edit, the text is cut to 9 characters and sent to the server only if it is
 * non-empty, made only of ASCII letters and digits, and different from the stored name; any
 * rejected input puts the stored name back. The server callback saves the field text on Success
 * and reverts the field on Fail.
 */
using MiniGame;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class InputField_SetNickName : MonoBehaviour
{
    public InputField_SetNickName()
    {
    }             //  constructor

    public void OnEnable()
    {
        GetComponent<InputField>().text = InstantDeviceID.Instance.GetNickName();
    }

    public void OnDisable()
    {

    }

    public void EndEdit()
    {
        string nickName = GetComponent<InputField>().text;
        bool canSetNickName = true;

        if (nickName.Length > 0)
        {
            if (nickName.Length > 9)
            {
                // For example, "abcdefghijk" becomes "abcdefghi".
                nickName = nickName.Substring(0, 9);
            }

            foreach (var inputChar in nickName.ToCharArray())
            {
                if (CheckEnglishNumber(inputChar.ToString()) == false)
                {
                    canSetNickName = false;

                    break;
                }
            }
        }
        else
        {
            canSetNickName = false;
        }

        // The check runs after truncation, so a longer input whose first 9 characters match the
        // stored name is also rejected.
        if (nickName.Equals(InstantDeviceID.Instance.GetNickName()))
        {
            canSetNickName = false;
        }

        if (canSetNickName == true)
        {
            // The field is given the truncated text so that the completion callback can read back
            // exactly what was sent.
            GetComponent<InputField>().text = nickName;
            Protocol_RegistNickName.Request(Protocol_RegistNickName_Complete, nickName);
        }
        else
        {
            GetComponent<InputField>().text = InstantDeviceID.Instance.GetNickName();
        }
    }

    public void Protocol_RegistNickName_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success)
        {
            RES_RegistNickName res_registnickname = JsonFx.Json.JsonReader.Deserialize<RES_RegistNickName>(rDataStr);

            // The field holds the truncated name that was sent.
            InstantDeviceID.Instance.SetNickName(GetComponent<InputField>().text);
        }
        else if (rCode == DefineType.ResponseCode.Fail)
        {
            // Response codes other than Success and Fail leave the field's text as it is.
            GetComponent<InputField>().text = InstantDeviceID.Instance.GetNickName();
        }
    }

    /// <summary>
    /// The letter is a single character, so an unanchored match means it is an ASCII letter or
    /// digit; other letters, spaces and symbols fail.
    /// </summary>
    public bool CheckEnglishNumber(string letter)
    {
        bool result = true;

        //check English
        Regex regexWord = new Regex(@"[a-zA-Z]");
        bool word = regexWord.IsMatch(letter);

        //check Number
        Regex regexNumber = new Regex(@"[0-9]");
        bool number = regexNumber.IsMatch(letter);

        if ((word == false) && (number == false))
        {
            result = false;
        }

        return result;
    }
}
