/*
 * Holds the sound-effect and music switches as anti-cheat obscured bools and stores each as an
 * encrypted "1" or "0" string in the app's ES2 local file. Awake loads both and writes "1" for a
 * missing setting, so the default is on. The on/off methods save first and then update the field.
 * Other managers read IsSound and IsBGM directly before they play audio.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSettingManager : Singleton<GameSettingManager>
{
    public ObscuredBool IsSound = true;
    public ObscuredBool IsBGM = true;

    protected GameSettingManager() { }

    public void Awake()
    {
        // A stored value other than "1" or "0" leaves the field at its initializer, true.
        if (GetSetting("IsSound") == null)
        {
            IsSound = true;
            SetSetting("IsSound", "1");
        }
        else if (GetSetting("IsSound").Equals("1"))
        {
            IsSound = true;
        }
        else if(GetSetting("IsSound").Equals("0"))
        {
            IsSound = false;
        }

        if (GetSetting("IsBGM") == null)
        {
            IsBGM = true;
            SetSetting("IsBGM", "1");
        }
        else if (GetSetting("IsBGM").Equals("1"))
        {
            IsBGM = true;
        }
        else if (GetSetting("IsBGM").Equals("0"))
        {
            IsBGM = false;
        }
    }

    // BGM On
    public void BGM_On()
    {
        SetSetting("IsBGM", "1");
        IsBGM = true;
    }

    // BGM Off
    public void BGM_Off()
    {
        SetSetting("IsBGM", "0");
        IsBGM = false;
    }

    // Sound On
    public void Sound_On()
    {
        SetSetting("IsSound", "1");
        IsSound = true;
    }

    // Sound Off
    public void Sound_Off()
    {
        SetSetting("IsSound", "0");
        IsSound = false;
    }

    /**
     * Data Setting
     * 
     * key : string 값
     */
    // Key값에 저장된 데이터 읽기
    public string GetSetting(string key)
    {
        string value = null;
        // Returns null when the tag doesn't exist, which Awake treats as a first run.
        if (ES2.Exists("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key)) value = ES2.Load<string>("LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key + "&encrypt=true");
        return value;
    }

    // key, value Data Set
    public void SetSetting(string key, string value)
    {
        ES2.Save(value, "LocalData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key + "&encrypt=true");
    }
}
