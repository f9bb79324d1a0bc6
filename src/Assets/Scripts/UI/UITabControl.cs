/*
 * Holds the tab entries, the header text and the tab-changed callback. Setting
 * SelectedTabItemIndex repaints every tab button in default colours, then paints the selected one
 * in selected colours. Icons that are null are skipped.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITabControl : MonoBehaviour
{
	public List<UITabItem> Items = new List<UITabItem>();
	public TextMeshProUGUI HeaderText;
	private int selectedTabItemIndex;

	public OnTabChanged _onTabChanged;

	public delegate void OnTabChanged();

	public int SelectedTabItemIndex
	{
		get
		{
			return selectedTabItemIndex;
		}
		set
		{
			selectedTabItemIndex = value;
			UpdateTabs();
		}
	}

	private void UpdateTabs()
	{
		foreach (var item in Items)
		{
			item.Button.GetComponent<Image>().color = GameColors.UIBuildButtonColor_Default;
			if (item.Button.Icon != null)
			{
				item.Button.Icon.color = GameColors.UIBuildButtonColorIcon_Default;
			}
		}

		// An out-of-range index, such as -1 or Items.Count, leaves every tab in its default
		// colour.
		if (SelectedTabItemIndex < 0 || SelectedTabItemIndex >= Items.Count)
		{
			return;
		}

		Items[SelectedTabItemIndex].Button.GetComponent<Image>().color = GameColors.UIBuildButtonColor_Selected;
		if (Items[SelectedTabItemIndex].Button.Icon != null)
		{
			Items[SelectedTabItemIndex].Button.Icon.color = GameColors.UIBuildButtonColorIcon_Select;
		}
	}
}
