/*
 * Builds the fixture the control tests share: a DrawingToolControl on a shown form with the given
 * tools and a 200 by 150 wallpaper, plus reflection helpers. The helpers reach its private fields
 * and raise mouse events on its picture box. Tests run one at a time, because message boxes,
 * standard error and shown forms are shared.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DrawingControlFinal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Puts DrawingToolControl on a shown form the way a host program does, and drives its picture box.
static class Host
{
	public static DrawingToolControl Show(params ShapeTool[] tools)
	{
		Form form = new Form();
		DrawingToolControl control = new DrawingToolControl();
		// Tools go in before the wallpaper and before the form is shown, so the first legend
		// already holds them.
		foreach (ShapeTool tool in tools)
		{
			control.ShapeTools.Add(tool);
		}
		control.AutoSize = false;
		control.Size = new Size(200, 200);
		control.WallPaper = new Bitmap(200, 150);
		form.Controls.Add(control);
		form.Show();
		return control;
	}

	public static ShapeTool Tool(Type shapeType, int size = 20)
	{
		return new ShapeTool(shapeType, shapeType.Name, Color.Red, new Size(size, size));
	}

	public static T Get<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	public static ShapeList Shapes(DrawingToolControl control)
	{
		return Get<ShapeList>(control, "shapes");
	}

	public static FlowLayoutPanel Legend(DrawingToolControl control)
	{
		return Get<FlowLayoutPanel>(control, "flowLayoutPanel1");
	}

	// Raises MouseDown, MouseMove or MouseUp on the picture box, so the handlers wired in InitializeComponent run.
	public static void Mouse(DrawingToolControl control, string name, MouseButtons button, int x, int y)
	{
		PictureBox picture = Get<PictureBox>(control, "pictureBox1");
		// The protected OnMouseDown, OnMouseMove or OnMouseUp is picked by name and called by
		// reflection.
		MethodInfo raise = typeof(Control).GetMethod("OnMouse" + name, BindingFlags.NonPublic | BindingFlags.Instance);
		try
		{
			raise.Invoke(picture, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
		}
		catch (TargetInvocationException e)
		{
			// Unwrapping the inner exception lets tests assert on what the control threw.
			throw e.InnerException;
		}
	}

	/// <summary>
	/// Press then release at one point with no move in between, which is a click to the control.
	/// </summary>
	public static void Click(DrawingToolControl control, MouseButtons button, int x, int y)
	{
		Mouse(control, "Down", button, x, y);
		Mouse(control, "Up", button, x, y);
	}

	public static ToolStripMenuItem MenuItem(DrawingToolControl control, string field)
	{
		return Get<ToolStripMenuItem>(control, field);
	}
}
