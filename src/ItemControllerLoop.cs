/*
 * After setup it makes the parent ScrollRect unrestricted and sets isSetuped. OnUpdateItem hands
 * the index to the row's child Item only while that flag is still false, and this class registers
 * no listener itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup
{
	private bool				isSetuped;

	public void OnPostSetupItems()
	{
		GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
		isSetuped	= true;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		if(isSetuped)
		{
			return;
		}

		Item item	= obj.GetComponentInChildren<Item>();
		item.UpdateItem(itemCount);
	}
}
