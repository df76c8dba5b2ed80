/*
 * Base for interface elements built from prefabs: Create clones a cached prefab, parents it (to
 * the canvas controller by default), gets or adds the requested component and optionally
 * initializes it.
 */
using ClientFramework.App;
using UnityEngine;

namespace ClientFramework.UI
{
	/// <summary>
	/// Элемент интерфейса на префабе; parent по умолчанию - канвас
	/// </summary>
	public class UIElement : BasePumpBehaviour
	{
		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		public static T Create<T>(string prefabPath, Transform parent = null, bool initialize = true, bool active = true) where T : UIElement
		{
			GameObject go = Object.Instantiate(PrefabCache.Instance.GetPrefab(prefabPath));
			// Passing false keeps the prefab's local position, scale and anchors instead of its
			// world placement.
			go.transform.SetParent(parent != null ? parent : ClientApplication.instance.canvasController.transform, false);

			T element = go.GetComponent<T>();
			if (element == null)
			{
				element = go.AddComponent<T>();
			}
			go.SetActive(active);

			// Initialize runs after SetActive, so an element created inactive is initialized while
			// still hidden.
			if (initialize)
			{
				element.Initialize();
			}

			return element;
		}
	}
}
