// ## Shape Class Library
// This file contains the basic shape classes.
// Each shape class draws the corresponding shape, and provides
// a means to determine if the mose is over its border and also the corresponding
// edge
using System;
// ## The namespace
// All functionality found in DrawingControl is in the namespace DrawingControlFinal
namespace DrawingControlFinal
{
	// ## BaseShape Class
	// An abstract base class containing base functionality
	// for all shapes
	[Serializable]
	public abstract class BaseShape
	{
		// ## Member Variables
		// ### Color mForeColor
		// the fill Color of the shape
		protected System.Drawing.Color mForeColor;
		// ### Point mCenter
		// A point representing the center of the shape
		// This is necessary for our application
		protected System.Drawing.Point mCenter;
		// ### Size mSize
		// A Size representing the draw dimesions of the shape
		// height and width are relativeh
		protected System.Drawing.Size mSize;
		// ### System.Drawing.Color mSelectionBoxColor
		// For those shapes which require a outline box around them when selected,
		// this member specifies the color of the sekection box
		protected System.Drawing.Color mSelectionBoxColor;
		// ### bool mSelected
		// if this shape is selected, all shapes are unselected by default
		// however this may change because buttons for modifying shape 
		// may refer to selected shapes, and therefore the selected shape
		// must recall its selection state
		[NonSerialized]
		protected bool mSelected; 
		// ### Abstract Paint Method
		// This forces all shape classes to implement the Paint method,
		// All shapes have completely different paint methods
		public abstract void Paint(System.Drawing.Graphics g);
		// ## Events
		// c# automatically sets null data to default when not set in constructors
		// create an event instance which is not serialized
		[field: NonSerialized]
		public event System.EventHandler ChangesMade;
		// ## Public Properties
		// ### bool Selected
		// Get or Set the selected state of a shape
		public bool Selected
		{
			get { return this.mSelected;  }
			set { mSelected = value; }
		}
		// ### ShapeSize
		// Get or sets the dimensions of the shape (height, width)
		public System.Drawing.Size ShapeSize
		{
			get { return mSize; }
			set { mSize = value; }
		}
		// ### Center
	    // Gets or sets the centerpoint of the shape
		public System.Drawing.Point Center
		{
			get { return mCenter; }
			set { mCenter = value; }
		}
		// ### SelectionBoxColor
		// gets or sets the Color of the selection border around a shape
		public System.Drawing.Color SelectionBoxColor
		{
			get { return mSelectionBoxColor; }
			set { mSelectionBoxColor = value; }
		}
		// ## Public Constructors
		// ### Public Constructor (Fixed value for foreground color)
		// Constructor which does nothing but set shape foreground color
		// Simply forwards the call to the 1 fixed value constructor 
		// to set the mCenter and mSize members.
		public BaseShape(System.Drawing.Color ForegroundColor, System.Drawing.Point Center, System.Drawing.Size size) : this(Center, size)
		{
			mForeColor = ForegroundColor;
		}
		// ### Public Constructor (Fixed Size Value)
		// Set the size of the class and also set it to not being selected
		public BaseShape(System.Drawing.Point Center, System.Drawing.Size size)
		{
			mCenter = Center;
			mSize = size;
			mSelected = false;
		}
		// ## Public Methods
		// ### Contains
		// determines whether a point lies within the bounds of the shape
		public virtual bool Contains(System.Drawing.Point p)
		{
			// Integer division rounds half sizes down, so an odd width of 21 gives a hit range of
			// centre plus or minus 10.
			bool insideX = p.X >= mCenter.X-mSize.Width/2 && p.X <= mCenter.X+mSize.Width/2;
			bool insideY = p.Y >= mCenter.Y-mSize.Height/2 && p.Y <= mCenter.Y+mSize.Height/2;
			bool isInside = insideX && insideY;
			return isInside;
		}

		public virtual bool MouseWithinBorders(System.Drawing.Point p)
		{
			// Hook for shapes that need a different inside test; by default it equals Contains.
			return this.Contains(p);
		}
		// ### MouseOverEdge Method (Virtual)
		// this method determines whether the mouse is hovering over the border of the shape
		// for most shapes a default method is used which will probably generally work. If it does not, it is overwridden in the derived class
		public virtual bool MouseOverEdge(int mouseLocationX, int mouseLocationY, out ShapeEdge edge)
		{
			// ### default edge detection (square edge detection)
			int X = Math.Abs(mouseLocationX-mCenter.X);
			int Y = Math.Abs(mouseLocationY-mCenter.Y);
			// The mouse counts as on an edge when it is within one pixel of a half size, e.g.
			// width 20 accepts X of 9, 10 or 11.
			bool mouseOverHorizontal = Math.Abs(X-mSize.Width/2) < 2 && Y <= mSize.Height/2;
			bool mouseOverVertical = Math.Abs(Y-mSize.Height/2) < 2 && X <= mSize.Width/2;
			bool mouseOverEdge = mouseOverHorizontal || mouseOverVertical;
			// Horizontal hits take priority, so at a corner the edge reported is left or right.
			if (mouseOverEdge && mouseOverHorizontal)
			{
				if (mouseLocationX < mCenter.X)
				{
					edge = ShapeEdge.left;
				}
				else
				{
					edge = ShapeEdge.right;
				}
				
			}
			else
			{
				// Reached both on vertical hits and on misses; edge is always assigned because it
				// is an out parameter.
				if (mouseLocationY < mCenter.Y)
				{
					edge = ShapeEdge.top;
				}
				else
				{
					edge = ShapeEdge.bottom;
				}
			}
			return mouseOverEdge;
		}
		public virtual void Resize(System.Drawing.Point newEdge, ShapeEdge edge)
		{
			bool verticalSizing = edge == ShapeEdge.top || edge == ShapeEdge.bottom;
			// use largest value
			int oldDimension = 0;
			if (verticalSizing)
			{
				oldDimension = Math.Max(mSize.Height,4);
				// The size doubles the distance from the centre because the shape stays centred,
				// and never goes below 4.
				mSize.Height = Math.Max((Math.Abs(newEdge.Y-this.mCenter.Y))*2,4);
				// The other dimension grows by the same amount, keeping the difference between
				// width and height, e.g. 20x10 dragged to height 30 becomes 40x30.
				mSize.Width = mSize.Width + mSize.Height - oldDimension;
			}
			else
			{
				oldDimension = Math.Max(mSize.Width,4);
				mSize.Width = Math.Max((Math.Abs(newEdge.X-this.mCenter.X))*2,4);
				mSize.Height = mSize.Height + mSize.Width - oldDimension;
			} 
			// Listeners are notified after the size has been changed, so they read the new size.
			if (ChangesMade != null)
			{
				ChangesMade(this, null);
			}

		}
		
		/// <summary>
		/// Outlines the shape's bounds (the box Contains uses) in SelectionBoxColor and marks the
		/// middle of each edge that Resize drags with a small square filled with the given brush.
		/// </summary>
		public virtual void PaintSelection(System.Drawing.Graphics g, System.Drawing.SolidBrush brush)
		{
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			System.Drawing.Pen pen = new System.Drawing.Pen(mSelectionBoxColor);
			g.DrawRectangle(pen, bounds);
			pen.Dispose();
			int mark = 3;
			g.FillRectangle(brush, mCenter.X-mark, bounds.Top-mark, mark*2, mark*2);
			g.FillRectangle(brush, mCenter.X-mark, bounds.Bottom-mark, mark*2, mark*2);
			g.FillRectangle(brush, bounds.Left-mark, mCenter.Y-mark, mark*2, mark*2);
			g.FillRectangle(brush, bounds.Right-mark, mCenter.Y-mark, mark*2, mark*2);
		}
	}
}
