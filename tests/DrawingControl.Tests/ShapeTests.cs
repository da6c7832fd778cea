/*
 * Tests the shapes and the tool types on their own, without a control: each shape is painted into
 * a 100 by 100 bitmap, and its pixels, Contains and MouseOverEdge answers are checked against the
 * geometry of a box centred at (50,50). Further tests check what ShapeTool makes and how Alpha
 * sets its colour, the name list of ShapeToolConverter, edge hits on wide shapes and triangle
 * slopes, and the selection marks.
 */
using System;
using System.Drawing;
using System.Linq;
using DrawingControlFinal;
using Xunit;

public class ShapeTests
{
	/// <summary>
	/// A 30-pixel box around (50,50) spans 35 to 65 on both axes, which the pixel and hit points
	/// below rely on.
	/// </summary>
	static readonly Point Centre = new Point(50, 50);
	static readonly Size Box = new Size(30, 30);

	/// <summary>
	/// The Graphics is disposed before the bitmap is returned.
	/// </summary>
	static Bitmap Painted(BaseShape shape)
	{
		Bitmap bitmap = new Bitmap(100, 100);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			shape.Paint(g);
		}
		return bitmap;
	}

	[Fact]
	public void ShapeToolCreatesItsShapesTakesAlphaAndNamesItself()
	{
		foreach (Type type in new[] { typeof(Circle), typeof(Square), typeof(Triangle), typeof(Cross), typeof(MyRectangle), typeof(CustomIcon) })
		{
			BaseShape shape = Host.Tool(type, 12).CreateShape(Centre);
			Assert.IsType(type, shape);
			Assert.Equal(Centre, shape.Center);
			Assert.Equal(new Size(12, 12), shape.ShapeSize);
		}
		// The Line tool makes no shape on a click; lines come only from dragging.
		Assert.Null(Host.Tool(typeof(Line)).CreateShape(Centre));

		ShapeTool tool = Host.Tool(typeof(Circle));
		tool.Alpha = 0;
		Assert.Equal(0, tool.ForeColor.A);
		tool.Alpha = 255;
		Assert.Equal(Color.FromArgb(255, Color.Red), tool.ForeColor);
		// Values outside 0 to 255 throw and leave Alpha at 255.
		Assert.Throws<ArgumentException>(() => tool.Alpha = 256);
		Assert.Throws<ArgumentException>(() => tool.Alpha = -1);
		Assert.Equal(255, tool.Alpha);
		Assert.Equal("Circle", tool.ToString());
		Assert.Equal("<Unnamed>", new ShapeTool().ToString());
	}

	[Fact]
	public void ShapeToolConverterMapsNamesAndTypes()
	{
		ShapeToolConverter converter = new ShapeToolConverter();
		// The converter offers six names, with no MyRectangle among them, and each name converts
		// to its type and back.
		Assert.Equal(new[] { "Circle", "Square", "Triangle", "Cross", "Line", "CustomIcon" }, converter.GetStandardValues(null).Cast<string>());
		foreach (string name in converter.GetStandardValues(null))
		{
			Type type = (Type)converter.ConvertFrom(name);
			Assert.Equal(name, type.Name);
			Assert.Equal(name, converter.ConvertTo(type, typeof(string)));
		}
		Assert.Throws<ArgumentException>(() => converter.ConvertFrom("Hexagon"));
	}

	[Fact]
	public void EachShapePaintsItselfAndAnswersForItsOwnArea()
	{
		BaseShape[] shapes =
		{
			new Circle(Color.Red, Centre, Box),
			new Square(Color.Red, Centre, Box),
			new MyRectangle(Color.Red, Centre, Box),
			new Triangle(Color.Red, Centre, Box),
			new Cross(Color.Red, Centre, Box),
			new CustomIcon(SystemIcons.Error, Centre, Box),
		};
		foreach (BaseShape shape in shapes)
		{
			Assert.NotEqual(0, Painted(shape).GetPixel(50, 52).A);
			// (60,60) is 14.1 from the centre, inside even the circle's radius of 15, while
			// (70,50) lies past the right side at 65.
			Assert.True(shape.Contains(new Point(60, 60)));
			Assert.False(shape.Contains(new Point(70, 50)));
			ShapeEdge edge;
			Assert.False(shape.MouseOverEdge(50, 52, out edge));
		}
		ShapeEdge side;
		// The circle's right edge lies at x 65, and the triangle's bottom edge at y 65.
		Assert.True(shapes[0].MouseOverEdge(65, 50, out side));
		Assert.Equal(ShapeEdge.right, side);
		Assert.True(shapes[3].MouseOverEdge(45, 65, out side));
		Assert.Equal(ShapeEdge.bottom, side);

		Bitmap text = Painted(new TextDrawing("Hi", Color.Red, Centre, Box));
		Assert.Contains(Enumerable.Range(35, 30), x => text.GetPixel(x, 50).A != 0);

		Line line = new Line(Color.Red, 6, new Point(10, 50), new Point(90, 50), 7);
		Assert.Equal(Color.FromArgb(255, Color.Red), Painted(line).GetPixel(20, 50));
		Assert.True(line.Contains(new Point(52, 52)));
		Assert.False(line.Contains(new Point(20, 50)));
	}

	[Fact]
	public void TopAndBottomEdgesOfWideShapesSpanTheirWidth()
	{
		ShapeEdge edge;
		MyRectangle wide = new MyRectangle(Color.Red, new Point(100, 100), new Size(40, 20));
		// A 40 by 20 rectangle at (100,100) has its top edge at y 90, running from x 80 to 120, so
		// x 125 misses it.
		Assert.True(wide.MouseOverEdge(115, 90, out edge));
		Assert.Equal(ShapeEdge.top, edge);
		Assert.False(wide.MouseOverEdge(125, 90, out edge));

		Triangle triangle = new Triangle(Color.Red, new Point(100, 100), new Size(40, 20));
		Assert.True(triangle.MouseOverEdge(120, 109, out edge));
		Assert.Equal(ShapeEdge.bottom, edge);
		Assert.False(triangle.MouseOverEdge(110, 90, out edge));
	}

	[Fact]
	public void TriangleSidesMatchPointsOnTheirSlopeOnly()
	{
		ShapeEdge edge;
		Triangle triangle = new Triangle(Color.Red, new Point(100, 100), new Size(40, 30));
		// The left side runs from the apex (100,85) to the corner (80,115), so at y 88 it lies at
		// x 98; at y 114 it lies near x 80.7, and x 71 misses it.
		Assert.True(triangle.MouseOverEdge(98, 88, out edge));
		Assert.Equal(ShapeEdge.left, edge);
		Assert.False(triangle.MouseOverEdge(71, 114, out edge));
	}

	[Fact]
	public void SelectedShapeShowsItsBoundsAndEdgeMarks()
	{
		Circle circle = new Circle(Color.Red, Centre, Box);
		circle.SelectionBoxColor = Color.Blue;
		Assert.Equal(0, Painted(circle).GetPixel(35, 35).A);
		circle.Selected = true;
		Bitmap selected = Painted(circle);
		// Once selected, the shape is framed by its bounds in SelectionBoxColor, here at the
		// corner (35,35) and along the right side.
		Assert.Equal(Color.FromArgb(255, Color.Blue), selected.GetPixel(35, 35));
		Assert.Equal(Color.FromArgb(255, Color.Blue), selected.GetPixel(65, 40));
		// Edge marks sit 2 pixels beyond the middle of each side and are drawn in the shape's own
		// colour.
		foreach (Point mark in new[] { new Point(50, 33), new Point(50, 67), new Point(33, 50), new Point(67, 50) })
		{
			Assert.Equal(Color.FromArgb(255, Color.Red), selected.GetPixel(mark.X, mark.Y));
		}
	}
}
