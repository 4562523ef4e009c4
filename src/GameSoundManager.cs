/*
 * Plays named clips through AudioController, gated by GameSettingManager: effects need IsSound and
 * the two music tracks need IsBGM. Each positional effect first measures the distance from the
 * game character to the given transform and returns silently beyond 18 units. When there is no
 * character, the distance check is skipped and the clip plays. The BGM methods stop their track
 * when music is off, so calling one again after a toggle applies the new setting.
 */
using UnityEngine;

public class GameSoundManager : Singleton<GameSoundManager>
{
    protected GameSoundManager() { }

    // 최대 거리 제한
    private float distanceMax = 18f;

    // 기본 버튼 클릭 사운드
    public void PlayClick()
    {
        // Button clicks ignore distance and check only the sound switch.
        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("Fx_BUTTON");
        }
    }

    // 캐릭터 기본 공격 소리
    public void PlayAttack_10000(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            // Example: a character at the origin and pos at (20, 0, 0) give a distance of 20,
            // which exceeds 18, so the method returns before the sound check.
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        // Distance is checked before the sound setting, so both must pass for the clip to play.
        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("ATK_10000");
        }
    }

    // 캐릭터 스킬 소리
    public void PlayAttack_10100(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            // Same distance gate as PlayAttack_10000; only the clip name differs.
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("ATK_10100");
        }
    }

    // 캐릭터 스킬 소리
    public void PlayAttack_10200(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("ATK_10200");
        }
    }

    // 캐릭터 힐
    public void PlayAttack_Fx_Heal(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("Fx_Heal");
        }
    }

    // 캐릭터 레벨업
    public void PlayAttack_Fx_LvUp(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("Fx_LvUp");
        }
    }

    // 몹 Attack
    public void PlayAttack_Mob_ATK(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("Mob_ATK");
        }
    }

    // 몹 I See you
    public void PlayAttack_Mob_See(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            // Random.Range with int bounds excludes the upper one, so this picks Mob_See_1,
            // Mob_See_2 or Mob_See_3.
            AudioController.Play("Mob_See_" + Random.Range(1, 4).ToString());
        }
    }

    // 별 획득
    public void Play_StarPoint(Transform pos)
    {
        // 팝업 중이나 혹은 이펙트 재생 거리 확인
        if (GamePlay.Instance.gameController.gameCharacter != null)
        {
            float distance = Vector3.Distance(GamePlay.Instance.gameController.gameCharacter.transform.position, pos.position);
            if (distance > distanceMax) return;
        }

        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            AudioController.Play("Fx_StarPoint");
        }
    }

    // BGM 재생
    public void PlayBGM()
    {
        // Reads IsBGM on each call, so UI that toggles music can call this to start or stop the
        // lobby track.
        if (Singleton<GameSettingManager>.Instance.IsBGM)
        {
            AudioController.Play("MG_012_BGM_Lobby");
        }
        else
        {
            AudioController.Stop("MG_012_BGM_Lobby");
        }
    }

    // Game BGM 재생
    public void PlayGameBGM()
    {
        // Same pattern as PlayBGM for the in-game track; it doesn't stop the lobby track.
        if (Singleton<GameSettingManager>.Instance.IsBGM)
        {
            AudioController.Play("MG_012_BGM_InGame");
        }
        else
        {
            AudioController.Stop("MG_012_BGM_InGame");
        }
    }

    // All Stop
    public void SoundStopAll()
    {
        // Only the two music tracks are stopped; effects already playing go on.
        AudioController.Stop("MG_012_BGM_InGame");
        AudioController.Stop("MG_012_BGM_Lobby");
    }
}
