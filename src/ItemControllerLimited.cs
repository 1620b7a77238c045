/*
 * Limits the InfiniteScroll list to max rows. After setup it sizes the content to fit exactly
 * those rows, and it hides recycled rows whose index falls outside 0 to max-1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{

	[SerializeField, Range(1, 999)]
	private int max = 30;

	public void OnPostSetupItems()
	{
		var infs	= GetComponent<InfiniteScroll>();
		infs.onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;

		// contentのサイズはItemsの数に依存
		var thisRectTransform = GetComponent<RectTransform>();
		var sizeDelta = thisRectTransform.sizeDelta;
		// Example: with ItemScale 100 and max 30 the content height becomes 3000, so the Elastic
		// ScrollRect springs back after the last row.
		sizeDelta.y = infs.ItemScale * max;
		thisRectTransform.sizeDelta = sizeDelta;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		// Rows scrolled above the first index or past the last one are hidden instead of receiving
		// data.
		if (itemCount < 0 || itemCount >= max)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			Item item	= obj.GetComponentInChildren<Item>();
			item.UpdateItem(itemCount);
		}
	}
}
