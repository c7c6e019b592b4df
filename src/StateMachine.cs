using Assets.Scripts.Global;
using Assets.Scripts.Player;

/// <summary>
///     <para>State machine<br /></para>
/// </summary>
public class StateMachine<E>
{
    /// <summary>
    /// Owner passed to every state callback.
    /// </summary>
    private readonly E _owner;

    public StateMachine(E owner)
    {
        GlobalState = null;
        PreviousState = null;
        CurrentState = null;
        _owner = owner;
    }

    /// Current playerCharacter state.
    public IState<E> CurrentState { get; set; }

    /// Previous playerCharacter state.
    public IState<E> PreviousState { get; set; }

    /// Globally playerCharacter state.
    public IState<E> GlobalState { get; set; }

    /// Parallel playerCharacter state.
    public IState<E> ParallelState { get; set; }

    /// <summary>
    ///     Update function<br />
    ///     Calls corresponding update function of current, global and parallel playerCharacter state.
    /// </summary>
    public void Update()
    {
        // Order per tick is current, then global, then parallel.
        if (CurrentState != null) CurrentState.ExecuteUpdate(_owner);
        if (GlobalState != null) GlobalState.ExecuteUpdate(_owner);
        if (ParallelState != null) ParallelState.ExecuteUpdate(_owner);
    }
        
    public void FixedUpdate()
    {
        if (CurrentState != null) CurrentState.ExecuteFixedUpdate(_owner);
        if (GlobalState != null) GlobalState.ExecuteFixedUpdate(_owner);
        if (ParallelState != null) ParallelState.ExecuteFixedUpdate(_owner);
    }

    /// <summary>
    ///     Function which changes current playerCharacter state.
    /// </summary>
    /// <param name="newState">New playerCharacter state</param>
    public void ChangeState(IState<E> newState)
    {
        // newState must not be null, because Enter is called on it without a check.
        MyLogger.Info("Changing state to: " + newState);
        //Uloz posledni (previous) aktivni state
        PreviousState = CurrentState;

        //Vypni stary state
        if (CurrentState != null)
            CurrentState.Exit(_owner);

        //Zmen state na aktualni
        CurrentState = newState;

        //Pusti nove state
        CurrentState.Enter(_owner);
    }

    /// <summary>
    ///     Function which reverts the playerCharacter state to the previously set playerCharacter state.
    /// </summary>
    public void RevertToPreviousState()
    {
        // This also swaps the two states, so reverting twice returns to the state where it
        // started. A null PreviousState throws in ChangeState.
        ChangeState(PreviousState);
    }

    /// <summary>
    ///     Function which changes parallel playerCharacter state.
    /// </summary>
    /// <param name="newState">New parallel playerCharacter state</param>
    public void ChangeParallelState(IState<E> newState)
    {
        // The parallel state does not touch PreviousState, so reverting is not affected.
        MyLogger.Info("Changing parallel state to: " + newState);
        //Vypni stary state
        if (ParallelState != null)
            ParallelState.Exit(_owner);

        //Zmen state na aktualni
        ParallelState = newState;

        //Pusti nove state
        ParallelState.Enter(_owner);
    }

    /// <summary>
    ///     Function which calls every playerCharacter state's function to handle the message.
    /// </summary>
    /// <param name="msg">Received message</param>
    /// <returns>
    ///     True - message is handled<br />
    ///     False - message isn't handled<br />
    /// </returns>
    public bool HandleMessage(Assets.Scripts.FSM.Message msg)
    {
        //Pokud tenhle tick precetl zpravu, tak se posune dal
        if (CurrentState != null && CurrentState.OnMessage(_owner, msg))
            return true;

        //Pokud tenhle tick precetl zpravu, tak se posune dal
        if (GlobalState != null && GlobalState.OnMessage(_owner, msg))
            return true;

        //Pokud tenhle tick precetl zpravu, tak se posune dal
        return ParallelState != null && ParallelState.OnMessage(_owner, msg);
    }
}
