// Stands in for UnityEngine.Animator, AnimatorStateInfo and StateMachineBehaviour: named states, parameters, timed transitions.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state) { this.state = state; }

		public bool IsName(string name) { return name == state; }
	}

	/// Attached to a state by the host (StandIn.AnimatorState); told when the animator leaves that state.
	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		internal class State
		{
			internal float length;
			internal string next;
			internal StateMachineBehaviour[] behaviours;
		}

		internal Dictionary<string, State> states = new Dictionary<string, State>();
		internal List<(string from, string trigger, string to)> transitions = new List<(string, string, string)>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		HashSet<string> triggers = new HashSet<string>();
		internal string defaultState;
		string current = "";
		float stateTime;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(current); }

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		/// Stays set until a transition declared with StandIn.AnimatorTrigger uses it.
		public void SetTrigger(string name) { triggers.Add(name); }

		public void SetLayerWeight(int layerIndex, float weight) { }

		/// Enters the state (staying in it if it is the current one).
		public void Play(string stateName)
		{
			if (stateName == current) return;
			string left = current;
			current = stateName;
			stateTime = 0;
			if (states.TryGetValue(left, out State s) && s.behaviours != null)
				foreach (StateMachineBehaviour b in s.behaviours)
				{
					try { b.OnStateExit(this, new AnimatorStateInfo(left), 0); }
					catch (System.Exception e) { Engine.LogException(b.GetType().Name + ".OnStateExit", e); }
				}
		}

		/// When enabled again Unity starts over from the default state.
		internal void Restart()
		{
			if (defaultState == null) return;
			current = defaultState;
			stateTime = 0;
		}

		internal void SetDefault(string state)
		{
			defaultState = state;
			current = state;
			stateTime = 0;
		}

		internal override void Tick()
		{
			foreach (var t in transitions)
				if ((t.from == null || t.from == current) && triggers.Remove(t.trigger))
				{
					Play(t.to);
					return;
				}
			if (!states.TryGetValue(current, out State s) || s.length <= 0 || s.next == null) return;
			stateTime += Time.deltaTime;
			if (stateTime >= s.length) Play(s.next);
		}

		internal override void Cloned(Component original)
		{
			var o = (Animator)original;
			states = o.states;
			transitions = o.transitions;
			bools = new Dictionary<string, bool>(o.bools);
			triggers = new HashSet<string>(o.triggers);
		}
	}
}
