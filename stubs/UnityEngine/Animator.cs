// Stand-in for Unity's Animator, its controller and clip assets: parameters, states that the scene adds
// with a length, their StateMachineBehaviours and timed clip events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Component
    {
        public class State
        {
            public string name;
            public float length;
            public StateMachineBehaviour[] behaviours;
            public List<(float time, Action action)> events = new List<(float, Action)>();

            // クリップのイベント：状態に入ってtime秒後に呼ぶ
            public State At(float time, Action action)
            {
                events.Add((time, action));
                return this;
            }
        }

        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly List<State> states = new List<State>();
        float stateTime;

        public State current { get; private set; }

        // 最初に加えた状態がデフォルト
        public State AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            State state = new State { name = name, length = length, behaviours = behaviours };
            states.Add(state);
            return state;
        }

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => (int)parameters.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);

        // 1フレーム：状態の更新とイベント、それから遷移
        internal void Tick()
        {
            if (current == null) Enter(states[0]);
            float before = stateTime;
            stateTime += Time.deltaTime;
            foreach (StateMachineBehaviour b in current.behaviours) Engine.Try(() => b.OnStateUpdate(this, default, 0));
            foreach (var e in current.events.Where(e => e.time > before && e.time <= stateTime).ToArray()) Engine.Try(e.action);
            // Unlike Unity, where transitions come from the controller asset, here a trigger named
            // after a state enters that state. The first state leaves for any state whose
            // same-named bool is set, and the other states return to the first state after their
            // length.
            State next = states.FirstOrDefault(s => triggers.Contains(s.name));
            if (next != null) triggers.Remove(next.name);
            else if (current == states[0]) next = states.FirstOrDefault(s => s != current && GetBool(s.name));
            else if (stateTime >= current.length) next = states[0];
            if (next == null) return;
            foreach (StateMachineBehaviour b in current.behaviours) Engine.Try(() => b.OnStateExit(this, default, 0));
            Enter(next);
        }

        void Enter(State state)
        {
            current = state;
            stateTime = 0;
            foreach (StateMachineBehaviour b in state.behaviours) Engine.Try(() => b.OnStateEnter(this, default, 0));
        }
    }
}
