/*
 * Links a beach prefab to its renderer and to the side layout that sets material slots.
 */
using UnityEngine;

public class BeachHexTileModel : MonoBehaviour {
    public MeshRenderer Mesh;
    
    public BeachSideType BeachSideType;
}
