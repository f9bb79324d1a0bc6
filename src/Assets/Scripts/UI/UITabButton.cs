/*
 * Handles a click on one tab: it finds the UITabItem whose Button is this, greys out every tab and
 * hides its container, then colours this tab and shows its container. Start must run first. It
 * finds the control, stores the sibling index and registers ChooseItem on the Button's click.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITabButton : MonoBehaviour
{
	private int ButtonIndex;
	private Button Button;
	private UITabControl TabControl;
	public string LocalizationKey;
	public Image Icon;

	public void ChooseItem()
	{
		if (TabControl == null)
		{
			return;
		}

		UITabItem item = TabControl.Items.FirstOrDefault(i => i.Button == this);
		if (item == null)
		{
			return;
		}

		// A null key is not equal to string.Empty, so a null key still reaches the localization
		// lookup.
		if (LocalizationKey != string.Empty)
		{
			TabControl.HeaderText?.SetText(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey));
		}

		foreach (var tabItem in TabControl.Items)
		{
			tabItem.Button.GetComponent<Image>().color = GameColors.UITab_ButtonNotSelected;
			tabItem.Button.Icon.color = GameColors.UITab_ButtonIconNotSelected;
			tabItem.Container.gameObject.SetActive(false);
		}
		
		item.Button.GetComponent<Image>().color = GameColors.UITab_ButtonSelected;
		item.Button.Icon.color = GameColors.UITab_ButtonIconSelected;
		item.Container.gameObject.SetActive(true);

		// This is the sibling index, so it matches Items only when Items is in the same order as
		// the buttons in the hierarchy. The setter repaints the buttons again through UpdateTabs
		// before the callback fires.
		TabControl.SelectedTabItemIndex = item.Button.ButtonIndex;

		if (TabControl._onTabChanged != null)
		{
			TabControl._onTabChanged();
		}
	}

	void Start()
	{
		// The search starts at the parent transform and then goes upward.
		TabControl = gameObject.transform.parent.GetComponentInParent<UITabControl>();
		ButtonIndex = gameObject.transform.GetSiblingIndex();
		Button = gameObject.GetComponent<Button>();
		Button.onClick.AddListener(ChooseItem);
	}
}
