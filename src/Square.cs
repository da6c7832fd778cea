using System;
// This class derives from the base shape class, and when instantiated will
// Draw a square at the center of the shape
// define the namespace in which this class is defined
namespace DrawingControlFinal
{
	// square class
	[Serializable]
	public class Square : BaseShape
	{
		// ## Constructors
		// constructor which calls the parent class's constructor :base()
		// only sets the color, mCenter and mSize members (via base())
		public Square(System.Drawing.Color ForegroundColor, System.Drawing.Point Center, System.Drawing.Size size) : base(ForegroundColor, Center, size)
		{
			
		}
		// ## Override of abstract Paint method
		// uses a local pen and brush to draw a square and then disposes
		// of the resources
		public override void Paint(System.Drawing.Graphics g)
		{
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			g.FillRectangle(brush, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			// DrawRectangle with the full size reaches one pixel past the fill on the right and
			// bottom.
			g.DrawRectangle(pen, new System.Drawing.Rectangle(new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2), mSize));
			pen.Dispose();
            if (mSelected)
            {
                // Called before the brush is disposed because PaintSelection receives it.
                base.PaintSelection(g, brush);
            }
			brush.Dispose();
		}
	}
}
