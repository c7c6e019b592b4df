/*
 * Runs a state machine for an owner object. Update, FixedUpdate and OnPress each pass the call to
 * the current state first and then to the global state, skipping whichever is null. ChangeState
 * gets the new state from the injected factory, records the old one as previous, exits the old
 * state and enters the new one. Every callback receives Owner, so Owner should be set before the
 * first update or state change.
 */
using Assets.Scripts.Global;

namespace Assets.Scripts.DiFsm
{
    public class DiStateMachine<T> : IDiStateMachine<T>
    {
        private readonly IDiStateFactory<T> _stateFactory;

        public DiStateMachine(IDiStateFactory<T> stateFactory)
        {
            _stateFactory = stateFactory;
            GlobalState = null;
            PreviousState = null;
            CurrentState = null;
        }

        public T Owner { get; set; }

        public IDiState<T> CurrentState { get; private set; }

        public IDiState<T> PreviousState { get; private set; }

        public IDiState<T> GlobalState { get; private set; }

        public void Update()
        {
            // Before the first ChangeState, CurrentState is null and only the global state, if
            // any, runs.
            if (CurrentState != null)
            {
                CurrentState.OnExecuteUpdate(Owner);
            }
            if (GlobalState != null)
            {
                GlobalState.OnExecuteUpdate(Owner);
            }
        }

        public void FixedUpdate()
        {
            if (CurrentState != null)
            {
                CurrentState.OnExecuteFixedUpdate(Owner);
            }
            if (GlobalState != null)
            {
                GlobalState.OnExecuteFixedUpdate(Owner);
            }
        }

        public void OnPress(bool isDown)
        {
            if (CurrentState != null)
            {
                CurrentState.OnPress(Owner, isDown);
            }
            if (GlobalState != null)
            {
                GlobalState.OnPress(Owner, isDown);
            }
        }

        public void ChangeState<TE>()
            where TE : IDiState<T>
        {
            // The new state is created before the old one exits, so if resolution throws, the old
            // state stays current and has not had OnExit called.
            IDiState<T> newState = _stateFactory.CreateState<TE>();

            MyLogger.Info(string.Format("Changing state from {0} to {1}", CurrentState, newState));

            // On the first change this records null, because no state was current yet.
            PreviousState = CurrentState;

            if (CurrentState != null)
            {
                CurrentState.OnExit(Owner);
            }

            // The new state is assigned before OnEnter, so it is already CurrentState while its
            // entry code runs.
            CurrentState = newState;
            CurrentState.OnEnter(Owner);
        }
    }
}
