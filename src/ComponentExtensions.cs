using System.Linq;
using UnityEngine;

public static class ComponentExtensions
{
	/// <summary>
	/// 対象の子供すべてをGameObjectの配列で取得
	/// </summary>
	/// <param name="self">
	/// A <see cref="Component"/>
	/// </param>
	/// <returns>
	/// A <see cref="GameObject[]"/>
	/// </returns>
	/// <param name="includeInactive">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public static GameObject[] GetChildren(this Component self, bool includeInactive = false)
	{
		// Includes grandchildren, not only direct children, and leaves out the object itself.
		return self.GetComponentsInChildren<Transform>(includeInactive)
			.Where(c => c != self.transform)
				.Select(c => c.gameObject)
					.ToArray();
	}
}
