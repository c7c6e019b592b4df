/*
 * Unity base component that owns a state machine resolved from the global container and forwards
 * Update, FixedUpdate and OnPress to it. Subclasses must call InitializeStateMachine before the
 * first Update, or StateMachine is still null.
 */
using Assets.Scripts.DependencyInjection;
using Autofac;
using UnityEngine;

namespace Assets.Scripts.DiFsm
{
    public class MyMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        public IDiStateMachine<T> StateMachine { get; private set; }

        protected void InitializeStateMachine(T owner)
        {
            StateMachine = Di.Instance.Container.Resolve<IDiStateMachine<T>>();
            // States get this owner in every callback, so it is set right after the machine is
            // resolved.
            StateMachine.Owner = owner;
        }

        public virtual void Update()
        {
            StateMachine.Update();
        }

        public virtual void FixedUpdate()
        {
            StateMachine.FixedUpdate();
        }

        public virtual void OnPress(bool isDown)
        {
            StateMachine.OnPress(isDown);
        }
    }
}
