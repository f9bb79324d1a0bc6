/*
 * Serializable pairing of a tab button with the container it reveals.
 */
using System;
using UnityEngine;

[Serializable]
public class UITabItem
{
	public UITabButton Button;
	public UITabContainer Container;
}
