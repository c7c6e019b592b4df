/*
 * Generic owner-driven state: enter, update, fixed update, exit and messages.
 */
using Assets.Scripts.FSM;

public interface IState<T>
{
    void Enter(T owner);
    void ExecuteUpdate(T owner);
    void ExecuteFixedUpdate(T owner);
    void Exit(T owner);
    bool OnMessage(T owner, Message message);
}
