/*
 * Screen-space pin showing a resource icon. Every LateUpdate it moves to the screen projection of
 * a point one world unit above its model, and InitModel places it immediately so it starts in the
 * right spot before the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcePinScript : MonoBehaviour
{
    Vector3 Offset = new Vector3(0, 1, 0);
    public Image ResourceIcon;
    public ResourceModelScript Model;

    void UpdatePosition()
    {
        transform.position = Camera.main.WorldToScreenPoint(Model.transform.position + Offset);
    }
    
    public void SetResourceIcon(Sprite sprite)
    {
        ResourceIcon.sprite = sprite;
    }

    public void InitModel(ResourceModelScript model)
    {
        Model = model;
        UpdatePosition();
    }

    void LateUpdate()
    {
        UpdatePosition();
    }
}
