using System;

/// <summary>
/// Event holder for game data. Listeners add themselves to OnAction with += and leave with -=;
/// doAction calls them and does nothing when none are listening.
/// </summary>
[Serializable]
public class DCAction
{
	public event Action OnAction;

	public void doAction()
	{
		if (OnAction != null) OnAction();
	}
}

[Serializable]
public class DCAction<T>
{
	public event Action<T> OnAction;

	public void doAction(T arg)
	{
		if (OnAction != null) OnAction(arg);
	}
}

[Serializable]
public class DCAction<T1, T2>
{
	public event Action<T1, T2> OnAction;

	public void doAction(T1 arg1, T2 arg2)
	{
		if (OnAction != null) OnAction(arg1, arg2);
	}
}
