/*
 * Shows one city in a popup and lets the player rename it. SetMapObject binds the city to this
 * popup, to its base class reference and to the transport component, and it must run before
 * UpdatePopup, which reads that reference. UpdatePopup fills in the name, a localized
 * type-and-level label, the people count against the type's maximum and a green or red indicator,
 * then rebuilds the upgrade list from scratch. StartEditMode, ConfirmChanges and DiscardChanges
 * swap between the name label and a text box, and set the shared UIEditMode flag while an edit is
 * open.
 */
using System;
using TMPro;
using UnityEngine;

public class CityMapObjectPopupScript : MapObjectPopup
{	
	[SerializeField, ReadOnly] public CityMapObject CityMapObjectRef;

	public TransportComponentScript TransportComponent;
	public UITabControl TabControl;

	// City Name related
	public TextMeshProUGUI CityNameLabel;
	public TMP_InputField CityNameTextBox;
	public UnityEngine.UI.Button CityNameEditButton;
	public UnityEngine.UI.Button CityNameConfirmButton;
	public UnityEngine.UI.Button CityNameCancelButton;

	// People Count related
	public TextMeshProUGUI CityLevelLabel;
	public TextMeshProUGUI PeopleValueLabel;

	/// <summary>
	/// Holds the name saved by StartEditMode so that DiscardChanges can put the label back.
	/// </summary>
	private string previousCityName;

	// Upgrade related
	public GameObject UpgradeContainer;
	public UnityEngine.UI.Image PeopleIndicator;


	/// <summary>
	/// Maps the city type to a localization key for the type name. Any type not listed here throws,
	/// so a new CityType value needs a case here and in GetCityLevelText.
	/// </summary>
	private string GetCityTypeText()
	{
		switch (this.CityMapObjectRef.CityType)
		{
			case CityType.Level1:
				return "GameScene_CityPopup_CityLevel1";
			case CityType.Level2_WorkerCity:
				return "GameScene_CityPopup_CityLevel2_Workers";
			case CityType.Level2_ScienceCity:
				return "GameScene_CityPopup_CityLevel2_Science";
			case CityType.Level3_WorkerCity_Trade:
				return "GameScene_CityPopup_CityLevel3_Workers_Trade";
			case CityType.Level3_WorkerCity_Industry:
				return "GameScene_CityPopup_CityLevel3_Workers_Industry";
			case CityType.Level3_ScienceCity_Storage:
				return "GameScene_CityPopup_CityLevel3_Science_Storage";
			case CityType.Level3_ScienceCity_Commerce:
				return "GameScene_CityPopup_CityLevel3_Science_Commerce";
			default:
				throw new Exception("City Level \"CityMapObjectRef.Level\" could not be found in function \"GetCityLevelText()\".");
		}
	}

	/// <summary>
	/// Groups city types into level keys: Level1 on its own, both Level2 variants together, and all
	/// four Level3 variants together.
	/// </summary>
	private string GetCityLevelText()
	{
		switch (this.CityMapObjectRef.CityType)
		{
			case CityType.Level1:
				return "GameScene_CityPopup_Level1";
			case CityType.Level2_WorkerCity:
			case CityType.Level2_ScienceCity:
				return "GameScene_CityPopup_Level2";
			case CityType.Level3_WorkerCity_Trade:
			case CityType.Level3_WorkerCity_Industry:
			case CityType.Level3_ScienceCity_Storage:
			case CityType.Level3_ScienceCity_Commerce:
				return "GameScene_CityPopup_Level3";
			default:
				throw new Exception("City Level \"CityMapObjectRef.Level\" could not be found in function \"GetCityTypeText()\".");
		}
	}

	public void SetMapObject(CityMapObject cityMapObject)
	{
		// All three references point at the same city, and the transport component reads its stock
		// from it in UpdatePopup.
		this.CityMapObjectRef = cityMapObject;
		this.MapObjectRef = cityMapObject;
		this.TransportComponent.StockMapObject = cityMapObject;
	}

	public void StartEditMode()
	{
		this.previousCityName = this.CityMapObjectRef.Name;
		this.CityNameTextBox.text = this.CityMapObjectRef.Name;

		// The flag stays raised while the text box is open, and both ConfirmChanges and
		// DiscardChanges clear it.
		GlobalDataController.Instance.UIEditMode = true;

		this.CityNameTextBox.gameObject.SetActive(true);
		this.CityNameLabel.gameObject.SetActive(false);
		this.CityNameEditButton.gameObject.SetActive(false);
		this.CityNameConfirmButton.gameObject.SetActive(true);
		this.CityNameCancelButton.gameObject.SetActive(true);

		// Focuses the box so the player can type straight away.
		this.CityNameTextBox.ActivateInputField();
		this.CityNameTextBox.Select();
	}

	public void ConfirmChanges()
	{
		// The typed text is stored on the city as is.
		this.CityMapObjectRef.Name = this.CityNameTextBox.text;
		this.CityNameLabel.text = this.CityMapObjectRef.Name;

		GlobalDataController.Instance.UIEditMode = false;

		this.CityNameTextBox.gameObject.SetActive(false);
		this.CityNameLabel.gameObject.SetActive(true);
		this.CityNameEditButton.gameObject.SetActive(true);
		this.CityNameConfirmButton.gameObject.SetActive(false);
		this.CityNameCancelButton.gameObject.SetActive(false);
	}

	public void DiscardChanges()
	{
		// Only the label is reset, because the city's Name is written only by ConfirmChanges.
		this.CityNameLabel.text = this.previousCityName;
		GlobalDataController.Instance.UIEditMode = false;

		this.CityNameTextBox.gameObject.SetActive(false);
		this.CityNameLabel.gameObject.SetActive(true);
		this.CityNameEditButton.gameObject.SetActive(true);
		this.CityNameConfirmButton.gameObject.SetActive(false);
		this.CityNameCancelButton.gameObject.SetActive(false);
	}

	public override void UpdatePopup()
	{
		this.CityNameLabel.SetText(this.CityMapObjectRef.Name);
		// The label reads as the localized type, a dash, then the localized level. For example,
		// Level2_ScienceCity gives the science-city text, then " - ", then the level-2 text.
		this.CityLevelLabel.SetText($"{LocalizationManager.Instance.GetLocalizedValue(this.GetCityTypeText())} - " +
			$"{LocalizationManager.Instance.GetLocalizedValue(this.GetCityLevelText())}");
		// Shows current people over the maximum for the current city type, for example "12 / 40"
		// for those values.
		this.PeopleValueLabel.SetText($"{this.CityMapObjectRef.People} / {this.CityMapObjectRef.GetMaxPeopleForCityType()}");

		this.PeopleIndicator.color = this.CityMapObjectRef.PeopleReachedForLevel() ? Color.green : Color.red;

		this.TransportComponent.UpdateStockResources();

		// Destroy all children and list items. We do not reuse them to have common workflow with the production buildings
		foreach (Transform child in this.UpgradeContainer.transform)
		{
			// Destroy takes effect at the end of the frame, so the old items are still children
			// while the new ones are added below.
			Destroy(child.gameObject);
		}

		foreach (CityUpgradeItem upgradeItem in this.CityMapObjectRef.CityUpgrades)
		{
			var itemScript = Instantiate(PrefabController.Instance.UICityUpgradeItem, Vector2.zero, Quaternion.identity, this.UpgradeContainer.transform).GetComponent<CityUpgradeItemScript>();
			// Each item gets a new CityUpgradeItem built from the level and type, so the item
			// script never holds the city's own upgrade instance.
			CityUpgradeItem currentCityUpgradeItem = new CityUpgradeItem(upgradeItem.UpgradeLevel, upgradeItem.UpgradeType);
			itemScript.SetUpgradeItem(currentCityUpgradeItem);
		}
	}
}
