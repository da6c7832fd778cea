using System;
// This Triangle class derives from the BaseShape class
// and it's purpose is to draw a triangle shape in the center of the centerpoint.
namespace DrawingControlFinal
{
	[Serializable]
	public class Triangle : BaseShape
	{
		public Triangle(System.Drawing.Color ForegroundColor, System.Drawing.Point Center, System.Drawing.Size size) : base(ForegroundColor, Center, size)
		{
		}
		// member method to return the slope of a line
		// will return nullable and be null for vertical lines
		private double? getSlope(System.Drawing.Point a, System.Drawing.Point b)
		{
			if (a.X == b.X)
			{
				return null;
			}
			else
			{
				return ((double)(a.Y-b.Y)/(a.X-b.X));
			}
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// draw the triangle
			// using structure defined in BaseShape
			// draw vertices 
			System.Drawing.Drawing2D.GraphicsPath graphPath = new System.Drawing.Drawing2D.GraphicsPath();
			// The path goes bottom right, apex, bottom left and back, giving a closed outline.
			System.Drawing.Point botRight = new System.Drawing.Point(mCenter.X+mSize.Width/2, mCenter.Y+mSize.Height/2);
			System.Drawing.Point verTop = new System.Drawing.Point(mCenter.X, mCenter.Y-mSize.Height/2);
			System.Drawing.Point botLeft =  new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y+mSize.Height/2);
			graphPath.AddLines(new System.Drawing.Point[]{botRight, verTop, botLeft, botRight});
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			g.FillPath(brush, graphPath);
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			g.DrawPath(pen, graphPath);
			pen.Dispose();
			if (mSelected)
			{
				base.PaintSelection(g, brush);
			}
			brush.Dispose();
			graphPath.Dispose();
		}
		// triangle overridden method because of visual overlay issues with void lines otherwise
		public override bool MouseOverEdge(int mouseLocationX, int mouseLocationY, out ShapeEdge edge)
		{
			int X = Math.Abs(mouseLocationX-mCenter.X);
			int Y = Math.Abs(mouseLocationY-mCenter.Y);
			System.Drawing.Point location = new System.Drawing.Point(mouseLocationX, mouseLocationY);
			System.Drawing.Point top = new System.Drawing.Point(mCenter.X, mCenter.Y-mSize.Height/2);
			System.Drawing.Point botLeft = new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y+mSize.Height/2);
			System.Drawing.Point botRight = new System.Drawing.Point(mCenter.X+mSize.Width/2, mCenter.Y+mSize.Height/2);
			// The mouse is on a slanted side when its slope to the apex equals that side's slope;
			// two nulls also compare equal, so a point straight above or below the apex matches.
			bool mouseOverHorizontal = (Y <= mSize.Height/2) && (getSlope(location, top) == getSlope(top, botLeft)
				|| getSlope(location, top) == getSlope(top, botRight));  
			bool mouseOverVertical = Math.Abs(Y-mSize.Height/2) < 2 && X <= mSize.Width/2;
			bool mouseOverEdge = mouseOverHorizontal || mouseOverVertical;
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
				if (mouseLocationY < mCenter.Y)
				{
					// for the triangle shape the top is only a vertex,
					// therefore clicks away from it on the top bound are deemed 'off limits'
					edge = ShapeEdge.top;
					// The top of a triangle is a single vertex, so only points within 4 pixels of
					// it horizontally count.
					if (X > 4)
					{
						mouseOverEdge = false;
					}
				}
				else
				{
					edge = ShapeEdge.bottom;
				}
			}


			return mouseOverEdge;
		}
	}
}
