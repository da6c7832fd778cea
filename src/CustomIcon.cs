/*
 * Draws a stored icon stretched into the shape's bounding box, with the selection box when
 * selected; with no icon, only the selection can appear.
 */
using System;
// This new Shape allows the user to specify which icon to draw
namespace DrawingControlFinal
{
	[Serializable]
	public class CustomIcon : BaseShape
	{
		private System.Drawing.Icon mIcon;
		public CustomIcon(System.Drawing.Icon shapeIcon, System.Drawing.Point Center, System.Drawing.Size size) : base(Center, size)
		{
			if (shapeIcon != null)
				mIcon = shapeIcon;
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			if (mIcon != null)
			{
				g.DrawIcon(mIcon, new System.Drawing.Rectangle(new System.Drawing.Point(mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2), mSize));
			}
			if (mSelected)
			{
				// The markers use a fixed semi-transparent grey, since this constructor sets no
				// foreground colour.
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, 100, 100, 100));
				this.PaintSelection(g, brush);
				brush.Dispose();
			}

		}
	}
}
