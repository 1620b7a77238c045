// Stand-in for the uGUI InfiniteScroll list: it makes its rows from an item prefab and hands each
// row its item number through the setups on its object, then tells them the rows are set up; as
// the content scrolls past a row's size it moves the row that left to the other end and announces
// its new number through onUpdateItem.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
	void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : UIBehaviour
{
	public class OnItemPositionChange : UnityEvent<int, GameObject> { }

	public RectTransform itemBase;
	public int instantiateItemCount = 9;
	public float ItemScale = 100f;
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	readonly LinkedList<RectTransform> items = new LinkedList<RectTransform>();
	RectTransform content;
	float lastPosition;
	int currentItemNo;

	void Start()
	{
		content = (RectTransform)transform;
		itemBase.gameObject.SetActive(false);
		for (int i = 0; i < instantiateItemCount; i++)
		{
			var item = Instantiate(itemBase, transform);
			item.name = itemBase.name + i;
			item.anchoredPosition = new Vector2(0f, -ItemScale * i);
			item.gameObject.SetActive(true);
			items.AddLast(item);
		}
		var setups = GetComponents<IInfiniteScrollSetup>();
		int no = 0;
		foreach (var item in items)
		{
			foreach (var setup in setups) setup.OnUpdateItem(no, item.gameObject);
			no++;
		}
		foreach (var setup in setups) setup.OnPostSetupItems();
	}

	/// <summary>The content scrolled down (positive y) shows later rows.</summary>
	void Update()
	{
		float position = content.anchoredPosition.y;
		while (position - lastPosition > ItemScale)
		{
			lastPosition += ItemScale;
			var first = items.First.Value;
			items.RemoveFirst();
			first.anchoredPosition = items.Last.Value.anchoredPosition - new Vector2(0f, ItemScale);
			items.AddLast(first);
			currentItemNo++;
			onUpdateItem.Invoke(currentItemNo + instantiateItemCount - 1, first.gameObject);
		}
		while (position - lastPosition < 0f)
		{
			lastPosition -= ItemScale;
			var last = items.Last.Value;
			items.RemoveLast();
			last.anchoredPosition = items.First.Value.anchoredPosition + new Vector2(0f, ItemScale);
			items.AddFirst(last);
			currentItemNo--;
			onUpdateItem.Invoke(currentItemNo, last.gameObject);
		}
	}
}
