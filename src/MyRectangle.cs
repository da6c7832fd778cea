/*
 * Draws a filled rectangle with a one-pixel black border at the shape's bounds, and the selection
 * box when selected; resizing comes from BaseShape.Resize.
 */
using System;
// define the namespace in which this class is defined
namespace DrawingControlFinal
{
	[Serializable]
	public class MyRectangle : BaseShape
	{
		public MyRectangle(System.Drawing.Color ForegroundColor, System.Drawing.Point Center, System.Drawing.Size size) : base(ForegroundColor, Center, size)
		{
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			// The top-left corner is centre minus half the size; with integer halves, width 21 at
			// x 50 starts at x 40.
			g.FillRectangle(brush, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			g.DrawRectangle(pen, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			pen.Dispose();
			if (mSelected)
			{
				this.PaintSelection(g, brush);
			}
			brush.Dispose();
			
		}
	}
}
