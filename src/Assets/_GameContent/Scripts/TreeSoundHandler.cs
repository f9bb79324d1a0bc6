using UnityEngine;

public class TreeSoundHandler : MonoBehaviour
{
    [ReadOnly]
    public TreeScript TreeScript;
}
