using UnityEngine;

public class FPSRateScript : MonoBehaviour
{
    [ReadOnly]
    public float FPS;

    private void Update()
    {
        if (Time.deltaTime > 0f)
            FPS = 1f / Time.deltaTime;
    }
}
