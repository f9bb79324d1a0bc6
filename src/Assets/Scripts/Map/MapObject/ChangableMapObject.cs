/*
 * Swaps between two models so that exactly one is active: the alternate model when a map object is
 * present, otherwise the default.
 */
using UnityEngine;

public class ChangableMapObject : MonoBehaviour
{
	public GameObject Model_Default;

	public GameObject Model_WithMapObject;

	public void SwitchModel(bool withMapObject)
	{
		if (withMapObject)
		{
			Model_Default.SetActive(value: false);
			Model_WithMapObject.SetActive(value: true);
		}
		else
		{
			Model_Default.SetActive(value: true);
			Model_WithMapObject.SetActive(value: false);
		}
	}
}
