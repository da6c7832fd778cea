using System;
// the Line class derives from BaseShape and serves to draw a line from the
// creation start point, to the end point specified upon mouse release.
// A series of lines can be drawn simulating a free-form draw tool since mouse
// movement events are continuously probed when the mouse is clicked and dragged
namespace DrawingControlFinal
{
	[Serializable]
	public class Line : BaseShape
	{
		// member variables
		private System.Drawing.Point mStartPoint;
		private System.Drawing.Point mEndPoint;
		/// <summary>
		/// All segments of one freehand stroke share an ID so they can be deleted together.
		/// </summary>
		private int mID = 0;
		// constructor
		public Line(System.Drawing.Color ForegroundColor, int Width, System.Drawing.Point startPoint, System.Drawing.Point endPoint, int randID) : base(ForegroundColor, new System.Drawing.Point(0,0), new System.Drawing.Size(Width, Width))
		{
			// Width sets the pen thickness and the square hit area used by Contains.
			mSize = new System.Drawing.Size(Width, Width);
			// The centre is the segment midpoint using integer division, e.g. from (0,0) to (5,7)
			// it is (2,3).
			this.mCenter = new System.Drawing.Point((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
			this.mStartPoint = startPoint;
			this.mEndPoint = endPoint;
			mID = randID;
		}
		public override void Paint(System.Drawing.Graphics g)
		{
			System.Drawing.Pen pen = new System.Drawing.Pen(this.mForeColor, mSize.Width);
			// Resets smoothing on the shared Graphics, which other shapes may have set to
			// antialias.
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			g.DrawLine(pen, mStartPoint, mEndPoint);
			pen.Dispose();
		}
		// if the mouse is within distance(math.sqrt(height*height + width*width)) of the center, then insid e the circle
		public override bool Contains(System.Drawing.Point p)
		{
			int lineXDistance = p.X - mCenter.X;
			int lineYDistance = p.Y - mCenter.Y;
			// The distance is rounded to an integer before it is compared.
			int lineDistance = Convert.ToInt32(Math.Sqrt((lineXDistance * lineXDistance) + (lineYDistance * lineYDistance)));

			// The radius is half the diagonal of a Width by Width square, about 0.707 times Width,
			// so it depends on the pen width, not the length of the segment.
			bool isWithinBounds = lineDistance < Math.Sqrt((Math.Pow(mSize.Width, 2) + (Math.Pow(mSize.Height, 2)))) / 2;
			return isWithinBounds;
		}
		public System.Drawing.Point StartPoint
		{
			get { return mStartPoint; }
			set { mStartPoint = value; }
		}
		public System.Drawing.Point EndPoint
		{
			get { return mEndPoint; }
			set { mEndPoint = value; }
		}

		public int ID
		{
			get { return mID; }
			set { mID = value; }
		}
		
	}
}
