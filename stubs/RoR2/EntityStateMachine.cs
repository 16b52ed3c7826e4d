// Stand-in for the game's RoR2.EntityStateMachine and NetworkStateMachine: a named machine running one state at a time.
using System;
using System.Linq;
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType initialStateType;
        public SerializableEntityStateType mainStateType;

        public EntityState state { get; private set; }
        public EntityState nextState { get; private set; }

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName) =>
            gameObject ? gameObject.GetComponents<EntityStateMachine>().FirstOrDefault(m => m.customName == customName) : null;

        // A missing type runs Idle.
        internal static EntityState InstantiateState(Type stateType) =>
            stateType != null ? (EntityState)Activator.CreateInstance(stateType) : new Idle();

        private void Start()
        {
            if (state == null && nextState == null) SetState(InstantiateState(initialStateType.stateType ?? mainStateType.stateType));
        }

        private void FixedUpdate()
        {
            if (nextState != null) SetState(nextState);
            state?.FixedUpdate();
        }

        private void Update()
        {
            state?.Update();
        }

        // Exits the current state and enters the new one now; a state asked for during the old one's OnExit stays pending.
        public void SetState(EntityState newState)
        {
            // No client hears of the change here; in the game, a state set on the server for a
            // networked machine is also sent to the clients.
            nextState = null;
            state?.OnExit();
            state = newState;
            newState.outer = this;
            newState.OnAttached();
            newState.OnEnter();
        }

        public void SetNextState(EntityState newNextState)
        {
            nextState = newNextState;
        }

        public void SetNextStateToMain() => SetNextState(InstantiateState(mainStateType.stateType));

        public bool CanInterruptState(InterruptPriority interruptPriority)
        {
            EntityState current = nextState ?? state;
            return current == null || current.GetMinimumInterruptPriority() <= interruptPriority;
        }

        public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority)
        {
            if (!CanInterruptState(interruptPriority)) return false;
            SetNextState(newNextState);
            return true;
        }

        public bool HasPendingState() => nextState != null;
    }

    /// <summary>
    /// Here it only holds the machines; the game's NetworkStateMachine also carries their state
    /// changes between the server and the clients.
    /// </summary>
    public class NetworkStateMachine : MonoBehaviour
    {
        public EntityStateMachine[] stateMachines = new EntityStateMachine[0];
    }
}
