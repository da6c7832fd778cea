/*
 * Checks DrawingToolControl end to end: each test builds a shown control through Host, drives its
 * picture box with raised mouse events, and then reads private fields such as shapes,
 * selectedShape and the legend panel. The tests cover placing, sizing, moving and deleting shapes,
 * building the legend, clearing, and saving and loading drawings. They also check the legend and
 * collection editor's refusal of an icon tool without an icon, and the message shown when the
 * toolbox is empty. Several tests share one process-wide resource, such as standard error or the
 * open message box, so Host turns off parallel runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DrawingControlFinal;
using Xunit;

public class ControlTests
{
	[Fact]
	public void LegendHoldsOneIconButtonPerTypedToolAndRefusesACustomIconWithoutIcon()
	{
		ShapeTool untyped = new ShapeTool();
		// The untyped tool gets no button, so three buttons are made, but the error message
		// further down still counts it: Circle [0], untyped [1], Line [2], Info [3], Blank [4].
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)), untyped, Host.Tool(typeof(Line)),
			new ShapeTool(typeof(CustomIcon), "Info", SystemIcons.Information, new Size(20, 20)));
		RadioButton[] buttons = Host.Legend(control).Controls.Cast<RadioButton>().ToArray();
		Assert.Equal(new[] { "Circle", "Line", "Info" }, buttons.Select(b => b.Text));
		Assert.All(buttons, b => Assert.Equal(new Size(15, 15), b.Image.Size));
		Assert.True(buttons[0].Checked);

		control.ShapeTools.Add(new ShapeTool(typeof(CustomIcon), "Blank", (Icon)null, new Size(20, 20)));
		// Setting LegendFont rebuilds the legend, and that rebuild is what meets the icon tool
		// with no icon.
		ArgumentException e = Assert.Throws<ArgumentException>(() => control.LegendFont = new Font("Arial", 12));
		Assert.Equal("There is currently no Shape Icon specificed for Member:[4] Blank.", e.Message);
	}

	[Fact]
	public void CheckingALegendButtonPicksTheToolForTheNextClick()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)), Host.Tool(typeof(Square)));
		((RadioButton)Host.Legend(control).Controls[1]).Checked = true;
		Assert.Equal(1, control.ActiveShapeTool);
		Host.Click(control, MouseButtons.Left, 50, 50);
		Assert.IsType<Square>(Host.Shapes(control)[0]);

		Host.Click(control, MouseButtons.Right, 50, 50);
		Assert.True(Host.Shapes(control)[0].Selected);
		// Changing the active tool clears the selection made by the right click.
		control.ActiveShapeTool = 0;
		Assert.False(Host.Shapes(control)[0].Selected);
	}

	[Fact]
	public void ClickPlacesAShapeOfTheToolCentredOnTheClickAndADragSizesIt()
	{
		ShapeTool tool = Host.Tool(typeof(Square));
		// Alpha 128 goes into the tool's colour, so the pixel at the placed square's centre reads
		// red at alpha 128.
		tool.Alpha = 128;
		DrawingToolControl control = Host.Show(tool);
		int changes = 0;
		control.ChangesMade += (s, e) => changes++;
		Host.Click(control, MouseButtons.Left, 50, 60);
		BaseShape placed = Host.Shapes(control)[0];
		Assert.Equal(new Point(50, 60), placed.Center);
		Assert.Equal(new Size(20, 20), placed.ShapeSize);
		Bitmap bitmap = new Bitmap(100, 100);
		placed.Paint(Graphics.FromImage(bitmap));
		Assert.Equal(Color.FromArgb(128, Color.Red), bitmap.GetPixel(50, 60));

		// (120,60) lies outside the square, which spans 40 to 60 across and 50 to 70 down, so a
		// new shape starts here; it is held as selectedShape and is not yet counted in ItemCount.
		Host.Mouse(control, "Down", MouseButtons.Left, 120, 60);
		BaseShape held = Host.Get<BaseShape>(control, "selectedShape");
		Assert.True(held.Selected);
		Assert.Equal(1, control.ItemCount);
		// Moving 15 pixels right and down from the press point gives a size of twice that offset,
		// 30 by 30, around the press point.
		Host.Mouse(control, "Move", MouseButtons.Left, 135, 75);
		// Resetting the counter here means only the release is counted, and it raises ChangesMade
		// once.
		changes = 0;
		Host.Mouse(control, "Up", MouseButtons.Left, 135, 75);
		Assert.Equal(2, control.ItemCount);
		Assert.Same(held, Host.Shapes(control)[1]);
		Assert.False(held.Selected);
		Assert.Equal(new Size(30, 30), held.ShapeSize);
		Assert.Equal(1, changes);
	}

	[Fact]
	public void LeftDragWithALineToolLaysOneStrokeOfSegments()
	{
		ShapeTool pen = new ShapeTool(typeof(Line), "Pen", Color.Blue, new Size(5, 5));
		DrawingToolControl control = Host.Show(pen);
		Host.Mouse(control, "Down", MouseButtons.Left, 10, 10);
		// (13,12) is about 3.6 pixels from the start and lays no segment; the 10-pixel move to
		// (20,10) and the 6-pixel move to (20,16) each lay one.
		Host.Mouse(control, "Move", MouseButtons.Left, 13, 12);
		Host.Mouse(control, "Move", MouseButtons.Left, 20, 10);
		Host.Mouse(control, "Move", MouseButtons.Left, 20, 16);
		Host.Mouse(control, "Up", MouseButtons.Left, 20, 16);
		Line[] lines = Host.Shapes(control).Cast<Line>().ToArray();
		Assert.Equal(2, lines.Length);
		Assert.Equal(new Point(10, 10), lines[0].StartPoint);
		Assert.Equal(new Point(20, 10), lines[0].EndPoint);
		Assert.Equal(new Point(20, 16), lines[1].EndPoint);
		// Both segments share one ID, which marks them as a single stroke for delete.
		Assert.Equal(lines[0].ID, lines[1].ID);
		Assert.Equal(new Size(5, 5), lines[1].ShapeSize);
	}

	[Fact]
	public void DraggingAnEdgeResizesAroundTheCentreNeverBelowFour()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Square)));
		Host.Click(control, MouseButtons.Left, 50, 50);
		BaseShape square = Host.Shapes(control)[0];
		// The 20-pixel square centred at (50,50) has its top edge at y 40 and its right edge at x
		// 60, so hovering there picks the vertical or horizontal size cursor.
		Host.Mouse(control, "Move", MouseButtons.None, 50, 40);
		Assert.Equal(Cursors.SizeNS, control.Cursor);
		Host.Mouse(control, "Move", MouseButtons.None, 60, 50);
		Assert.Equal(Cursors.SizeWE, control.Cursor);
		Host.Mouse(control, "Down", MouseButtons.Left, 60, 50);
		// The right edge dragged to x 70 is 20 from the centre, and the size becomes twice that on
		// both sides: 40 by 40.
		Host.Mouse(control, "Move", MouseButtons.Left, 70, 50);
		Assert.Equal(new Size(40, 40), square.ShapeSize);
		// At x 51 the distance is 1, which would give 2, but the size stops at 4; the centre stays
		// at (50,50).
		Host.Mouse(control, "Move", MouseButtons.Left, 51, 50);
		Host.Mouse(control, "Up", MouseButtons.Left, 51, 50);
		Assert.Equal(new Size(4, 4), square.ShapeSize);
		Assert.Equal(new Point(50, 50), square.Center);
	}

	[Fact]
	public void DraggingTheInsideMovesTheShapeKeptInsideThePicture()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		Host.Click(control, MouseButtons.Left, 50, 50);
		BaseShape circle = Host.Shapes(control)[0];
		// (52,50) is inside the circle and away from its edge at x 60, so the drag moves rather
		// than resizes.
		Host.Mouse(control, "Down", MouseButtons.Left, 52, 50);
		Host.Mouse(control, "Move", MouseButtons.Left, 58, 55);
		Host.Mouse(control, "Up", MouseButtons.Left, 58, 55);
		// The centre goes to the cursor, not by the offset from where it was grabbed: grabbing at
		// (52,50) and releasing at (58,55) leaves the centre at (58,55).
		Assert.Equal(new Point(58, 55), circle.Center);
		Assert.Equal(1, control.ItemCount);

		// DoMoveShape clamps the centre to x from 0 to Width and y from 0 to Height less the
		// legend's height.
		control.DoMoveShape(circle, new Point(-5, 999));
		Assert.Equal(new Point(0, control.Height - Host.Legend(control).Height), circle.Center);
		control.DoMoveShape(circle, new Point(999, -5));
		Assert.Equal(new Point(control.Width, 0), circle.Center);
	}

	[Fact]
	public void RightClickSelectsAShapeForDeleteAndDeleteTakesAWholeStroke()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)), new ShapeTool(typeof(Line), "Pen", Color.Blue, new Size(4, 4)));
		ToolStripMenuItem delete = Host.MenuItem(control, "deleteToolStripMenuItem");
		Host.Click(control, MouseButtons.Left, 50, 50);
		Host.Click(control, MouseButtons.Left, 100, 50);
		// (150,120) hits no shape, so the delete item stays hidden.
		Host.Click(control, MouseButtons.Right, 150, 120);
		Assert.False(delete.Available);

		// A right click on a shape selects it and shows delete; deleting then leaves only the
		// circle at (100,50).
		Host.Click(control, MouseButtons.Right, 50, 50);
		Assert.True(Host.Shapes(control)[0].Selected);
		Assert.True(delete.Available);
		delete.PerformClick();
		Assert.Equal(1, control.ItemCount);
		Assert.Equal(new Point(100, 50), Host.Shapes(control)[0].Center);

		control.ActiveShapeTool = 1;
		Host.Mouse(control, "Down", MouseButtons.Left, 10, 100);
		// Two 10-pixel moves with the 4-pixel pen lay two segments, bringing ItemCount to 3.
		Host.Mouse(control, "Move", MouseButtons.Left, 20, 100);
		Host.Mouse(control, "Move", MouseButtons.Left, 30, 100);
		Host.Mouse(control, "Up", MouseButtons.Left, 30, 100);
		Assert.Equal(3, control.ItemCount);
		// A right click on one segment selects it, and delete removes every segment with its ID,
		// leaving the circle.
		Host.Click(control, MouseButtons.Right, 25, 100);
		delete.PerformClick();
		Assert.Equal(1, control.ItemCount);
		Assert.IsType<Circle>(Host.Shapes(control)[0]);
	}

	[Fact]
	public void ClearAllRemovesShapesAndRestoresTheFirstLoad()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		Image firstWallPaper = control.WallPaper;
		ShapeToolBox firstTools = control.ShapeTools;
		Host.Click(control, MouseButtons.Left, 50, 50);
		// A new wallpaper and toolbox are set after the first load; the width follows the
		// 300-pixel picture.
		control.WallPaper = new Bitmap(300, 100);
		control.ShapeTools = new ShapeToolBox();
		Assert.Equal(300, control.Width);

		// Clear removes all shapes and puts back the very wallpaper, toolbox and 200 by 200 size
		// the control first had.
		Host.MenuItem(control, "clearToolStripMenuItem").PerformClick();
		Assert.Equal(0, control.ItemCount);
		Assert.Same(firstWallPaper, control.WallPaper);
		Assert.Same(firstTools, control.ShapeTools);
		Assert.Equal(new Size(200, 200), control.Size);
	}

	[Fact]
	public void SerializeShapesToAFileWritesTheShapeList()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Triangle)));
		Host.Click(control, MouseButtons.Left, 40, 30);
		string file = Path.GetTempFileName();
		// The file form is a bare BinaryFormatter ShapeList with no mark and no binder, so a plain
		// formatter reads it back.
		control.SerializeShapes(file);
		using (FileStream stream = File.OpenRead(file))
		{
			ShapeList read = (ShapeList)new BinaryFormatter().Deserialize(stream);
			Assert.Equal(1, read.Count);
			Assert.Equal(new Point(40, 30), read[0].Center);
		}
		File.Delete(file);
	}

	// A shape type that no drawing tool makes, so stored drawing data never holds it.
	[Serializable]
	class Foreign : Circle
	{
		public Foreign() : base(Color.Red, new Point(5, 5), new Size(4, 4)) { }
	}

	[Fact]
	public void SerializedDrawingRestoresShapesWallPaperAndTools()
	{
		DrawingToolControl source = Host.Show(Host.Tool(typeof(Circle)), Host.Tool(typeof(Cross)));
		// With no shapes there is nothing to save, and the result is null.
		Assert.Null(source.SerializeShapes());
		Host.Click(source, MouseButtons.Left, 40, 30);
		source.WallPaper = new Bitmap(180, 120);
		byte[] data = source.SerializeShapes();
		// The byte form starts with the ASCII mark v01v and also holds the wallpaper and the
		// tools.
		Assert.Equal("v01v", System.Text.Encoding.ASCII.GetString(data, 0, 4));

		DrawingToolControl target = Host.Show(Host.Tool(typeof(Square)));
		target.DeserializeShapes(data);
		Assert.Equal(1, target.ItemCount);
		Assert.Equal(new Point(40, 30), Host.Shapes(target)[0].Center);
		Assert.Equal(new Size(180, 120), target.WallPaper.Size);
		// Loading replaces the target's own toolbox with the saved one, so tool 1 is now the
		// Cross.
		Assert.Equal(typeof(Cross), target.ShapeTools[1].ShapeType);

		ShapeList shown = Host.Shapes(target);
		target.DeserializeShapes(target.SerializeShapes());
		// Loading keeps the same ShapeList object in the field.
		Assert.Same(shown, Host.Shapes(target));

		Host.Shapes(source).Add(new Foreign());
		// Foreign lives outside the drawing assembly, so the binder refuses it; after the failure
		// the target still holds the same list object.
		Assert.Throws<SerializationException>(() => target.DeserializeShapes(source.SerializeShapes()));
		Assert.Same(shown, Host.Shapes(target));
	}

	[Fact]
	public void DrawingWithoutAWallPaperSavesRestoresAndRenders()
	{
		Form form = new Form();
		DrawingToolControl source = new DrawingToolControl();
		source.ShapeTools.Add(Host.Tool(typeof(Circle)));
		// The control is shown with no wallpaper at all, unlike Host.Show.
		form.Controls.Add(source);
		form.Show();
		Host.Click(source, MouseButtons.Left, 20, 20);
		byte[] data = source.SerializeShapes();
		Assert.NotEmpty(source.SerializeImage());

		DrawingToolControl target = Host.Show(Host.Tool(typeof(Circle)));
		target.DeserializeShapes(data);
		// The saved data held no wallpaper, so the loaded target has none either.
		Assert.Null(target.WallPaper);
		Assert.Equal(new Point(20, 20), Host.Shapes(target)[0].Center);
	}

	[Fact]
	public void UnreadableDrawingIsLoggedAndThrown()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			// The mark is right but the bytes after it are not a drawing, so reading fails.
			Assert.ThrowsAny<Exception>(() => control.DeserializeShapes(new byte[] { (byte)'v', (byte)'0', (byte)'1', (byte)'v', 1, 2, 3 }));
		}
		finally
		{
			// Standard error is put back in finally so that later tests still write to it.
			Console.SetError(error);
		}
		// The logger writes the number and the message as one line, so the captured text starts
		// with this number.
		Assert.StartsWith("124225", log.ToString());
		// The failed load leaves the control working, and a click still places a shape.
		Host.Click(control, MouseButtons.Left, 50, 50);
		Assert.Equal(1, control.ItemCount);
	}

	[Fact]
	public void SerializeImageRendersPictureShapesAndLegendAsJpeg()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		Host.Click(control, MouseButtons.Left, 50, 50);
		Host.Click(control, MouseButtons.Right, 50, 50);
		byte[] data = control.SerializeImage();
		// Making the image clears the selection first, so no selection box is drawn into the JPEG.
		Assert.False(Host.Shapes(control)[0].Selected);
		// A second call returns the same array object.
		Assert.Same(data, control.SerializeImage());
		using (Image image = Image.FromStream(new MemoryStream(data)))
		{
			Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
			Assert.Equal(200, image.Width);
			// The picture is the picture box stacked over the legend, as wide as the 200-pixel
			// control.
			Assert.Equal(Host.Get<PictureBox>(control, "pictureBox1").Height + Host.Legend(control).Height, image.Height);
		}
	}

	[Fact]
	public void DeserializeImageMakesTheWallPaper()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		MemoryStream png = new MemoryStream();
		new Bitmap(120, 90).Save(png, ImageFormat.Png);
		// Any image format that GDI+ reads is accepted, here PNG, and the wallpaper takes that
		// image's size.
		control.DeserializeImage(png.ToArray());
		Assert.Equal(new Size(120, 90), control.WallPaper.Size);
	}

	[Fact]
	public void AnotherWallPaperResizesTheControlToIt()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		control.WallPaper = new Bitmap(260, 110);
		Assert.Equal(260, control.Width);
		// The height is the picture's 110, plus 2, plus the legend panel's height.
		Assert.Equal(110 + 2 + Host.Legend(control).Height, control.Height);
	}

	[Fact]
	public void LegendFontRebuildsTheLegend()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)), Host.Tool(typeof(Square)));
		Font font = new Font("Arial", 14);
		control.LegendFont = font;
		Assert.Equal(2, Host.Legend(control).Controls.Count);
		// The rebuilt buttons share the very Font object that was set.
		Assert.All(Host.Legend(control).Controls.Cast<Control>(), b => Assert.Same(font, b.Font));
	}

	[Fact]
	public void AddingAToolThroughIListRaisesShapeToolAddedAndRebuildsTheLegend()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		int added = 0;
		control.ShapeTools.ShapeToolAdded += (s, e) => added++;
		((IList)control.ShapeTools).Add(Host.Tool(typeof(Cross)));
		// Adding through the non-generic IList still raises ShapeToolAdded and rebuilds the
		// legend.
		Assert.Equal(1, added);
		Assert.Equal("Cross", Host.Legend(control).Controls[1].Text);
	}

	[Fact]
	public void ShapeToolsEditorOpensAsAToolWindowAndRefusesCancelWithoutIcon()
	{
		DrawingToolControl control = Host.Show(Host.Tool(typeof(Circle)));
		control.ShapeTools.Add(new ShapeTool(typeof(CustomIcon), "Blank", (Icon)null, new Size(20, 20)));
		PropertyDescriptor property = TypeDescriptor.GetProperties(control)["ShapeTools"];
		// The editor comes from the ShapeTools property's editor attribute, the same way the
		// designer finds it.
		DrawingControl.CustomCollectionEditor editor = (DrawingControl.CustomCollectionEditor)property.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
		EditorHost host = new EditorHost { Instance = control, PropertyDescriptor = property };
		// EditValue shows its form through the host; pressing Cancel checks the tools and throws
		// for Blank, which is tool 1.
		ArgumentException e = Assert.Throws<ArgumentException>(() => editor.EditValue(host, host, control.ShapeTools));
		Assert.Equal("There is currently no Shape Icon specificed for Member:[1] Blank.", e.Message);
		Assert.False(host.Shown.ControlBox);
		Assert.Equal(FormBorderStyle.SizableToolWindow, host.Shown.FormBorderStyle);
	}

	// The design-time side of the collection editor: its ShowDialog presses the form's Cancel button.
	class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		/// <summary>
		/// The form passed to ShowDialog, kept so the test can read its border and control box.
		/// </summary>
		public Form Shown;
		public object Instance { get; set; }
		public PropertyDescriptor PropertyDescriptor { get; set; }
		public IContainer Container { get { return null; } }
		public bool OnComponentChanging() { return true; }
		public void OnComponentChanged() { }
		/// <summary>
		/// The collection editor asks for IWindowsFormsEditorService to show its form; this host
		/// answers that one service and no other.
		/// </summary>
		public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
		public void CloseDropDown() { }
		public void DropDownControl(Control control) { }
		public DialogResult ShowDialog(Form dialog)
		{
			Shown = dialog;
			Button cancel = Find(dialog).First(b => b.Text == "Cancel");
			try
			{
				// The protected OnClick is called directly, so the Cancel button's handlers run
				// even though the dialog is never shown.
				typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cancel, new object[] { EventArgs.Empty });
			}
			catch (TargetInvocationException e)
			{
				// Rethrowing the inner exception lets the test see the ArgumentException rather
				// than the reflection wrapper.
				throw e.InnerException;
			}
			return DialogResult.Cancel;
		}
		/// <summary>
		/// Walks every nested control depth first, because the Cancel button sits inside panels and
		/// not on the form itself.
		/// </summary>
		static System.Collections.Generic.IEnumerable<Button> Find(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is Button)
					yield return (Button)child;
				foreach (Button inner in Find(child))
					yield return inner;
			}
		}
	}

	[Fact]
	public void EmptyToolboxAnswersAClickWithAMessageAndKeepsRunning()
	{
		DrawingToolControl control = Host.Show();
		string shown = null;
		// MessageBox.Show blocks the test thread in a modal loop; this timer ticks inside that
		// loop, reads the text of the form that has a msgbox_text field and closes it.
		Timer closer = new Timer { Interval = 50 };
		closer.Tick += (s, e) =>
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					shown = (string)text.GetValue(form);
					form.Close();
				}
			}
		};
		closer.Start();
		// Moving over an empty toolbox shows no message; only the click does.
		Host.Mouse(control, "Move", MouseButtons.None, 50, 50);
		Host.Click(control, MouseButtons.Left, 50, 50);
		closer.Stop();
		Assert.Equal("No tools in toolbox", shown);
		Assert.Equal(0, control.ItemCount);
	}
}
