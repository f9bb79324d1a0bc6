/*
 * Shows one resource requested by a city as an icon. The icon springs in from zero scale when
 * enabled and shrinks to zero before it is destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRequestedResource : MonoBehaviour
{
    [Header("Game objects")]
    public CityMapObject CityMapObjectRef;
    public Image ResourceIcon;

    // Animation
    private float animationSpeed = 0.3f;
    public RequestedResourceItem RequestedResourceRef;

    private void OnEnable()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(this.gameObject, Vector3.one, this.animationSpeed).setEaseSpring();
    }

    public void SetResourceIcon(Sprite sprite)
    {
        this.ResourceIcon.sprite = sprite;
    }

    public void RemoveRequestedResourceFromPopup()
    {
        LeanTween.scale(this.gameObject, Vector3.zero, this.animationSpeed)
            .setEase(LeanTweenType.easeOutSine)
            .setOnComplete(() =>
            {
                // Runs once the shrink tween completes. The city's instant popup visibility is
                // updated only when none of its requested resources still references a stock
                // resource item.
                Destroy(this.gameObject);

                if (CityMapObjectRef.RequestedResources.All(r => r.StockResourceItemRef == null))
                {
                    CityMapObjectRef.UpdateInstantPopupVisibility();
                }
            });
    }
}
