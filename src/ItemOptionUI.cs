/*
 * Shows one ItemOption. Init stores it and refreshes the view, which sets the state tab to 0 when
 * there is no option or its type is None, and to 1 otherwise. For a set option it takes the sprite
 * and description key from ItemOptionStatic.dict by option type.
 */
using UnityEngine;

public class ItemOptionUI : MonoBehaviour
{
	public DCTab stateTab;
	public SpriteRenderer optionImage;
	public TextMesh optionValueText;
	public TextMesh optionDescText;
	public UnityEngine.UI.Text optionDescTextUI;
	private ItemOption itemOption;

	public void Init (ItemOption itemOption)
	{
		this.itemOption = itemOption;
		UpdateUI ();
	}

	private void UpdateUI ()
	{
		if (itemOption == null || itemOption.optionType == ItemOption.OptionType.None) {
			stateTab.TabSelect (0);
		} else {
			stateTab.TabSelect (1);

			optionImage.sprite = ItemOptionStatic.dict [itemOption.optionType].showcaseSprite;

			// WindPierce shows a plain metre value with "-" before positives, so 3 gives "-3m".
			// Other types show a whole percent with "+" before positives, so 0.15 gives "+15%".
			if (itemOption.optionType == ItemOption.OptionType.WindPierce)
				optionValueText.text = string.Format ("{0}{1}m", itemOption.optionValue > 0 ? "-" : string.Empty, itemOption.optionValue);
			else				
				optionValueText.text = string.Format ("{0}{1:P0}", itemOption.optionValue > 0 ? "+" : string.Empty, itemOption.optionValue);

			// Either text target may be unassigned, and only the ones that are present are filled.
			if (optionDescText != null) 
				optionDescText.text = Localization.Get (ItemOptionStatic.dict [itemOption.optionType].descString);

			if (optionDescTextUI != null)
				optionDescTextUI.text = Localization.Get (ItemOptionStatic.dict [itemOption.optionType].descString);
		}
	}
}
