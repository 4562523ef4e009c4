// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a list view that asks its delegate for
// the number of cells and for each cell view, and keeps those cells as children of its container, one
// under the other. Cell views are clones of the prefab the delegate names, reused across reloads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells (EnhancedScroller scroller);
		float GetCellViewSize (EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		/// <summary>Cells are reused only for the prefab with the same identifier.</summary>
		public string cellIdentifier = "";
		[NonSerialized] public int dataIndex;

		public virtual void RefreshCellView () { }
	}

	public class EnhancedScroller : MonoBehaviour
	{
		[NonSerialized] IEnhancedScrollerDelegate scrollerDelegate;
		[NonSerialized] bool reloadPending;
		[NonSerialized] RectTransform container;
		[NonSerialized] readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView> ();
		[NonSerialized] readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView> ();

		/// <summary>Setting it reloads the cells at the next Update unless ReloadData comes first.</summary>
		public IEnhancedScrollerDelegate Delegate
		{
			get { return scrollerDelegate; }
			set { scrollerDelegate = value; reloadPending = value != null; }
		}

		/// <summary>The object the cell views live under: a child "Container", made when first needed.</summary>
		public RectTransform Container
		{
			get {
				if (container == null) {
					container = transform.Find ("Container") as RectTransform;
					if (container == null) {
						container = (RectTransform)new GameObject ("Container", typeof (RectTransform)).transform;
						container.SetParent (transform, false);
					}
				}
				return container;
			}
		}

		void Awake () { Awake_Force (); }

		/// <summary>Gets the scroller ready while its object may still be inactive.</summary>
		public void Awake_Force () { _ = Container; }

		void Update ()
		{
			if (reloadPending) ReloadData ();
		}

		/// <summary>Recycles the current cells, then asks the delegate for every cell and places it.</summary>
		public void ReloadData ()
		{
			reloadPending = false;
			foreach (EnhancedScrollerCellView cell in activeCells) {
				if (cell == null) continue;
				cell.gameObject.SetActive (false);
				recycledCells.Add (cell);
			}
			activeCells.Clear ();
			if (scrollerDelegate == null) return;
			int count = scrollerDelegate.GetNumberOfCells (this);
			float offset = 0f;
			for (int i = 0; i < count; i++) {
				EnhancedScrollerCellView cell = scrollerDelegate.GetCellView (this, i, i);
				if (cell == null) continue;
				float size = scrollerDelegate.GetCellViewSize (this, i);
				cell.dataIndex = i;
				cell.transform.SetParent (Container, false);
				cell.transform.SetAsLastSibling ();
				if (cell.transform is RectTransform rt) {
					rt.anchoredPosition = new Vector2 (0f, -offset);
					rt.sizeDelta = new Vector2 (rt.sizeDelta.x, size);
				}
				offset += size;
				cell.gameObject.SetActive (true);
				activeCells.Add (cell);
			}
			Container.sizeDelta = new Vector2 (Container.sizeDelta.x, offset);
		}

		/// <summary>A recycled cell made from the same prefab, else a new clone of the prefab under the container.</summary>
		public EnhancedScrollerCellView GetCellView (EnhancedScrollerCellView cellPrefab)
		{
			recycledCells.RemoveAll (c => c == null);
			EnhancedScrollerCellView cell = recycledCells.Find (c => c.cellIdentifier == cellPrefab.cellIdentifier);
			if (cell != null) {
				recycledCells.Remove (cell);
				cell.gameObject.SetActive (true);
				return cell;
			}
			return Instantiate (cellPrefab, Container, false);
		}
	}
}

namespace EnhancedUI
{
	/// <summary>A growable list with an indexer, as the scroller's callers keep their data in.</summary>
	public class SmallList<T>
	{
		readonly List<T> items = new List<T> ();

		public int Count { get { return items.Count; } }

		public T this [int index]
		{
			get { return items [index]; }
			set { items [index] = value; }
		}

		public void Add (T item) { items.Add (item); }

		public void Clear () { items.Clear (); }
	}
}
