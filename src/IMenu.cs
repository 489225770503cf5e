/// <summary>
/// An animated menu; state 0 closed, 1 closing, 2 open, 3 opening.
/// </summary>
public interface IMenu
{
	int GetMenuState();

	void Open();

	void Close();

	void SwitchState(string stateName);
}
