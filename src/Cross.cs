/*
 * Draws a cross as two thick strokes through the centre, traces its outline in black, and adds the
 * inherited selection box when selected. Hit testing, edge detection and resizing come unchanged
 * from BaseShape, so they act on the cross's bounding box.
 */
using System;
// A cross shape class.
namespace DrawingControlFinal
{
	[Serializable]
	public class Cross : BaseShape
	{
		public Cross(System.Drawing.Color Foreground, System.Drawing.Point Center, System.Drawing.Size size) : base(Foreground, Center, size)
		{
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			// draw horizontal line
			int lineThickness = 5;
			// One pen draws both arms and is then recoloured and thinned for the outline instead
			// of being recreated.
			System.Drawing.Pen pen = new System.Drawing.Pen(brush, lineThickness);
			// The horizontal arm spans the full width on the centre row; with width 20 and centre
			// (50,50) it runs from x 40 to x 60.
			g.DrawLine(pen, new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y), new System.Drawing.Point(mCenter.X+mSize.Width/2, mCenter.Y));
			g.DrawLine(pen, new System.Drawing.Point(mCenter.X, mCenter.Y-mSize.Height/2), new System.Drawing.Point(mCenter.X, mCenter.Y+mSize.Height/2));
			
			// draw cross outline
			System.Drawing.Drawing2D.GraphicsPath graphPath = new System.Drawing.Drawing2D.GraphicsPath();
			pen.Color = System.Drawing.Color.Black;
			pen.Width = 1;
			// The outline visits the 12 corners of the cross and repeats the first point to close
			// it. lineThickness/2 is integer division, so with thickness 5 the outlined arms are 4
			// pixels wide (centre ±2) while the strokes are 5.
			graphPath.AddLines(new System.Drawing.Point[]{
															 new System.Drawing.Point(mCenter.X-lineThickness/2, mCenter.Y-lineThickness/2),
				                                             new System.Drawing.Point(mCenter.X-lineThickness/2, mCenter.Y-mSize.Height/2),
															 new System.Drawing.Point(mCenter.X+lineThickness/2, mCenter.Y-mSize.Height/2),
															 new System.Drawing.Point(mCenter.X+lineThickness/2, mCenter.Y-lineThickness/2),
															 new System.Drawing.Point(mCenter.X+mSize.Width/2, mCenter.Y-lineThickness/2),
															 new System.Drawing.Point(mCenter.X+mSize.Width/2, mCenter.Y+lineThickness/2),
															 new System.Drawing.Point(mCenter.X+lineThickness/2, mCenter.Y+lineThickness/2),
															 new System.Drawing.Point(mCenter.X+lineThickness/2, mCenter.Y+mSize.Height/2),
															 new System.Drawing.Point(mCenter.X-lineThickness/2, mCenter.Y+mSize.Height/2),
															 new System.Drawing.Point(mCenter.X-lineThickness/2, mCenter.Y+lineThickness/2),
															 new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y+lineThickness/2),
															 new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y-lineThickness/2),
															 new System.Drawing.Point(mCenter.X-lineThickness/2, mCenter.Y-lineThickness/2)
															 });
			g.DrawPath(pen, graphPath);
			pen.Dispose();
			graphPath.Dispose();

			// The fill brush is passed on so the selection markers match the cross colour, and it
			// is disposed only afterwards.
			if (base.mSelected)
			{
				base.PaintSelection(g, brush);
			}
			brush.Dispose();
		}
	}
}
