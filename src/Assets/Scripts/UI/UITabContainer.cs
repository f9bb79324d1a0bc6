/*
 * Empty marker component for the panel that a tab shows or hides.
 */
using UnityEngine;

public class UITabContainer : MonoBehaviour
{
}
