// Stand-in for PlayMaker's PlayMakerFSM: a named-state machine whose graph (start state and
// transitions) the scene gives; SendEvent follows a transition from the active state. The graphs'
// actions are not here: the host makes their calls.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	/// <summary>The state the FSM is in until the first transition.</summary>
	public string startState = "";
	/// <summary>The last event sent, whether or not a transition followed it.</summary>
	public string LastEvent;

	string activeState;
	readonly Dictionary<(string, string), string> transitions = new Dictionary<(string, string), string>();

	public string ActiveStateName { get { return activeState ?? startState ?? ""; } }

	/// <summary>From fromState, eventName leads to toState. A null fromState makes a global transition (from any state).</summary>
	public void AddTransition(string fromState, string eventName, string toState)
	{
		transitions[(fromState ?? "", eventName)] = toState;
	}

	public void SetState(string stateName)
	{
		activeState = stateName;
	}

	public void SendEvent(string eventName)
	{
		LastEvent = eventName;
		if (transitions.TryGetValue((ActiveStateName, eventName), out string to) || transitions.TryGetValue(("", eventName), out to))
			SetState(to);
	}
}
