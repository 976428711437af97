using System;
using System.Collections;

namespace Core.Common
{
	[Serializable]
	public abstract class TypedCollection:CollectionBase
	{
		/// <summary>
		/// The handlers are marked NonSerialized so serializing the collection never tries to
		/// serialize subscribers; after deserialization all six are null and the events start with
		/// no subscribers.
		/// </summary>
		[NonSerialized]private ItemAddedOrRemovedEventHandler ItemAddBeginHandler;
		[NonSerialized]private ItemAddedOrRemovedEventHandler ItemAddCompleteHandler;
		[NonSerialized]private ItemAddedOrRemovedEventHandler ItemRemoveBeginHandler;
		[NonSerialized]private ItemAddedOrRemovedEventHandler ItemRemoveCompleteHandler;
		[NonSerialized]private System.EventHandler ClearBeginHandler;
		[NonSerialized]private System.EventHandler ClearCompleteHandler;

		public TypedCollection()
		{
		}
		
		#region Define Event Accessors
		/// <summary>
		/// Explicit accessors route each event to its NonSerialized field, so subscribers are kept
		/// out of the serialized state.
		/// </summary>
		public event ItemAddedOrRemovedEventHandler ItemAddBegin
		{
			add{ItemAddBeginHandler += value;}
			remove{ItemAddBeginHandler -= value;}
		}
		public event ItemAddedOrRemovedEventHandler ItemAddComplete
		{
			add{ItemAddCompleteHandler += value;}
			remove{ItemAddCompleteHandler -= value;}
		}
		public event ItemAddedOrRemovedEventHandler ItemRemoveBegin
		{
			add{ItemRemoveBeginHandler += value;}
			remove{ItemRemoveBeginHandler -= value;}
		}
		public event ItemAddedOrRemovedEventHandler ItemRemoveComplete
		{
			add{ItemRemoveCompleteHandler += value;}
			remove{ItemRemoveCompleteHandler -= value;}
		}
		public event System.EventHandler ClearBegin
		{
			add{ClearBeginHandler += value;}
			remove{ClearBeginHandler -= value;}
		}
		public event System.EventHandler ClearComplete
		{
			add{ClearCompleteHandler += value;}
			remove{ClearCompleteHandler -= value;}
		}
		#endregion

		// sort by property using reflection
		public virtual void Sort(string propertyName, SortDirection sortDirection)
		{
			// A new comparer is built per call; every comparison reads the property by reflection.
			PropertyComparer sorter = new PropertyComparer(propertyName);

			InnerList.Sort(sorter);
			// Descending order is made by reversing the ascending result, so items with equal keys
			// also come out in reversed order.
			if (sortDirection == SortDirection.Desc)
				InnerList.Reverse();
		}

		// search using property
		public virtual object FindMax(string propertyName)
		{
			// sort list by property in descending order
			Sort(propertyName, SortDirection.Desc);

			// return first element so highest nr would be returned; an empty list has none
			return InnerList.Count > 0 ? InnerList[0] : null;
		}

		// search using property
		public virtual object BinarySearch(object val, string propertyName)
		{
			// BinarySearch needs the list ascending by the same comparer, so the list is sorted in
			// place on every call. This reorders the collection as a side effect and costs a full
			// sort per lookup.
			Sort(propertyName, SortDirection.Asc);

			PropertyComparer sorter = new PropertyComparer(propertyName);

			// locate val in the sorted list
			int index = InnerList.BinarySearch(val, sorter);
			// A negative result means no match; its complement is the insertion point, which is
			// dropped here.
			if (index >= 0)
			{
				return InnerList[index];
			}
			else
				return null; // not found
		}

		/// <summary>
		/// The add events mirror the remove events: Begin before CollectionBase inserts the item,
		/// Complete after.
		/// </summary>
		protected override void OnInsert(int index, Object item)
		{
			if (ItemAddBeginHandler != null)
				ItemAddBeginHandler(this, new ItemAddedOrRemovedEventArgs(item));
			base.OnInsert(index, item);
		}

		protected override void OnInsertComplete(int index, object item)
		{
			if (ItemAddCompleteHandler != null)
				ItemAddCompleteHandler(this, new ItemAddedOrRemovedEventArgs(item));
			base.OnInsertComplete(index, item);
		}

		/// <summary>
		/// Begin fires before CollectionBase removes the item and Complete fires after it. An
		/// exception thrown by a Begin handler propagates out of the remove call before the item is
		/// taken out.
		/// </summary>
		protected override void OnRemove(int index, Object item)
		{
			if (ItemRemoveBeginHandler != null)
				ItemRemoveBeginHandler(this, new ItemAddedOrRemovedEventArgs(item));
			base.OnRemove(index, item);
		}

		protected override void OnRemoveComplete(int index, object item)
		{
			if (ItemRemoveCompleteHandler != null)
				ItemRemoveCompleteHandler(this, new ItemAddedOrRemovedEventArgs(item));
			base.OnRemoveComplete(index, item);
		}
		/// <summary>
		/// ClearBegin fires before the list is emptied and ClearComplete after, matching the remove
		/// events.
		/// </summary>
		protected override void OnClear()
		{
			if (ClearBeginHandler != null)
				ClearBeginHandler(this, new EventArgs());
			base.OnClear();
		}
		protected override void OnClearComplete()
		{
			if (ClearCompleteHandler != null)
				ClearCompleteHandler(this, new EventArgs());
			base.OnClearComplete();
		}

		// make sure the same resource name does not appear twice
		public bool IsInstalled(string NameOfResource)
		{
			bool isInstalled = false;
			
			// Each item is cast to IToolName, so an item that does not implement it throws
			// InvalidCastException. An empty collection returns false. The match is ordinal and
			// case-sensitive.
			foreach(IToolName toolNameObject in this)
			{
				if(toolNameObject.ToolName() == NameOfResource)
				{
					isInstalled = true;
					break;
				}
			}

			return isInstalled;
		}
	}

	[Serializable]
	public abstract class ReadOnlyTypedCollection : ReadOnlyCollectionBase
	{
		// sort by property using reflection
		public virtual void Sort(string propertyName, SortDirection sortDirection)
		{
			// This reorders the read-only collection's inner list in place, even though callers
			// cannot add or remove items.
			PropertyComparer sorter = new PropertyComparer(propertyName);

			InnerList.Sort(sorter);
			if (sortDirection == SortDirection.Desc)
				InnerList.Reverse();
		}

		// search using property
		public virtual object FindMax(string propertyName)
		{
			// sort list by property in descending order
			Sort(propertyName, SortDirection.Desc);

			// return first element so highest nr would be returned; an empty list has none
			return InnerList.Count > 0 ? InnerList[0] : null;
		}

		// search using property
		public virtual object BinarySearch(object val, string propertyName)
		{
			Sort(propertyName, SortDirection.Asc);

			PropertyComparer sorter = new PropertyComparer(propertyName);

			// locate val in the sorted list
			int index = InnerList.BinarySearch(val, sorter);
			if (index >= 0)
			{
				return InnerList[index];
			}
			else
				return null; // not found
		}
	}

	/// <summary>
	/// Compares two items by the named property, or compares them directly when they are value
	/// types or strings.
	/// </summary>
	public sealed class PropertyComparer : IComparer
	{
		string m_strSortPropertyName;
		public PropertyComparer(string sortPropertyName)
		{
			m_strSortPropertyName = sortPropertyName;
		}

		public int Compare(object x, object y)
		{
			// This is checked on each comparison rather than in the constructor, because the name
			// can still be changed through SortPropertyName.
			if (m_strSortPropertyName == null || m_strSortPropertyName == "")
				throw new Exception("need a property to sort by");

			// if x and y ar not a value type so not integers 
			// or does not have CompareTo - use reflection
			if (!(x is ValueType) && !(x is string))
				x = GetPropertyValueRecursive(x, m_strSortPropertyName);
			// Value types and strings are compared as they are. This lets BinarySearch pass a bare
			// key, such as an int, against items whose property holds that key. Comparer.Default
			// needs IComparable values and orders null first.
			if (!(y is ValueType) && !(y is string))
				y = GetPropertyValueRecursive(y, m_strSortPropertyName);

			return Comparer.Default.Compare(x, y);
		}

		/// <summary>
		/// using reflection and recursion to get the value of the property for which we have the name
		/// i.e. if we wanted to go for a.b.c.d.propertyName it would go the recursion way
		/// </summary>
		private object GetPropertyValueRecursive(object objectIn, string propertyName)
		{
			// A dotted path such as "A.B" reads objectIn.A, then B on that result. An unknown name
			// or a null link along the path ends in NullReferenceException.
			string[] strArrPropNames = propertyName.Split('.');
			object objPropValue = objectIn;

			for (int i = 0; i < strArrPropNames.Length; i++)
				objPropValue = objPropValue.GetType().GetProperty(strArrPropNames[i]).GetValue(objPropValue, null);
			return objPropValue;
		}

		public string SortPropertyName
		{
			get{return m_strSortPropertyName;}

			set{m_strSortPropertyName = value;}
		}
	}

	// ItemAdded or ItemRemoved event handler
	public delegate void ItemAddedOrRemovedEventHandler(object sender, ItemAddedOrRemovedEventArgs e);
	// ItemAdded and ItemRemoved event args
	public class ItemAddedOrRemovedEventArgs : EventArgs
	{
		private object m_Item;

		public ItemAddedOrRemovedEventArgs(object item) : base()
		{
			m_Item = item;
		}

		public object Item
		{
			get{return m_Item;}
		}

	}
}
