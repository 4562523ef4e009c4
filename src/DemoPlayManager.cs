/*
 * A two-state switch. Play moves from None to Demo, Stop moves from Demo back to None, and each
 * call is ignored in the other state. Start sets the state to None.
 */
using UnityEngine;

public class DemoPlayManager : Singleton<DemoPlayManager>
{
    public enum State
    {
        None,
        Demo
    }

    public State currentState;

    protected DemoPlayManager() { }

    void Start()
    {
        currentState = State.None;
    }

    public void Play()
    {
        if (currentState == State.None)
        {
            currentState = State.Demo;
        }
    }

    public void Stop()
    {
        if (currentState == State.Demo)
        {
            currentState = State.None;
        }
    }
}
