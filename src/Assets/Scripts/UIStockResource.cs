/*
 * A clickable stock slot that shows a resource icon, a counter and optional point costs. Its look
 * depends on Enabled and on whether Count has reached the stock's MaxStockResourceAmount. Pointer
 * events are passed to four delegates, split by mouse button and by down versus click, and are
 * ignored while Enabled is false. UpdateItemCounter sets Count and the counter text, then
 * SetFullState picks Full, Default or Inactive for SetItemColor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UIStockResource : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
	[Header("Game Objects")]
	public GameObject ResourceIcon;
	public Image ResourceContainer; 
	public GameObject ResourceCounter;
	public GameObject ResourceStorageIndicator;
	public PointsCostsScript PointsCostsScript;

	[Header("Properties")]
	public bool Enabled = true;

	[ReadOnly]
	public int Count;

	public bool UpdatePositionInWorld;
	public bool ShowCounterOnEmpty;
	public bool ShowColorInCounter;

	[ReadOnly]
	public ResourceType ResourceType; //The active resource type

	public StockMapObject StockMapObjectRef; //Which stock this UI belongs to

	public void OnPointerClick(PointerEventData eventData) 
	{
        if (!Enabled)
        {
			return;
        }

		// The button is read from Input for this frame, not from eventData. The choose sound plays
		// only when a left-click handler is set.
		if (Input.GetMouseButtonUp(0) && _onMouseButtonLeftClick != null)
		{
			_onMouseButtonLeftClick(this);
			SoundController.Instance.PlaySound(SoundController.Instance.ChooseResource);
		}
		
		if (Input.GetMouseButtonUp(1) && _onMouseButtonRightClick != null)
		{
			_onMouseButtonRightClick(this);
		}
	}

	public void OnPointerDown(PointerEventData eventData) 
	{
		if (!Enabled)
		{
			return;
		}

		// As in OnPointerClick, the buttons are checked through Input; a press of both buttons can
		// call both handlers.
		if (Input.GetMouseButtonDown(0) && _onMouseButtonLeftDown != null)
		{
			_onMouseButtonLeftDown(this);
		}
		
		if (Input.GetMouseButtonDown(1) && _onMouseButtonRightDown != null)
		{
			_onMouseButtonRightDown(this);
		}
	}

	//Possible ITem colors
	private void SetItemColor(CityMapObjectColor color)
	{
		// When ShowColorInCounter is false, the counter always uses the full colour and the slot
		// background shows the state. When it is true, the color argument is ignored and only the
		// counter changes. For example, Count 3 with a maximum of 5 gives the empty colour, and 5
		// of 5 gives the full colour.
		if (!ShowColorInCounter)
		{
			ResourceCounter.GetComponent<Image>().color = GameColors.ResourceCounterFull;

			switch (color)
			{
				case CityMapObjectColor.Default:
					ResourceContainer.sprite = PrefabController.Instance.UISlotDefault;
					ResourceContainer.color = GameColors.SlotItemBackgroundActive;
					break;
				case CityMapObjectColor.Inactive:
					ResourceContainer.sprite = PrefabController.Instance.UISlotDisabled;
					ResourceContainer.color = GameColors.SlotItemBackgroundActive;
					break;
				// Full keeps the default sprite but uses the inactive background colour.
				case CityMapObjectColor.Full:
					ResourceContainer.sprite = PrefabController.Instance.UISlotDefault;
					ResourceContainer.color = GameColors.SlotItemBackgroundInactive;
					break;
			}
		} else 
		{
			ResourceCounter.GetComponent<Image>().color = (Count < StockMapObjectRef.MaxStockResourceAmount
				? GameColors.ResourceCounterEmpty
				: GameColors.ResourceCounterFull);
		}
	}

	//Set point costs enabled - when this item is active
	private void SetPointCostsEnabled(bool state)
	{
		PointsCostsScript.gameObject.SetActive(state);
		// When costs are shown, the icon's bottom is set to 15; when hidden, it is set to 5.
		if (state)
		{
			Helper.SetBottom((RectTransform)ResourceIcon.transform, 15);
		}
		else
		{
			Helper.SetBottom((RectTransform)ResourceIcon.transform, 5);
		}
	}

	private void SetFullState(bool isFull)
	{
		// Full takes priority over Enabled, so a disabled slot at its maximum still shows Full.
		SetItemColor(isFull ? CityMapObjectColor.Full : (Enabled ? CityMapObjectColor.Default : CityMapObjectColor.Inactive));
	}

	public virtual void SetResource(ResourceType resourceType)
	{
		ResourceType = resourceType;
		SetResourceIcon(resourceType);
	}

	public virtual void SetResourceIcon(ResourceType resourceType, bool transparent = false)
	{
		var sprite = Helper.GetResourceSprite(resourceType);
		SetResourceIcon(sprite, transparent);
	}

	public virtual void SetResourceIcon(Sprite sprite, bool transparent)
	{
		// A null sprite hides the icon. The transparent flag only picks between the two icon
		// colours.
		ResourceIcon.gameObject.SetActive(sprite != null);
		Image icon = ResourceIcon.GetComponent<Image>();
		icon.sprite = sprite;
		icon.color = transparent ? GameColors.ResourceImageTransparent : GameColors.ResourceImageAvailable;
	}

	public void SetEnabled(bool state)
	{
		Enabled = state;
		// SetEnabled ignores fullness. Re-enabling a full slot shows Default until the next
		// UpdateItemCounter call.
		SetItemColor(state ? CityMapObjectColor.Default : CityMapObjectColor.Inactive);
	}

	public void UpdateItemCounter(int count)
	{
		Count = count;
		ResourceCounter.GetComponentInChildren<TextMeshProUGUI>().SetText(count.ToString());
		// A count of 0 hides the counter unless ShowCounterOnEmpty is set. The fullness check
		// still runs either way, and it needs StockMapObjectRef.
		ResourceCounter.SetActive(count > 0 || ShowCounterOnEmpty);
		SetFullState(count >= StockMapObjectRef.MaxStockResourceAmount);
	}
	
	public void SetPointCosts(bool state)
	{
		SetPointCostsEnabled(state);
	}

	public void SetPointCosts(int costs, bool state = true)
	{
		// The cost value is set before visibility changes, so it is already current when the costs
		// appear.
		PointsCostsScript.SetCosts(costs);
		SetPointCostsEnabled(state);
	}

	/// <summary>
	/// Delegates
	/// </summary>
	public delegate void OnMouseButtonLeftClick(UIStockResource resource);
	public delegate void OnMouseButtonLeftDown(UIStockResource resource);
	public delegate void OnMouseButtonRightClick(UIStockResource resource);
	public delegate void OnMouseButtonRightDown(UIStockResource resource);

	/// <summary>
	/// Event Handlers
	/// </summary>
	public OnMouseButtonLeftClick _onMouseButtonLeftClick;
	public OnMouseButtonRightClick _onMouseButtonRightClick;
	public OnMouseButtonLeftDown _onMouseButtonLeftDown;
	public OnMouseButtonRightDown _onMouseButtonRightDown;

	private void LateUpdate()
	{
		// LateUpdate runs after every Update in the frame, so the slot follows the stock's
		// placeholder after it has moved. The slot stays where it is when there is no stock or
		// UpdatePositionInWorld is off.
		if (StockMapObjectRef == null || !UpdatePositionInWorld) return;
		transform.position = Camera.main.WorldToScreenPoint(StockMapObjectRef.IconPlaceholder.transform.position);
	}
}
