// A host form that puts DrawingToolControl over a wallpaper, as a designer-made form does.
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingControlFinal;

namespace Example
{
	public class MainForm : Form
	{
		/// <summary>
		/// Created with the form, so its ShapeTools collection can be filled in the constructor
		/// before the control goes into Controls.
		/// </summary>
		private DrawingToolControl drawingToolControl1 = new DrawingToolControl();

		public MainForm()
		{
			Text = "DrawingControl example";
			ClientSize = new Size(420, 360);
			// A plain 400 by 300 bitmap filled with one colour; the using block disposes only the
			// Graphics, and the bitmap lives on as the control's WallPaper.
			Bitmap wallPaper = new Bitmap(400, 300);
			using (Graphics g = Graphics.FromImage(wallPaper))
			{
				g.Clear(Color.LightSteelBlue);
			}
			Size toolSize = new Size(20, 20);
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(Circle), "Circle", Color.Red, toolSize));
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(Square), "Square", Color.Green, toolSize));
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(Triangle), "Triangle", Color.Yellow, toolSize));
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(Cross), "Cross", Color.Blue, toolSize));
			// The Rectangle tool is twice as wide as high, and a Line tool's size is carried by
			// each segment it lays.
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(MyRectangle), "Rectangle", Color.Orange, new Size(40, 20)));
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(Line), "Line", Color.Black, new Size(3, 3)));
			// The icon tool takes an Icon where the others take a colour; the tests show that a
			// null icon here makes building the legend throw.
			drawingToolControl1.ShapeTools.Add(new ShapeTool(typeof(CustomIcon), "Icon", SystemIcons.Information, toolSize));
			drawingToolControl1.AutoSize = false;
			drawingToolControl1.Location = new Point(10, 10);
			drawingToolControl1.Size = new Size(400, 340);
			drawingToolControl1.WallPaper = wallPaper;
			Controls.Add(drawingToolControl1);
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
