// ## The Shape Tool Box Class
// This class holds a list of Shape tools which can be used to draw shapes on the drawing board
// This is a combobox item which will show the shapetool names
// and then draw the type of object specified on the drawingboard
using System;
// ## The namespace
// All functionality found in DrawingControl is in the namespace DrawingControlFinal
namespace DrawingControlFinal
{
	/// <summary>
	/// Toolbox of ShapeTool entries; the non-generic IList implementation lets it be bound to list
	/// controls.
	/// </summary>
	[Serializable]
	public class ShapeToolBox : System.Collections.ICollection, System.Collections.IList
	{
		// ## Class reference
		// A reference to the object instances of ShapeTool which are part of the toolbox
		private System.Collections.Generic.List<ShapeTool> list = new System.Collections.Generic.List<ShapeTool>();
		public ShapeTool this[int index]
		{
			get
			{
				return (list[index]);
			}
			set
			{
				list[index] = value;
			}
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
			// The empty setter discards any assigned value; Count always reflects the inner list.
			set{}
		}
		public void Add(ShapeTool tool)
		{
			list.Add(tool);
		}
		public void Remove(ShapeTool tool)
		{
			list.Remove(tool);
		}
		public void Remove(int index)
		{
			list.RemoveAt(index);
		}
		public void Clear()
		{
			list.Clear();
		}
		public void CopyTo(System.Array inList, int index)
		{
			((System.Collections.ICollection)list).CopyTo(inList, index);
		}
		// ### Syncronization Properties and Method for ICollection
		public object SyncRoot
		{
			// oSync is static, so every toolbox instance shares the same lock object.
			get{ return oSync; }
			set{}
		}
		public bool IsSynchronized
		{
			get{ return false; }
			set{}
		}
		// ### IEnumerable Implementation
		public System.Collections.IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
		// ### Implementation of IList for easier data binding
		public int Add(object value)
		{
			// Values that are not ShapeTool are silently ignored, and -1 is returned for them.
			if (value is ShapeTool)
			{
				list.Add((ShapeTool)value);
				// Only this IList overload raises ShapeToolAdded; Add(ShapeTool) does not.
				if (ShapeToolAdded != null)
				{
					ShapeToolAdded(this, null);
				}
				return list.Count - 1;
			}
			return -1;
		}
		/// <summary>
		/// The field: target keeps event subscribers out of the serialized data.
		/// </summary>
		[field: System.NonSerialized]
		public event System.EventHandler ShapeToolAdded;
		public bool Contains(object value)
		{
			// A non-ShapeTool argument makes the cast throw rather than return false.
			return list.Contains((ShapeTool)value);
		}
		public int IndexOf(object value)
		{
			return list.IndexOf((ShapeTool)value);
		}
		public void Insert(int index, object value)
		{
			list.Insert(index, (ShapeTool)value);
		}
		public bool IsFixedSize
		{
			get { return false; }
		}
		public bool IsReadOnly
		{
			get { return false; }
		}
		public void Remove(object value)
		{
			list.Remove((ShapeTool)value);
		}
		public void RemoveAt(int index)
		{
			list.RemoveAt(index);
		}
		object System.Collections.IList.this[int index]
		{
			get
			{
				return list[index];
			}
			set
			{
				list[index] = (ShapeTool)value;
			}
		}
		// syncobject
		protected static object oSync = new object();
	}
}
