using UnityEngine;

/// <summary>
/// Shows one of its tabs at a time.
/// </summary>
public class DCTab : MonoBehaviour {

	public GameObject[] tabs;

	/// <summary>
	/// Shows tab i and hides the others; an index outside the tabs, such as -1, hides them all.
	/// </summary>
	public void TabSelect(int i) {
		for (int t = 0; t < tabs.Length; t++) {
			if (tabs[t] != null)
				tabs[t].SetActive(t == i);
		}
	}
}
