using System;
using System.Collections;
using System.ComponentModel;
using EvreRex.Common;

namespace EvreRex.DataGrid
{
	/// <summary>
	///The collection of <see cref="EvreRex.DataGrid.DataGridRowStyle"/> objects.
	/// </summary>
	public class GridRowStylesCollection : System.Collections.CollectionBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Creates an instance of the collection with default capacity
		/// </summary>
		public GridRowStylesCollection()
		{
		}

		/// <summary>
		/// Creates an instance of the collection with specified capacity
		/// </summary>
		/// <param name="capacity">Initial capacity of the collection</param>
		public GridRowStylesCollection(int capacity):base(capacity)
		{
		}
		/// <summary>
		/// Occurs when one of the properties of this collection instance or contained <see cref="EvreRex.DataGrid.DataGridRowStyle"/> instances change
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		/// <param name="e">A <see cref="System.ComponentModel.PropertyChangedEventArgs"/> containing event data</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if(PropertyChanged!=null)
				PropertyChanged(this,e);
		}
		
		void 	ritem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The name is prefixed with the sender's ToString(), so a listener sees a name like
			// "X.Height" instead of the bare property name.
			PropertyChangedEventArgs pe=new PropertyChangedEventArgs(sender.ToString() + "."+e.PropertyName);
			OnPropertyChanged(pe);
		}


		/// <summary>
		/// Indexer of the collection
		/// </summary>
		public DataGridRowStyle this[int index]
		{
			get 
			{
				// An out-of-range index returns null instead of throwing. The setter below still
				// throws for a bad index.
				if(index>=0 && index <base.List.Count)
					return base.List[index] as DataGridRowStyle;
				return null;
			}
			// Replacing an item through the setter goes through OnSetComplete, which detaches the
			// old item and subscribes the new one.
			set { base.List[index]=value; }
		}

		#region Base collection methods
 		/// <summary>
 		/// Adds the object to the collection
 		/// </summary>
 		/// <param name="anItem">the item to add</param>
 		/// <returns>The index of the added item, -1 if item has not been added</returns>
		public int Add(DataGridRowStyle anItem)
		{
			return base.List.Add(anItem);
		}

		/// <summary>
		/// Determines whether a value is in the collection.
		/// </summary>
		/// <param name="anItem">Element to locate in the collection</param>
		/// <returns>True if item is found in the collection</returns>
		public virtual bool Contains(DataGridRowStyle anItem)
		{
			return base.List.Contains(anItem);
		}

		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the entire <code>GridRowStylesCollection</code>.
		/// </summary>
		/// <param name="anItem">The object to locate in the <code>GridRowStylesCollection</code>.</param>
		/// <returns>The zero-based index of the first occurrence of value in the entire <code>GridRowStylesCollection</code>, if found</returns>
		public virtual int IndexOf(DataGridRowStyle anItem)
		{
			return base.List.IndexOf((DataGridRowStyle)anItem);
		}
		/// <summary>
		/// Inserts an element into the <code>GridRowStylesCollection</code> at the specified index
		/// </summary>
		/// <param name="index">Index at which to add the item</param>
		/// <param name="anItem">The element to be inserted</param>
		public virtual void Insert(int index,DataGridRowStyle anItem)
		{
			List.Insert(index,anItem);
		}

		/// <summary>
		/// Removes the first occurrence of the specified item from a <see cref="GridRowStylesCollection"/>.
		/// </summary>
		///  <param name="anItem">The element to be removed.</param>
		public virtual void Remove(DataGridRowStyle anItem)
		{
			base.List.Remove(anItem);
		}
		#endregion

		/// <summary>
		/// Called before all objects are cleared from the collection
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear ();
			// Unsubscribes before the list is emptied. After the clear there are no items left to
			// detach from.
			foreach(object o in base.List)
			{
				DataGridRowStyle ritem = o as DataGridRowStyle;
				if(ritem!=null)
					ritem.PropertyChanged-=new PropertyChangedEventHandler(ritem_PropertyChanged);
			}
		}
	
		/// <summary>
		/// Called after all objects have been cleared from the the collection
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// Listeners learn only that the collection was cleared, not which items were removed.
			OnPropertyChanged(new PropertyChangedEventArgs("Clear"));

		}
		/// <summary>
		/// Called immediately after a new item is inserted into the collection
		/// </summary>
		/// <param name="index">Index at which the item has been inserted</param>
		/// <param name="value">Refeence to the new new item</param>
		protected override  void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index,value);
			DataGridRowStyle ritem = value as DataGridRowStyle;
			// Null or non-style items are stored without a subscription. A style added twice is
			// subscribed twice and reports each change twice.
			if(ritem!=null)
				ritem.PropertyChanged+=new PropertyChangedEventHandler(ritem_PropertyChanged);
			// Raised after subscribing, so a handler that reacts to the insert already receives
			// that item's later changes.
			OnPropertyChanged(new PropertyChangedEventArgs("Insert"));
		}

		/// <summary>
		/// Called immediately after an item is remived from the collection
		/// </summary>
		/// <param name="index">Index at which the item resided</param>
		/// <param name="value">Reference to the removed item</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index,value);
			DataGridRowStyle ritem = value as DataGridRowStyle;
			// Removes one subscription. A style that appears more than once keeps reporting while
			// another copy remains.
			if(ritem!=null)
				ritem.PropertyChanged-=new PropertyChangedEventHandler(ritem_PropertyChanged);
			OnPropertyChanged(new PropertyChangedEventArgs("Remove"));

		}

		/// <summary>
		/// Called immediately after an item is replaced through the indexer: the old item is
		/// detached as on removal and the new one subscribed as on insertion.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnRemoveComplete(index, oldValue);
			OnInsertComplete(index, newValue);
		}

	}
}
