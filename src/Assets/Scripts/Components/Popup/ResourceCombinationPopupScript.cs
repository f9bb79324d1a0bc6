/*
 * Popup that, on Start, spawns one combination item under ResourceContainer for each
 * ResourceGroupType except None; closing it hides it and clears the UI selection. Start runs once
 * per instance, so the items are built on first activation and are not rebuilt on later openings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResourceCombinationPopupScript : MonoBehaviour
{
    public GameObject ResourceContainer;

    public void ClosePopup()
    {
        gameObject.SetActive(false);
        UIController.Instance.SelectedComponent = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        foreach (var resourceGroupType in (ResourceGroupType[])Enum.GetValues(typeof(ResourceGroupType)))
        {
            if (resourceGroupType != ResourceGroupType.None)
            {
                Instantiate(PrefabController.Instance.UIResourceCombinationItem, Vector3.zero, Quaternion.identity, ResourceContainer.transform).GetComponent<ResourceCombinationScript>().SetResourceGroup(resourceGroupType);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
