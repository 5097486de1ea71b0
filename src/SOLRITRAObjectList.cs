using System;
using System.Collections;
using System.Data;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Collection of objects that can notify its listeners about changes.
	/// </summary>
	public class SOLRITRAObjectList : CollectionBase
	{
		EventHandler fEvent;

		// Checks, if object arrays are equal
		private static bool CompareArrayList(
			IList objectList, string[] arrayList) 
		{
			if (objectList.Count == arrayList.Length)
			{
				for (int i = 0; i < objectList.Count; i++)
				{
					// Items are compared by their string form, so a null item matches an empty
					// entry.
					if (string.Compare(Convert.ToString(objectList[i]), arrayList[i]) != 0)
						return false;
				}
			}
			else
				return false;

			return true;
		}
		
		/// <summary>
		/// Setting ignoreControlType loads the lists even when the column's control type is not
		/// List.
		/// </summary>
		internal static void LoadListFromSchema(DataColumn col, 
			IList Items, IList Values, bool ignoreControlType)
		{
			// Check for properties and replace default
			if (ignoreControlType || 
				(ControlType) DataProps.GetProps(col, ColProps.ControlType) == ControlType.List)
			{
				// Save items and values from column's schema properties
				if (Items != null)
				{
					string[] arr = Convert.ToString(
						DataProps.GetProps(col, ColProps.ListItems)).Split(';');
					
					// Refill only when the stored list differs, so an unchanged schema raises no
					// change event. Split always returns at least one entry, so a missing property
					// gives a single empty-string item.
					if (!CompareArrayList(Items, arr) && arr.Length > 0)
					{
						// Batching makes Clear plus AddRange raise one change event at the closing
						// EndUpdate rather than one per item. AddRange nests its own
						// Begin/EndUpdate: the count goes 1, 2, 1, 0, and only the last step
						// notifies.
						if (Items is SOLRITRAObjectList)
							((SOLRITRAObjectList) Items).BeginUpdate();
						try
						{
							Items.Clear();
							if (Items is SOLRITRAObjectList)
								((SOLRITRAObjectList) Items).AddRange(arr);
							else
								foreach (object o in arr)
									Items.Add(o);
						}
						finally
						{
							// This sits in finally so an exception during the refill cannot leave
							// the list frozen and silent.
							if (Items is SOLRITRAObjectList)
								((SOLRITRAObjectList) Items).EndUpdate();
						}
					}
				}

				if (Values != null)
				{
					string[] arr = Convert.ToString(
						DataProps.GetProps(col, ColProps.ListValues)).Split(';');

					if (!CompareArrayList(Values, arr) && arr.Length > 0)
					{
						if (Values is SOLRITRAObjectList)
							((SOLRITRAObjectList) Values).BeginUpdate();
						try
						{
							Values.Clear();
							if (Values is SOLRITRAObjectList)
								((SOLRITRAObjectList) Values).AddRange(arr);
							else
								foreach (object o in arr)
									Values.Add(o);
						}
						finally
						{
							if (Values is SOLRITRAObjectList)
								((SOLRITRAObjectList) Values).EndUpdate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads lists from column's schema if it has list properties.
		/// </summary>
		internal static void LoadListFromSchema(DataColumn col, IList Items, IList Values) 
		{
			LoadListFromSchema(col, Items, Values, false);
		}
		
		/// <summary>
		/// Connects listener to be notified about changes.
		/// </summary>
		public event EventHandler ListChanged
		{
			add
			{
				// The combined delegate is swapped in with Interlocked.Exchange instead of a plain
				// assignment.
				System.Threading.Interlocked.Exchange(ref fEvent, 
					(EventHandler) Delegate.Combine(fEvent, value));			
			}
			remove
			{
				System.Threading.Interlocked.Exchange(ref fEvent, 
					(EventHandler) Delegate.Remove(fEvent, value));			
			}
		}

		/// <summary>
		/// Checks for changes and raises event.
		/// </summary>
		protected void DoChanged()
		{
			// While an update is open, changes are dropped rather than queued, and EndUpdate
			// raises a single event to cover them.
			if (fEvent != null && _updateCount == 0)
				fEvent(this, new EventArgs());
		}

		/// <summary>
		/// Occurs when list cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			DoChanged();
		}

		/// <summary>
		/// Occurs when item inserted to list.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			DoChanged();
		}

		/// <summary>
		/// Occurs when item removed from list.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			DoChanged();
		}

		/// <summary>
		/// Occurs when item set to list.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			DoChanged();
		}

		// Helper variable to determine nested update level
		private int _updateCount = 0;

		/// <summary>
		/// Freezes collection from updates.
		/// </summary>
		public void BeginUpdate() 
		{
			_updateCount++;
		}

		/// <summary>
		/// Enables updates to collection.
		/// </summary>
		public void EndUpdate() 
		{
			// An unmatched EndUpdate leaves the count at zero and still raises a change event.
			if (_updateCount > 0)
				_updateCount--;
			// The event fires only when the outermost update closes.
			if (_updateCount == 0)
				DoChanged();
		}

		/// <summary>
		/// Gets value that indicates, whether collection updates are frozen.
		/// </summary>
		public bool InUpdate()
		{
			return _updateCount != 0;
		}
		
		/// <summary>
		/// Gets or sets item in the particular position.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Adds object to the list.
		/// </summary>
		/// <param name="Value"></param>
		public void Add(object Value)
		{
			List.Add(Value);
		}

		/// <summary>
		/// Gets index of specified object.
		/// </summary>
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Removes object from list.
		/// </summary>
		public void Remove(object value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Test for object to exist in collection.
		/// </summary>
		public bool Contains(object value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Adds array of objects in bulk operation.
		/// </summary>
		public void AddRange(object[] items)
		{
			if (items != null && items.Length > 0)
			{
				// Adding N items raises one event instead of N. A null or empty array adds nothing
				// and raises no event.
				BeginUpdate();
				try
				{
					foreach (object o in items)
						List.Add(o);
				}
				finally
				{
					EndUpdate();
				}
			}
		}

		/// <summary>
		/// Adds objects from another <see cref="SOLRITRAObjectList"/> collection.
		/// </summary>
		public void AddRange(SOLRITRAObjectList items)
		{
			if (items != null && items.Count > 0)
			{
				// Same batching for another list. A null or empty source raises no event.
				BeginUpdate();
				try
				{
					foreach (object o in items)
						List.Add(o);
				}
				finally
				{
					EndUpdate();
				}
			}
		}
	}
}
