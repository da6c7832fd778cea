/*
 * Draws a text string in the foreground colour with its top-left at the bounding-box corner, plus
 * the selection box when selected.
 */
using System;
// This new Shape allows the user to write text in the color of users design
namespace DrawingControlFinal
{
	[Serializable]
	public class TextDrawing : BaseShape
	{
		private string mText;

		public TextDrawing(string textString, System.Drawing.Color ForeColor, System.Drawing.Point Center, System.Drawing.Size size) : base(ForeColor, Center, size)
		{
			mText = textString;
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			// The font is fixed at 24-point Verdana, so the stored size only positions the text
			// and never scales it; the text can run outside the box used for hit testing.
			System.Drawing.Font font = new System.Drawing.Font("Verdana", 24, System.Drawing.GraphicsUnit.Point);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(mForeColor);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			g.DrawString(mText, font, brush, mCenter.X-mSize.Width/2, mCenter.Y-mSize.Height/2);
			brush.Dispose();
			font.Dispose();
			if (mSelected)
			{
				System.Drawing.SolidBrush selectionBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, 100, 100, 100));
				this.PaintSelection(g, selectionBrush);
				selectionBrush.Dispose();
			}

		}
	}
}
