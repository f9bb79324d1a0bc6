/*
 * Storage popup whose only content is the transport component's stock view. SetMapObject wires the
 * storage into the base class and the transport component. LateUpdate runs the base positioning,
 * then overwrites it, clamping the popup between the screen edges and the top and bottom
 * information areas using the rect sizes without the canvas scale factor.
 */
using UnityEngine;

public class StorageMapObjectPopupScript : MapObjectPopup
{
    [ReadOnly]
    public StorageMapObject StorageMapObjectRef;

    public TransportComponentScript TransportComponent;


    public void SetMapObject(StorageMapObject storageMapObject)
    {
        StorageMapObjectRef = storageMapObject;        
        MapObjectRef = storageMapObject;
        TransportComponent.StockMapObject = storageMapObject;
    }

    public override void UpdatePopup()
    {
        TransportComponent.UpdateStockResources();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (StorageMapObjectRef == null || StorageMapObjectRef.PopupPlaceholder == null)
        {
            return;
        }

        CanvasGroup.alpha = StorageMapObjectRef.IsVisibleOnMap ? 1 : 0;

        var pos = Camera.main.WorldToScreenPoint(StorageMapObjectRef.PopupPlaceholder.transform.position);
        var rect = ((RectTransform)transform).rect;

        // Example: a 400-wide rect on a 1920-wide screen keeps x between 200 and 1720.
        transform.position = new Vector3(
            Mathf.Max(rect.width / 2f, Mathf.Min(pos.x, Screen.width - rect.width / 2f)),
            Mathf.Max(rect.height / 2f + (UIController.Instance.UIInformationBottomAreaContainer.transform as RectTransform).rect.height, Mathf.Min(pos.y, Screen.height - rect.height / 2f - (UIController.Instance.UIInformationTopAreaContainer.transform as RectTransform).rect.height)),
            0);
    }
}
