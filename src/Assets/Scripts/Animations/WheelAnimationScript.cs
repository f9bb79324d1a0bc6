/*
 * Turns every wheel in Wheels about this object's up axis once per frame, by wheelSpeed degrees
 * times the world's game speed cast to int.
 */
using System.Linq;
using UnityEngine;

public class WheelAnimationScript : MonoBehaviour
{
    [SerializeField]
    private float wheelSpeed = 1.00f;

    private float progress;

    public GameObject[] Wheels;
    private void Update()
    {
        if (!Wheels.Any())
            return;

        progress = (wheelSpeed * (int)WorldController.Instance.GameSpeed);
        foreach (var wheel in Wheels)
            wheel.transform.Rotate(transform.up, progress);
    }
}
