// This class simply allows a list of shapes to be referenced easily for various purposes
using System;
// the class must be inside a namespace
namespace DrawingControlFinal
{
	[Serializable]
	public class ShapeList : System.Collections.IEnumerable
	{
		// internal list which holds a list of BaseShape objects
		private System.Collections.Generic.List<BaseShape> list = new System.Collections.Generic.List<BaseShape>();
		// ## Public Properties
		public BaseShape this[int index]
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
			set{}
		}
		// ## Public Member Methods

		// addds the shap to the internal container
		public void Add(BaseShape shape)
		{
			list.Add(shape);
			// A newly added shape leaves every shape unselected, itself included.
			DeselectAll();
			if (ChangesMade != null)
			{
				ChangesMade(this, null);
			}
		}	
		// removes the shape from the internal container
		public void Remove(BaseShape shape)
		{
            list.Remove(shape);
			if (ChangesMade!= null)
			{
				ChangesMade(this, null);
			}
        }

		// ## UI Methods
		// Method used to check if the mouse is over the boder of a shape, returns over which shape
		// also identifies the edge which the mouse is over (horizontal or vertical)
		public BaseShape CheckMouseOverShapeEdge(int mouseLocationX,int mouseLocationY, out ShapeEdge edge)
		{
			BaseShape hitShape = null;
			edge = ShapeEdge.none;
			// Walks from the end so the most recently added shape, drawn on top, wins a hit.
			for (int i = list.Count-1; i >= 0; i--)
			{
				// avoid drag and drop with lines
				if (!(list[i] is Line))
				{
					// edge is overwritten by each shape tested, so it holds the result of the last
					// test made.
					if (list[i].MouseOverEdge(mouseLocationX, mouseLocationY, out edge))
					{
						hitShape = list[i];
						break;
					}
				}
			}
			return hitShape;
		}
		// This method checks to see if the mouse is within the borders of the shape, but not necessarily on the edge
		public BaseShape CheckMouseWithinShapeBorders(System.Drawing.Point mouseLocation)
		{
			BaseShape hitShape = null;
			for (int i = list.Count-1; i >= 0; i--)
			{
				// avoid drag and drop with lines
				if (!(list[i] is Line))
				{
					if (list[i].MouseWithinBorders(mouseLocation))
					{
						hitShape = list[i];
						break;
					}
				}
			}
			return hitShape;
		}
		// checks the ID of a line with this ID, and removes it
		// then all of the contained lines are removed at once instead of just one line
		// effectively removing the entire path
		private void RemoveLineByID(int ID)
		{
			// Iterates backwards so removals do not shift entries not yet visited.
			for (int i = list.Count-1; i >= 0; i--)
			{
				// remove all the same lines
				if (list[i] is Line)
				{
					if (((Line)list[i]).ID == ID)
					{
						list.Remove(list[i]);
					}
				}
			}
		}
		// this method recursively removes all *contiguous* lines from the line set in which this line's start point is in.
		private void RemoveContiguousLines(System.Drawing.Point start, System.Drawing.Point end)
		{
			// check each line's start and end point with the given endings
			// if either is the same, remove that line and 'recurse' into it to remove contiguous lines from that line.
			// The algorithm stops when no line matches either the start or end point to be removed, at which point no more calls will be made and the functions will return
			Line tempLine = null;
			for (int i = 0; i < list.Count; i ++)
			{
				if (list[i] is Line)
				{
					tempLine = (Line)list[i];
					if ((tempLine.EndPoint == start || tempLine.StartPoint == end) 
						|| (tempLine.EndPoint == end && tempLine.StartPoint == start)) // also delete identical duplicates
					{
						// Remove raises ChangesMade on every match, and the loop keeps its index
						// after the list shrinks, so it skips the entry that follows.
						this.Remove(tempLine);
						// Recursion follows segments joined end to start; its depth grows with the
						// stroke length.
						RemoveContiguousLines(tempLine.StartPoint, tempLine.EndPoint); // delete contiguous lines away
					}
				}
			}

		}
		public void Clear()
		{
			list.Clear();
			if (ChangesMade != null)
			{
				ChangesMade(this, null);
			}
			
		}

		
		//This method has a selected shape supplied and will delete it OR it will delete the selected shape 
		public void DeleteSelected(BaseShape selectedShape)
		{
			Line line = null;
			if (selectedShape != null)
			{
				if (selectedShape is Line)
				{
					line = (Line)selectedShape;
					// Deleting one segment deletes the whole stroke sharing its ID.
					RemoveLineByID(line.ID);
				}
				else
				{
					// Removes the shape directly, so ChangesMade is raised only once, after this.
					list.Remove(selectedShape);
				}
			}
			else
			{
				// Forward removal shifts the next item onto index i, so i steps back to test it; a
				// selected line ends the loop after its stroke is removed.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Selected == true)
					{
						if (list[i] is Line)
						{
							line = (Line)list[i];
							RemoveLineByID(line.ID);
							break;
						}
						else
							list.RemoveAt(i--);
					}
				}
			}
			// fire the changes made event to reset the UI in response to deletion
			// because most of the time, if an item is deleted, it is deleted because it is selected
			if (ChangesMade != null)
			{
				ChangesMade(this, null);
			}
		}		
		// resets all the selection properties
		public void DeselectAll()
		{
			for (int i = 0; i < list.Count; i ++)
			{
				list[i].Selected = false;
			}
		}
		// ## Event Declarations
		[field: NonSerialized]
		public event System.EventHandler ChangesMade;
		// the class implements the non-generic IEnumerable interface
		public System.Collections.IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

	}
}
