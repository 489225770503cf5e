/*
 * Handles a button press for a named menu, and ignores it while the assigned menu's IMenu state is
 * below 2. If the top tagged menu is already menuName, it switches that menu to stateName or, if
 * none is set, peels it; otherwise it overlaps the menu, closes exclusiveClose, and then applies
 * stateName if one is set.
 */
using UnityEngine;

public class ButtonToOverlapMenu : DCButtonToAction
{
		public GameObject menu;
		public string menuName;
		public string stateName;
		public string[] exclusiveClose;

		public override void ButtonAct()
		{
				if (menu != null) {
						IMenu imenu = menu.GetComponent<IMenu>();

						if (imenu == null)
								DCLog.Log("menu is not imenu.");
						else if (imenu.GetMenuState() < 2)
								return;
				}

				GameObject hasTagMenu = MenuProvider.GetTopMenuHasTag();

				if (hasTagMenu != null && 
				    hasTagMenu.name == menuName) {
						if (!string.IsNullOrEmpty(stateName)) {
								MenuProvider.Instance.StateChange(menuName, stateName);

						} else {
								MenuProvider.Instance.PeelMenu(menuName);
						}
						
				}

				else {
						MenuProvider.Instance.OverlapMenu(menuName, exclusiveClose);

						if (!string.IsNullOrEmpty(stateName)) {
								MenuProvider.Instance.StateChange(menuName, stateName);
						}						
				}
		}
}
