using System;
// ## The namespace
// All functionality found in DrawingControl is in the namespace DrawingControlFinal
namespace DrawingControlFinal
{
	// ## Circle Class
	// This class is a concrete (derived) class of BaseShape which implements the Paint method
	// to draw a Circle shape.
	[Serializable]
	public class Circle : BaseShape
	{
		// ## Constructors
		// ### public Constructor (Fixed foreground color)
		// simply calls the base constructor
		// thus we call the base constructor via : base(param1, param2, param3)
		public Circle(System.Drawing.Color ForegroundColor, System.Drawing.Point Center, System.Drawing.Size size) : base(ForegroundColor, Center, size)
		{
		}

		// ## Override of abstract Paint method
		// paints the circle shape
		public override void Paint(System.Drawing.Graphics g)
		{
			// The brush stays alive until after PaintSelection, which receives it.
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			// Sets the mode on the shared Graphics, so shapes painted afterwards inherit
			// antialiasing.
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// The bounding box starts at centre minus half the size, the same box Contains uses.
			g.FillEllipse(brush, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			g.DrawEllipse(pen, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2, mSize.Width, mSize.Height);
			pen.Dispose();
			if (base.mSelected)
			{
				base.PaintSelection(g, brush);
			}
			brush.Dispose();
		}
	}
}
