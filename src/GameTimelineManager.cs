/*
 * Holds the current game phase in a UniRx ReactiveProperty and logs each change when logging is
 * enabled. Other managers move the phase forward through SetState, for example GameStartManager
 * and Game_Pause.
 */
using System;
using UniRx;

public class GameTimelineManager : Singleton<GameTimelineManager>
{
    #region |||||| VARIABLE DECLARATION ||||||
    
    public ReactiveProperty<State> rxPropertyState = new ReactiveProperty<State>(State.None);

    private bool onlyOneDroppedBlockEvent = false;
    
    public enum State
    {
        None,
        GameStart,
        GamePlay,
        GameClear_GameOver,
        GamePause
    }

    protected GameTimelineManager()
    {

    }       //  Protection

    #endregion

    #region |||||| UNITY STANDARD FUNCTION ||||||

    void Start()
    {
        // ObserveEveryValueChanged polls every frame and only emits on a difference. A repeat of
        // the same state is therefore not logged, and two changes within one frame log only the
        // last one.
        rxPropertyState.ObserveEveryValueChanged
            (x => x.Value)
            .Subscribe(x =>
            {
                if (StaticSet.Instance.IsLog) { print("GameTimelineManager / " + x.ToString()); }
                
                return;
            });
    }


    #endregion
    
    #region |||||| PUBLIC MODULE ||||||
    
    public void SetState(State _state)
    {
        // Forces a notification even when the state is unchanged, so direct subscribers to
        // rxPropertyState see repeated states.
        rxPropertyState.SetValueAndForceNotify(_state);
    }

    #endregion
}
