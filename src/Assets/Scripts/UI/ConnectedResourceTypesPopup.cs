using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConnectedResourceTypesPopup : MapObjectPopup
{
	/// <summary>
	/// Restarts the pop-in from zero scale every time the popup is shown. Cancelling first stops an
	/// unfinished tween from fighting the new one.
	/// </summary>
	void OnEnable()
	{
		// Disable all animations
		this.IsAnimating = false;
		LeanTween.cancel(this.gameObject);
		this.transform.localScale = Vector3.zero;

		LeanTween.alpha(this.gameObject, 1, 0.2f);
		LeanTween.scale(this.gameObject, Vector3.one, 0.2f)
			.setEase(LeanTweenType.easeInBounce);
	}

    public override void UpdatePopup()
    {

    }

    /// <summary>
    /// Keeps one indicator per GlobalResources entry, in that order, then appends connected
    /// resources outside that set. Existing indicators are reused and moved by sibling index.
    /// </summary>
    public void UpdateResources(List<ConnectedResourceType> resourceTypes)
	{
		// Remove all ResourceWithIndicators which are not present in the list anymore
		foreach (ResourceWithIndicatorScript r in this.GetComponentsInChildren<ResourceWithIndicatorScript>().Where(r => !resourceTypes.Any(rt => rt.ResourceType == r.ConnectedResourceType.ResourceType)))
		{
			// DestroyImmediate removes the child before the lookups below. With Destroy it would
			// still be found until the end of the frame.
			DestroyImmediate(r.gameObject);
		}


		// Traverse Resources of WorldController and check if they are in the resourcetypes list
		for (int i = 0; i < WorldController.Instance.GlobalResources.Count; i++)
		{
			var singleRequestedResourceType = WorldController.Instance.GlobalResources.ElementAt(i);
			ResourceWithIndicatorScript rs = this.transform.GetComponentsInChildren<ResourceWithIndicatorScript>().FirstOrDefault(r => r.ConnectedResourceType.ResourceType == singleRequestedResourceType.Key);

			if (rs == null)
			{
				rs = Object.Instantiate(PrefabController.Instance.UIResourceWithIndicator, Vector3.zero, Quaternion.identity, this.transform).GetComponent<ResourceWithIndicatorScript>();
			}
			else
			{
				// Keeps the indicator's position equal to its index in GlobalResources.
				rs.gameObject.transform.SetSiblingIndex(i);
			}

			// Is Level 1 Resouce?
			var level = Helper.GetResourceLevel(singleRequestedResourceType.Key);
			switch (level)
			{
				case ResourceLevel.Level1:
				{
					// Is Level 1 Resource in resourceTypes list?
					ConnectedResourceType r = resourceTypes.FirstOrDefault(rt => rt.ResourceType == singleRequestedResourceType.Key);
					if (r != null)
					{
						// Set as resource with the paramter from resourceTypes
						rs.SetResource(r);
					}
					else
					{
						// Set as resource with NotConnected state
						rs.SetResource(new ConnectedResourceType(singleRequestedResourceType.Key, ResourceConnectionState.NotConnected, this.MapObjectRef));
					}

					rs.SetConnectedHexTile(true);
						
					break;
				}
					
				case ResourceLevel.Level2:
					// Is there a connected industry which belongs to the resource?
					if ((IndustryMapObject)resourceTypes.Where(r => r.MapObject is IndustryMapObject).Select(r => r.MapObject).FirstOrDefault() != null)
					{
						// Set as ResourceConnectionState.IndirectlyConnected
						rs.SetResource(new ConnectedResourceType(singleRequestedResourceType.Key, ResourceConnectionState.IndirectlyConnected, this.MapObjectRef));
					}
					else
					{
						// Set as ResourceConnectionState.NotConnected
						rs.SetResource(new ConnectedResourceType(singleRequestedResourceType.Key, ResourceConnectionState.NotConnected, this.MapObjectRef));
					}

					rs.SetConnectedHexTile(true);
					
					break;
				case ResourceLevel.Level3:
				{
					// Is there a connected industry which belongs to the resource?
					IndustryMapObject industry = (IndustryMapObject)resourceTypes.Where(r => r.MapObject is IndustryMapObject).Select(r => r.MapObject).FirstOrDefault();
					// A Level3 resource needs a connected industry of at least Level2.
					if (industry != null && industry.ResourceLevel >= ResourceLevel.Level2)
					{
						// Set as ResourceConnectionState.IndirectlyConnected
						rs.SetResource(new ConnectedResourceType(singleRequestedResourceType.Key, ResourceConnectionState.IndirectlyConnected, this.MapObjectRef));
					}
					else
					{
						// Set as ResourceConnectionState.NotConnected
						rs.SetResource(new ConnectedResourceType(singleRequestedResourceType.Key, ResourceConnectionState.NotConnected, this.MapObjectRef));
					}

					rs.SetConnectedHexTile(true);
					break;
				}
			}
		}

		// 2. Check for all resources of resourceTypes, if they are in WorldController Global Resources, if not append it as hide
		var sortedRessourceTypes = resourceTypes.Where(rt => rt.ResourceType != ResourceType.None && !WorldController.Instance.GlobalResources.ContainsKey(rt.ResourceType)).OrderByDescending(rt => rt.ResourceConnectionState).ThenBy(rt => rt.ResourceType);

		for (int i = 0; i < sortedRessourceTypes.Count(); i++)
		{
			ConnectedResourceType singleResourceType = sortedRessourceTypes.ElementAt(i);
			ResourceWithIndicatorScript rs = this.transform.GetComponentsInChildren<ResourceWithIndicatorScript>().FirstOrDefault(r => r.ConnectedResourceType.ResourceType == singleResourceType.ResourceType);

			if (rs == null)
			{
				rs = Object.Instantiate(PrefabController.Instance.UIResourceWithIndicator, Vector3.zero, Quaternion.identity, this.transform).GetComponent<ResourceWithIndicatorScript>();
			}
			else
			{
				// Goes after all global indicators, e.g. with 5 global resources the first extra
				// indicator gets index 5.
				rs.gameObject.transform.SetSiblingIndex(WorldController.Instance.GlobalResources.Count + i);
			}

			rs.SetResource(singleResourceType, false);
			rs.SetConnectedHexTile(true, false);
		}
	}

	public override void LateUpdate()
	{
		if (this.MapObjectRef == null || this.IsAnimating)
		{ 
			return;
        }

		// Follows the map object's placeholder every frame, converted to screen space.
		this.transform.position = Camera.main.WorldToScreenPoint(this.MapObjectRef.PopupPlaceholder.transform.position);

		// Only show if fully visible from the camera
		this.CanvasGroup.alpha = ((RectTransform)this.transform).IsFullyVisibleFrom(Camera.main) ? 1 : 0;
	}
}
