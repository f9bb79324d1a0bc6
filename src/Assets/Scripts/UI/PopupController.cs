/*
 * Singleton that holds the city, landmark, storage, trade, industry, port, tutorial, options and
 * connection popups. AnyPopupVisible reports whether any of them, apart from the connections
 * popup, is active in the hierarchy. Instance is assigned through Init from Start, so a script
 * that reads it earlier finds it unset unless Init has already been called.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
	public static PopupController Instance;
	
	public CityMapObjectPopupScript CityMapObjectPopupScript;
	public LandmarkMapObjectPopupScript LandmarkMapObjectPopupScript;
	public StorageMapObjectPopupScript StorageMapObjectPopupScript;
	public TradeMapObjectPopupScript TradeMapObjectPopupScript;
	public IndustryMapObjectPopupScript IndustryMapObjectPopupScript;
	public PortMapObjectPopupScript PortMapObjectPopupScript;

	public TutorialPopupScript TutorialPopup;
	public GameObject OptionsMenuPopup;

	public MapObjectConnectionsPopupScript UIMapObjectConnectionPopup;

	public bool AnyPopupVisible()
    {
        return
		CityMapObjectPopupScript.gameObject.activeInHierarchy ||
		LandmarkMapObjectPopupScript.gameObject.activeInHierarchy ||
		StorageMapObjectPopupScript.gameObject.activeInHierarchy ||
		TradeMapObjectPopupScript.gameObject.activeInHierarchy ||
		IndustryMapObjectPopupScript.gameObject.activeInHierarchy ||
		PortMapObjectPopupScript.gameObject.activeInHierarchy ||
		TutorialPopup.gameObject.activeInHierarchy ||
		OptionsMenuPopup.gameObject.activeInHierarchy;
    }

	public void Init()
	{
		Instance = this;
	}

	// Start is called before the first frame update
	void Start()
	{
		Init();
	}
}
