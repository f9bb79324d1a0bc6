/*
 * Screen-space icon that follows a city on the map and offers its upgrade choices.
 * OnUpgradeCityClick clears the card container and builds two upgrade cards based on the city's
 * current type. Each card's click is wired to a handler that names the target type. It then pauses
 * the game, blocks camera and key input, hides connections and shows the container. A click on a
 * card upgrades the city after the end of the frame and then clears UIController's
 * SelectedComponent.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UIUpgradeCityIconScript : MonoBehaviour
{
    public CityMapObject CityMapObjectRef; 
    
    /// <summary>
    /// WaitForEndOfFrame moves the upgrade out of the card's click callback to after the frame is
    /// rendered. SelectedComponent is cleared only after UpgradeCity returns.
    /// </summary>
    private IEnumerator DelayedUpgradeAndResetSelectedComponent(CityType cityType)
    {
        yield return new WaitForEndOfFrame();
        CityMapObjectRef.UpgradeCity(cityType);
        UIController.Instance.SelectedComponent = null;
    }

    /// <summary>
    /// Each of these handlers fixes one target CityType. They are attached as card listeners in
    /// OnUpgradeCityClick.
    /// </summary>
    private void OnUpgradeWorkerCity()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level2_WorkerCity));
    }

    private void OnUpgradeLevel3_WorkerCity_Trade()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level3_WorkerCity_Trade));
    }

    private void OnUpgradeLevel3_WorkerCity_Industry()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level3_WorkerCity_Industry));
    }

    private void OnUpgradeScienceCity()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level2_ScienceCity));
    }

    private void OnUpgradeLevel3_ScienceCity_Storage()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level3_ScienceCity_Storage));
    }

    private void OnUpgradeLevel3_ScienceCity_Commerce()
    {
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(CityType.Level3_ScienceCity_Commerce));
    }

    public void OnUpgradeCityClick()
    {
        //Clear elements
        foreach (Transform item in UIController.Instance.UpgradeCardContainerItems.transform)
        {
            GameObject itemGameObject = item.gameObject;
            var itemComponent = itemGameObject.GetComponent<CityUpgradeCardScript>();
            // Destroy only takes effect later in the frame, so a card being destroyed still exists
            // until then. Removing its listeners first means it can no longer start an upgrade.
            // Because removal is deferred, the children also stay in place while this loop walks
            // them.
            itemComponent.Button.OnClick.OnTrigger.Event.RemoveAllListeners();
            
            Destroy(itemGameObject);  
        }        
        
        switch (CityMapObjectRef.CityType)
        {
            // A Level1 city gets two cards: one upgrades to Level2_WorkerCity, the other to
            // Level2_ScienceCity.
            case CityType.Level1:
                // Worker City
                var workerCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                workerCity.SetCityUpgradeType(CityUpgradeLevel.WorkerCity);
                workerCity.AddItem(UpgradeType.ResourceRequest5);
                workerCity.AddItem(UpgradeType.TradeProductionSpeed10);
                workerCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeWorkerCity);

                //Science City
                var scienceCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                scienceCity.SetCityUpgradeType(CityUpgradeLevel.ScienceCity);
                scienceCity.AddItem(UpgradeType.ResourceRequest10);
                scienceCity.AddItem(UpgradeType.Growth10);
                scienceCity.AddItem(UpgradeType.Knowledge10);
                scienceCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeScienceCity);
                break;
            // A Level2 worker city gets two cards, one for Level3_WorkerCity_Trade and one for
            // Level3_WorkerCity_Industry.
            case CityType.Level2_WorkerCity:
                //Upgrade to Level 3 Trade City
                var tradeCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                tradeCity.SetCityUpgradeType(CityUpgradeLevel.TradeCity);
                tradeCity.AddItem(UpgradeType.ResourceRequest20);
                tradeCity.AddItem(UpgradeType.TradeProductionSpeed20);
                tradeCity.AddItem(UpgradeType.TransportSpeed20);
                tradeCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeLevel3_WorkerCity_Trade);

                //Upgrade to Level 3 Industry City
                var industryCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                industryCity.SetCityUpgradeType(CityUpgradeLevel.IndustryCity);
                industryCity.AddItem(UpgradeType.ResourceRequest20);
                industryCity.AddItem(UpgradeType.IndustryProductionSpeed15);
                industryCity.AddItem(UpgradeType.TransportSpeed25);
                industryCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeLevel3_WorkerCity_Industry);
                break;
            // A Level2 science city gets two cards, one for Level3_ScienceCity_Storage and one for
            // Level3_ScienceCity_Commerce.
            case CityType.Level2_ScienceCity:
                //Upgrade to Level 3 Storage City
                var storageCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                storageCity.SetCityUpgradeType(CityUpgradeLevel.StorageCity);
                storageCity.AddItem(UpgradeType.ResourceRequest25);
                storageCity.AddItem(UpgradeType.Growth15);
                storageCity.AddItem(UpgradeType.Knowledge25);
                storageCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeLevel3_ScienceCity_Storage);

                //Upgrade to Level 3 Commerce City
                var commerceCity = Instantiate(PrefabController.Instance.UICityUpgradeCard, Vector2.zero, Quaternion.identity, UIController.Instance.UpgradeCardContainerItems.transform).GetComponent<CityUpgradeCardScript>();
                commerceCity.SetCityUpgradeType(CityUpgradeLevel.CommerceCity);
                commerceCity.AddItem(UpgradeType.ResourceRequest25);
                commerceCity.AddItem(UpgradeType.Growth20);
                commerceCity.AddItem(UpgradeType.Knowledge20);
                commerceCity.Button.OnClick.OnTrigger.Event.AddListener(OnUpgradeLevel3_ScienceCity_Commerce);
                break;
            default:
                // The throw comes after the old cards were scheduled for destruction but before
                // any pausing or input blocking. The container then ends up empty and the game
                // state is unchanged.
                throw new System.Exception("Level 3 buildings can not be upgraded!");
        }

        
        //Set game to pause
        InputController.Instance.IsInPauseMode = WorldController.Instance.GameSpeed == GameSpeed.Pause;
        // The previous line reads GameSpeed before this call sets it to Pause. In the other order,
        // IsInPauseMode would always be true.
        WorldController.Instance.SetGameSpeed(GameSpeed.Pause, false);

        // Camera and key input stay blocked while the card container is open. Nothing in this
        // class clears these flags.
        GlobalDataController.Instance.BlockCameraInteractions = true;
        GlobalDataController.Instance.BlockKeyInteractions = true;

        //Make other connections invisible
        WorldController.Instance.HideAllConnections();
        
        //show upgrade card container
        UIController.Instance.UpgradeCardContainer.SetActive(true);
    }

    private void Update()
    {
        // Until a city is assigned, the icon is not moved.
        if (CityMapObjectRef == null) return;
        // Each frame the icon is placed at the screen point of the city's IconPlaceholder. It is
        // lifted by one world unit (Vector3.up) while RequestedResources has any entries.
        transform.position = Camera.main.WorldToScreenPoint(CityMapObjectRef.IconPlaceholder.transform.position + 
            (CityMapObjectRef.RequestedResources.Any() ? Vector3.up : Vector3.zero));
    }
}
