using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the scene's menus by object name (the menus list first, then its children) and keeps
/// the order they were opened in, so the last overlapped menu is on top.
/// </summary>
public class MenuProvider : MonoBehaviour {

	public static MenuProvider Instance;

	public GameObject[] menus;

	private List<GameObject> openStack = new List<GameObject>();

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// The menu object of that name with an IMenu on it, or null; inactive menus are found too.
	/// </summary>
	public GameObject GetMenu(string menuName) {
		for (int i = 0; i < menus.Length; i++) {
			if (menus[i] != null && menus[i].name == menuName)
				return menus[i];
		}
		return FindMenu(transform, menuName);
	}

	GameObject FindMenu(Transform parent, string menuName) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == menuName && child.GetComponent<IMenu>() != null)
				return child.gameObject;

			GameObject found = FindMenu(child, menuName);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Closes the menus named in exclusiveClose, then opens the menu on top of the others.
	/// </summary>
	public void OverlapMenu(string menuName, params string[] exclusiveClose) {
		if (exclusiveClose != null) {
			for (int i = 0; i < exclusiveClose.Length; i++) {
				if (exclusiveClose[i] != menuName)
					PeelMenu(exclusiveClose[i]);
			}
		}

		GameObject menu = GetMenu(menuName);
		if (menu == null) {
			DCLog.Log("no menu : " + menuName);
			return;
		}

		openStack.Remove(menu);
		openStack.Add(menu);
		menu.GetComponent<IMenu>().Open();
	}

	/// <summary>
	/// Closes the menu and takes it off the open order.
	/// </summary>
	public void PeelMenu(string menuName) {
		GameObject menu = GetMenu(menuName);
		if (menu == null)
			return;

		openStack.Remove(menu);
		menu.GetComponent<IMenu>().Close();
	}

	public void StateChange(string menuName, string stateName) {
		GameObject menu = GetMenu(menuName);
		if (menu != null)
			menu.GetComponent<IMenu>().SwitchState(stateName);
	}

	/// <summary>
	/// The most recently overlapped menu that is still open (or opening) and carries a tag other
	/// than Untagged; null when there is none.
	/// </summary>
	public static GameObject GetTopMenuHasTag() {
		if (Instance == null)
			return null;

		List<GameObject> stack = Instance.openStack;
		for (int i = stack.Count - 1; i >= 0; i--) {
			GameObject menu = stack[i];
			// Menus destroyed or closed by other means drop out of the order here.
			if (menu == null || menu.GetComponent<IMenu>().GetMenuState() < 2) {
				stack.RemoveAt(i);
				continue;
			}

			if (!string.IsNullOrEmpty(menu.tag) && menu.tag != "Untagged")
				return menu;
		}
		return null;
	}
}
