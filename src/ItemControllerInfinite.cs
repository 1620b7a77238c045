/*
 * Passes the row index of each recycled InfiniteScroll row to that row's child Item. After setup,
 * it lets the parent ScrollRect move without bounds so the list never ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{

	public void OnPostSetupItems()
	{
		GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		Item item	= obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemCount);
	}
}
