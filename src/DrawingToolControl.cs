/*
 * Lets a user draw shapes over a background image and saves the result either as bytes that
 * rebuild the drawing or as a rendered picture with a legend. The active tool is picked from a row
 * of radio buttons built from ShapeTools. The picture box mouse handlers form a small state
 * machine: a left press on a shape edge starts a resize, a press inside a shape selects it for
 * moving, and a press elsewhere creates a new shape that is held in lastShape until mouse up adds
 * it to the list. Change notifications from the list and its shapes go through shapes_ChangesMade,
 * which clears the cached output of SerializeShapes and SerializeImage and raises ChangesMade
 * unless mBlnSuspendSerialization is set. The first Load stores the starting layout in the
 * r-fields, and ResetInitalImageAndShapes puts it back when Clear is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.IO;

namespace DrawingControlFinal
{
	public partial class DrawingToolControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Applies NonSerialized to the event's backing delegate field, so subscribers are not
		/// written by binary serialization.
		/// </summary>
		[field: NonSerialized]
		public event System.EventHandler ChangesMade;
		/// <summary>
		/// Created once in the constructor from pictureBox1; used to measure legend text and to
		/// paint a shape straight onto the screen during a resize. Disposed in Dispose.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Last known mouse position: the anchor for new shapes and line segments, the reference
		/// for resize deltas and the hit point for right-click selection.
		/// </summary>
		private Point mPoint = new Point(0, 0);
		/// <summary>
		/// Committed shapes in paint order; later entries are drawn on top. DeserializeShapes
		/// replaces this whole object.
		/// </summary>
		private ShapeList shapes = new ShapeList();
		[CategoryAttribute("DrawingToolControl"), DescriptionAttribute("The image format that will be used when saving the image")]
		public ImageFormat SerializedImageFormat
		{
			get
			{
				return mSerializedImageFormat;
			}
			set
			{
				mSerializedImageFormat = value;
			}
		}
		[CategoryAttribute("DrawingToolControl"), DescriptionAttribute("The font to be used in the Legend")]

		public Font LegendFont
		{
			get
			{
				return mLegendFont;
			}
			set
			{
				mLegendFont = value;
				// Rebuilds the legend buttons so their font, margins and sizes follow the new
				// font.
				InitializeRadioButtons();
			}
		}
		[CategoryAttribute("DrawingToolControl"), DescriptionAttribute("Display drawing tool in report when no shapes were drawn")]

		public bool DisplayInReportWhenEmpty
		{
			get
			{
				return this.mDisplayInReportWhenEmpty;
			}
			set
			{
				this.mDisplayInReportWhenEmpty = value;
			}
		}
		private bool mDisplayInReportWhenEmpty = true;
		public int ItemCount
		{
			get
			{
				// Counts only committed shapes; a shape still being drawn sits in lastShape and is
				// not counted until mouse up.
				return this.shapes.Count;
			}
		}
		[Browsable(false)]
		public int ActiveShapeTool
		{
			get
			{
				return this.activeShapeTool;
			}
			set
			{
				// The mouse handlers use this value as an index into shapeTools without a range
				// check, so it must stay below ShapeTools.Count. Changing tools also drops any
				// selection and repaints.
				this.activeShapeTool = value;
				this.shapes.DeselectAll();
				this.selectedShape = null;
				pictureBox1.Invalidate();
			}
		}
		[CategoryAttribute("DrawingToolControl"), DescriptionAttribute("The background image")]
		public Image WallPaper
		{
			get
			{
				return this.mWallPaper;
			}
			set
			{
				// The control is resized to a new image only when it replaces a different existing
				// wallpaper; the first assignment or a null keeps the current size. Example: a
				// 400x300 image with a 27-pixel legend panel makes the control 400 wide and 300 +
				// 2 + 27 = 329 high.
				if (this.mWallPaper != null && value != null && this.mWallPaper.Equals(value) == false)
				{
					try
					{
						Height = value.Height + 2 + flowLayoutPanel1.Height;
						Width = value.Width;
					}
					finally
					{
					}
				}
				this.mWallPaper = value;
				// Reuses the Load handler to rebuild the legend and repaint; the first-load
				// snapshot inside it runs only once.
				DrawingToolControl_Load(this, null);
			}
		}

		/// <summary>
		/// Content visibility makes the designer write out the items of the collection instead of a
		/// reference to it.
		/// </summary>
		[CategoryAttribute("DrawingToolControl"),
		 DescriptionAttribute("A collection of brushes for painting on the background"),
		 Editor(typeof(DrawingControl.CustomCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ShapeToolBox ShapeTools
		{
			get
			{
				return this.shapeTools;
			}
			set
			{
				this.shapeTools = value;
			}
		}
		private Image mWallPaper;
		private Font mLegendFont;
		/// <summary>
		/// Random id drawn on each mouse press and passed to every Line created during that drag,
		/// so the segments of one stroke share it.
		/// </summary>
		private int mRandID;

		/// <summary>
		/// While true, shapes_ChangesMade still clears the caches but does not raise ChangesMade.
		/// Set during drags, line drawing, deletes and deserialization, and cleared on mouse up,
		/// after a move, or when those finish.
		/// </summary>
		private bool mBlnSuspendSerialization = false;

		private ShapeToolBox shapeTools = new ShapeToolBox();
		/// <summary>
		/// Guards the one-time layout snapshot in DrawingToolControl_Load.
		/// </summary>
		private bool mBlnFirstLoad = true;
		/// <summary>
		/// Lets ResetInitalImageAndShapes restore the snapshot; set on first load, after
		/// serializing shapes and while deserializing.
		/// </summary>
		bool blnDrawingReset = true;

		/// <summary>
		/// Cached results: shape bytes, rendered image bytes, and the rendered image of an empty
		/// drawing.
		/// </summary>
		private byte[] prevShapesData = null;
		private byte[] prevImageData = null;
		private byte[] prevBlankData = null;

		public DrawingToolControl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// Keeps the picture box filling the space above the legend panel whenever the panel
			// changes size.
			flowLayoutPanel1.SizeChanged += new EventHandler(flowLayoutPanel1_SizeChanged);
			// Delete only appears after a right-click lands on a shape.
			this.deleteToolStripMenuItem.Visible = false;

			// Created before anything can call InitializeRadioButtons, since that method measures
			// text with g.
			g = pictureBox1.CreateGraphics();
			mLegendFont = new Font("Arial", 10);
			// Bmp is the default, and SerializeImage writes Jpeg in its place.
			this.SerializedImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			//Add the event to the event list
			this.shapes.ChangesMade += new System.EventHandler(shapes_ChangesMade);
			this.shapeTools.ShapeToolAdded += new System.EventHandler(shapeTools_ShapeToolAdded);
		}

		private void shapes_ChangesMade(object sender, System.EventArgs e)
		{
			// Caches are cleared before the suspend check, so stale bytes are dropped even in the
			// middle of a drag.
			this.prevShapesData = null;
			this.prevImageData = null;
			if (mBlnSuspendSerialization) 
			{
				return;
			}
			if (ChangesMade != null)
			{
				ChangesMade(this, null);
			}

			// When the list itself reports a change, every shape is hooked again; removing first
			// keeps a shape that was already hooked from getting a second handler, and removing a
			// handler that is not attached has no effect.
			if (sender is ShapeList)
			{
				foreach (BaseShape bs in shapes)
				{
					bs.ChangesMade -= new System.EventHandler(shapes_ChangesMade);
					bs.ChangesMade += new System.EventHandler(shapes_ChangesMade);
				}
			}
		}

		private void shapeTools_ShapeToolAdded(object sender, System.EventArgs e)
		{
			// Skipped while suspended, for example when deserialization assigns a new tool box.
			if (mBlnSuspendSerialization) 
			{
				return;
			}

			// Rebuilds the legend, then, when hosted in a designer, reports the component change
			// so the edited tool collection is saved. Without a site there is no designer host and
			// nothing is reported.
			InitializeRadioButtons();
			IDesignerHost iDesignerHost = (IDesignerHost)this.GetService(
				typeof(IDesignerHost));
			if (iDesignerHost != null)
			{
				IComponentChangeService cs =
					iDesignerHost.GetService(
					typeof(IComponentChangeService)) as IComponentChangeService;
				cs.OnComponentChanged(iDesignerHost, null, null,
					"Shape Tool Change");
			}
		}


		private void frm_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = true;
		}


		/// <summary>
		/// Rebuilds the legend panel with one radio button per tool that has a ShapeType, each
		/// tagged with its tool index and showing a 15x15 icon painted by that tool's own shape, or
		/// by a diagonal stroke for Line tools.
		/// </summary>
		private void InitializeRadioButtons()
		{
			//the legend icons are always 15 pixels
			Size iconSize = new Size(15, 15);
			Control ctrl;
			//remove existing controls
			for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
			{
				ctrl = flowLayoutPanel1.Controls[i];
				((RadioButton)(ctrl)).CheckedChanged -= new System.EventHandler(this.rb_CheckedChanged);
				ctrl.Dispose();
				((RadioButton)(ctrl)).Image.Dispose();
			}
			List<Control> listControlsRemove = new List<Control>();
			foreach (Control ctrlRemove in flowLayoutPanel1.Controls)
			{
				listControlsRemove.Add(ctrlRemove);
			}
			flowLayoutPanel1.Controls.Clear();
			foreach (Control ctrl2Remove in listControlsRemove)
			{
				ctrl2Remove.Dispose();
				((RadioButton)ctrl2Remove).Image.Dispose();
			}
			//create radio buttons
			for (int i = 0; i < this.ShapeTools.Count; i++)
			{
				if (shapeTools[i].ShapeType == typeof(CustomIcon))
				{
					if (shapeTools[i].ShapeIcon == null)
					{
						// A CustomIcon tool must have a ShapeIcon; the message names the tool's
						// index and name.
						throw new ArgumentException(string.Format("There is currently no Shape Icon specificed for Member:[{0}] {1}.", i, shapeTools[i].ToolName));
					}
				}
				// Tools without a ShapeType get no button, so a button's panel position can differ
				// from its tool index, which is why Tag carries the index.
				if (shapeTools[i].ShapeType != null)
				{
					RadioButton rb = new RadioButton();
					rb.TabStop = false;
					rb.Text = ShapeTools[i].ToolName;
					rb.Tag = i;
					rb.Font = this.LegendFont;
					// Side margin of one and a half space widths; a space measuring 4 pixels gives
					// a margin of 6.
					int pad = Convert.ToInt32(g.MeasureString(" ", rb.Font).Width * 1.5);
					rb.Margin = new Padding(pad, 2, pad, 2);
					Bitmap iconBitmap = new Bitmap(iconSize.Width, iconSize.Height);
					Graphics iconGraphics = Graphics.FromImage(iconBitmap);
					if (shapeTools[i].ShapeType != typeof(Line))
					{
						// A shape centred at (6,6) and sized 12x12 stays inside the 15x15 icon.
						BaseShape sh = shapeTools[i].CreateShape(new Point(iconSize.Width / 2 - 1, iconSize.Height / 2 - 1), new Size(iconSize.Width - 3, iconSize.Height - 3));
						sh.Paint(iconGraphics);
					}
					else
					{
						Pen tmpPen = new Pen(shapeTools[i].ForeColor, 3);
						// A 3-pixel stroke from bottom-left to top-right stands in for the line
						// tool.
						iconGraphics.DrawLine(tmpPen, new Point(1, iconSize.Height), new Point(iconSize.Width, 1));
						tmpPen.Dispose();
					}
					iconGraphics.Dispose();
					rb.Image = iconBitmap;
					rb.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
					rb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					// Width is text width + 15 for the icon + twice the left padding + 20; text 50
					// pixels wide with no padding gives 85. Height is the larger of text height +
					// 2 and 15, plus twice the top padding + 10.
					rb.Width = Convert.ToInt32(g.MeasureString(rb.Text, rb.Font).Width) + iconSize.Width + rb.Padding.Left * 2 + 20;
					rb.Height = Math.Max(Convert.ToInt32(g.MeasureString(rb.Text, rb.Font).Height) + 2, iconSize.Height) + rb.Padding.Top * 2 + 10;
					// Checked before CheckedChanged is hooked, so setting it does not call back
					// into ActiveShapeTool.
					if (i == ActiveShapeTool)
						rb.Checked = true;
					rb.CheckedChanged += new System.EventHandler(rb_CheckedChanged);
					flowLayoutPanel1.Controls.Add(rb);
					rb.Visible = true;
				}
			}
		}

		private void flowLayoutPanel1_SizeChanged(object sender, System.EventArgs e)
		{
			/* Grow dynamically when the drawing becomes larger in height */
			pictureBox1.Height = this.Height - flowLayoutPanel1.Height;
		}

		private void DrawingToolControl_Load(object sender, System.EventArgs e)
		{

			InitializeRadioButtons();
			if (WallPaper != null)
			{
				pictureBox1.Invalidate();
			}

			// The first load records the starting layout that ResetInitalImageAndShapes restores
			// later.
			if (mBlnFirstLoad)
			{
				this.prevShapesData = null;
				this.prevImageData = null;
				this.blnDrawingReset = true;
				mBlnFirstLoad = false;
				this.rAutoSize = this.AutoSize;
				this.rAutoSizeMode = this.AutoSizeMode;
				this.rPicBoxImage = this.pictureBox1.Image;
				this.rWallPaperImage = this.WallPaper;
				this.rWidth = this.Width;
				this.rHeight = this.Height;
				this.rAutoScrollMinSize = this.AutoScrollMinSize;
				this.rPicBoxImageWidth = this.pictureBox1.Width;
				this.rPicBoxImageHeight = this.pictureBox1.Height;
				this.rShapeBox = this.ShapeTools;
			}
		}

		/// <summary>
		/// Any resize changes what gets rendered, so all three caches are dropped, including the
		/// blank-drawing cache that changes do not clear. The wallpaper is then shown in the
		/// picture box if it is not already.
		/// </summary>
		private void resizeControl()
		{
			this.prevShapesData = null;
			this.prevImageData = null;
			this.prevBlankData = null;

			if (WallPaper != null)
			{
				if (pictureBox1.Image != this.WallPaper)
				{
					pictureBox1.Image = this.WallPaper;
				}
			}
		}



		/// <summary>
		/// Draws each legend entry as text followed by its icon, wrapping to a new row when the
		/// entry would pass the visible width. Rows start one text height below the panel's top,
		/// because lineNumber starts at 1. Example: from left = 3, text 40 wide and a 15-pixel icon
		/// move the next entry to 3 + 40 + 15 + 10 = 68.
		/// </summary>
		private void DrawLegend(Graphics g)
		{
			SolidBrush textBrush = new SolidBrush(Color.Black);
			int textHeight = Convert.ToInt32(g.MeasureString("Q", mLegendFont).Height);
			int lineNumber = 1;
			int textWidth = 0;
			int left = 3;
			foreach (Control ctrl in flowLayoutPanel1.Controls)
			{
				RadioButton rb = (RadioButton)ctrl;
				textWidth = Convert.ToInt32(g.MeasureString(rb.Text, rb.Font).Width);

				if (left + textWidth + rb.Image.Width + 10 > g.VisibleClipBounds.Width)
				{
					++lineNumber;
					left = 3;
				}

				g.DrawString(rb.Text, rb.Font, textBrush, new Point(left, textHeight * lineNumber + flowLayoutPanel1.Top));
				g.DrawImage(rb.Image, new Point(left + textWidth, textHeight * lineNumber + flowLayoutPanel1.Top));
				left = left + textWidth + rb.Image.Width + 10;
			}
			textBrush.Dispose();
		}

		/// <summary>
		/// Runs for the button losing its check as well as the one gaining it; each call sets
		/// ActiveShapeTool from the sender's Tag.
		/// </summary>
		private void rb_CheckedChanged(object Sender, System.EventArgs e)
		{
			for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
			{
				if (flowLayoutPanel1.Controls[i].Equals(Sender))
				{
					ActiveShapeTool = (int)flowLayoutPanel1.Controls[i].Tag;
				}
			}
		}

		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Committed shapes are painted in list order.
			for (int i = 0; i < shapes.Count; i++)
			{
				shapes[i].Paint(e.Graphics);
			}

			// During a drag the selected shape is painted again on top, which is how a shape that
			// is not yet committed becomes visible.
			if (IsShapeResizeInProgress == true)
			{
				if (selectedShape != null)
					selectedShape.Paint(e.Graphics);
			}
		}

		/// <summary>
		/// A left press is handled in order: on a shape edge it starts a resize, inside a shape it
		/// selects that shape for moving, and elsewhere it starts a new shape. Other buttons clear
		/// the selection.
		/// </summary>
		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((PictureBox)sender).Focus();
			if (shapeTools.Count == 0)
			{
				MessageBox.Show("No tools in toolbox");
			}
			else
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					ShapeEdge seEdge;
					BaseShape s = shapes.CheckMouseOverShapeEdge(e.X, e.Y, out seEdge);
					// Kept for DoResizeShape, which passes it to the shape's Resize.
					lastEdge = seEdge;
					if (s != null)
					{
						selectedShape = s;
						IsShapeResizeInProgress = true;
						if (seEdge == ShapeEdge.top || seEdge == ShapeEdge.bottom)
						{
							this.Cursor = Cursors.SizeNS;
						}
						else
							this.Cursor = Cursors.SizeWE;
						return;
					}
					BaseShape s2 = shapes.CheckMouseWithinShapeBorders(new Point(e.X, e.Y));
					if (s2 != null)
					{
						selectedShape = s2;
						return;
					}
				}

				mPoint.X = e.X;
				mPoint.Y = e.Y;
				// A new generator on each press; the id marks the line segments added during this
				// drag.
				Random rand = new Random();
				mRandID = rand.Next(int.MaxValue);

				// Pressing outside the current selection drops it.
				if (selectedShape != null)
				{
					if (selectedShape.Contains(mPoint) == false)
					{
						selectedShape.Selected = false;
						selectedShape = null;
					}
				}
				if (e.Button == System.Windows.Forms.MouseButtons.Left && selectedShape == null)
				{
					// Makes MouseMove size the new shape through DoResizeShape until mouse up.
					IsShapeResizeInProgress = true;
					if (shapeTools[activeShapeTool].ShapeType != typeof(Line))
					{
						this.Cursor = Cursors.SizeNESW;
					}
					addShape();
				}
				else
				{
					// A left press inside the selection keeps it; any other press clears every
					// selection.
					if (e.Button == System.Windows.Forms.MouseButtons.Left &&
						selectedShape != null &&
						selectedShape.Contains(mPoint))
					{
						return;
					}
					shapes.DeselectAll();
					selectedShape = null;
					pictureBox1.Invalidate();
				}
			}
		}

		private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
		{
			this.deleteToolStripMenuItem.Visible = false;
			this.Cursor = Cursors.Default;
			// A right release selects the topmost shape under mPoint. The scan runs from the end
			// of the list, so the last-drawn shape wins and every other shape is deselected.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				IsShapeResizeInProgress = false;
				selectedShape = null;
				for (int i = shapes.Count - 1; i >= 0; --i)
				{
					if (shapes[i].Contains(mPoint))
					{
						if (selectedShape == null)
						{
							shapes[i].Selected = true;
							deleteToolStripMenuItem.Visible = true;
							selectedShape = shapes[i];
						}
						else
						{
							shapes[i].Selected = false;
						}
					}
					else
					{
						shapes[i].Selected = false;
					}
				}
				pictureBox1.Invalidate();
			}

			// Ends a drawing or resize drag: a shape created by addShape is committed to the list,
			// suspension ends and one change is reported.
			if (IsShapeResizeInProgress == true)
			{
				if (lastShape != null)
				{
					lastShape.Selected = false;
					selectedShape = null;
					shapes.Add(lastShape);
					lastShape = null;
				}
				IsShapeResizeInProgress = false;

				mBlnSuspendSerialization = false;
				shapes_ChangesMade(this, null);
				pictureBox1.Invalidate();
			}

			// A shape that is still selected after a move or right-click also reports a change.
			if (selectedShape != null)
			{
				shapes_ChangesMade(this, null);
				pictureBox1.Invalidate();
			}
		}

		/// <summary>
		/// Adds one freehand segment in the current tool's width, tagged with this drag's id.
		/// Zero-length segments are skipped, and mPoint moves to the end so the next segment
		/// continues from here. Suspension is set so single segments do not raise ChangesMade.
		/// </summary>
		private void AddLine(ShapeTool drawingTool, Point start, Point end)
		{
			mBlnSuspendSerialization = true;
			if (start.X != end.X || start.Y != end.Y)
			{
				Line line = new Line(drawingTool.ForeColor, this.shapeTools[this.activeShapeTool].ShapeToolSize.Width, start, new Point(end.X, end.Y), mRandID);
				shapes.Add(line);
			}
			mPoint.X = end.X;
			mPoint.Y = end.Y;
		}
		/// <summary>
		/// The shape being created; it is not in the list until mouse up.
		/// </summary>
		BaseShape lastShape = null;

		/// <summary>
		/// True from a left press on an edge or on an empty area until mouse up.
		/// </summary>
		bool IsShapeResizeInProgress = false;
		BaseShape selectedShape = null;
		int activeShapeTool = 0;
		ShapeEdge lastEdge;

		private void DoResizeShape(BaseShape s, Point mouseLocation)
		{
			if (s != null)
			{
				mBlnSuspendSerialization = true;
				if (mPoint.X != mouseLocation.X || mPoint.Y != mouseLocation.Y)
				{
					// Resizes only when the pointer has moved since the last call, using the edge
					// found on mouse down.
					s.Resize(mouseLocation, lastEdge);
					mPoint.X = mouseLocation.X;
					mPoint.Y = mouseLocation.Y;
				}
				pictureBox1.Invalidate();
				//Use try catch finally to avoid exceptions during a resize.
				//There is a bug in .net that cause problems when control becomes too small.
				//Drawing when this exception occurs has usually gone to far and most of the 
				//area that gets drawn can't be seen.
				try
				{
					s.Paint(g);
				}
				catch { }
			}
		}
		/// <summary>
		/// Moves a shape's centre to the pointer, clamped to the drawing area: x from 0 to Width
		/// and y from 0 to Height minus the panel height. With Height 329 and a 27-pixel panel, y
		/// is capped at 302. Clearing suspension lets a change reported by the shape reach
		/// ChangesMade.
		/// </summary>
		public void DoMoveShape(BaseShape shape, Point newCenter)
		{
			if (newCenter.X > Width)
			{
				newCenter.X = Width;
			}
			else if (newCenter.X < 0)
			{
				newCenter.X = 0;
			}

			if (newCenter.Y > Height - flowLayoutPanel1.Height)
			{
				newCenter.Y = Height - flowLayoutPanel1.Height;
			}
			else if (newCenter.Y < 0)
			{
				newCenter.Y = 0;
			}
			mBlnSuspendSerialization = false;
			shape.Center = newCenter;
			this.Cursor = Cursors.Cross;
			pictureBox1.Invalidate();
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (shapeTools.Count == 0)
			{
				return;
			}
			ShapeTool drawingTool = shapeTools[activeShapeTool];
			// With the Line tool a left drag draws freehand; a segment is added only once the
			// pointer has moved at least the tool size along x or y. With a 5x5 tool, a move of
			// (3,4) is skipped and a move of (6,0) adds a segment.
			if (drawingTool.ShapeType == typeof(Line) && selectedShape == null && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (Math.Abs(e.X - mPoint.X) < drawingTool.ShapeToolSize.Width && 
					Math.Abs(e.Y - mPoint.Y) < drawingTool.ShapeToolSize.Height)
				{
					// This early return also skips the cursor and resize handling for that move.
					return;
				}
				AddLine(drawingTool, mPoint, new Point(e.X, e.Y));
				pictureBox1.Invalidate();
			}
			ShapeEdge edge;
			BaseShape overShape = shapes.CheckMouseOverShapeEdge(e.X, e.Y, out edge);
			// With no button down, the cursor shows a resize arrow over an edge, a hand inside a
			// shape, and the default arrow elsewhere unless a drag is running.
			if (e.Button == System.Windows.Forms.MouseButtons.None && overShape != null)
			{
				if (edge == ShapeEdge.top || edge == ShapeEdge.bottom)
				{
					this.Cursor = Cursors.SizeNS;
				}
				else
					this.Cursor = Cursors.SizeWE;
			}
			else if (overShape == null && IsShapeResizeInProgress == false)
			{
				this.Cursor = Cursors.Default;
			}


			BaseShape shape = shapes.CheckMouseWithinShapeBorders(new Point(e.X, e.Y));
			if (e.Button == System.Windows.Forms.MouseButtons.None && shape != null && overShape == null)
			{
				this.Cursor = Cursors.Hand;
			}
			if (IsShapeResizeInProgress)
			{
				DoResizeShape(selectedShape, new Point(e.X, e.Y));
			}
			else if (shape != null && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				DoMoveShape(selectedShape, new Point(e.X, e.Y));
			}

			// Updated last, so DoResizeShape compared against the previous position.
			mPoint = new Point(e.X, e.Y);
		}
		// *** ADDING A SHAPE ***

		private void addShape()
		{
			BaseShape newShape = null;
			if (selectedShape == null)
			{
				newShape = shapeTools[activeShapeTool].CreateShape(mPoint);
				if (newShape != null)
				{
					lastShape = newShape;
					selectedShape = newShape;
					newShape.Selected = true;
				}
			}
		}

		public void Clear()
		{
			this.prevShapesData = null;
			this.prevImageData = null;
			// The starting layout is restored before the shapes are removed; the repaint happens
			// only when there were shapes.
			this.ResetInitalImageAndShapes();
			if (ItemCount > 0)
			{
				shapes.Clear();
				selectedShape = null;
				pictureBox1.Invalidate();
			}
		}

		/// <summary>
		/// Writes only the shape list, with no header, images or sizes, so the byte form below
		/// cannot read this file.
		/// </summary>
		public void SerializeShapes(string FileName)
		{
			using (System.IO.FileStream mstream = new System.IO.FileStream(FileName, System.IO.FileMode.Create))
			{
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Serialize(mstream, shapes);
			}
		}

		/// <summary>
		/// Layout: the four bytes 'v','0','1','v', then the shapes, the picture box image and the
		/// wallpaper as JPEG byte arrays (empty when missing), the control width and height
		/// (AutoScrollMinSize when nonzero), the picture box width and height, and ShapeTools.
		/// DeserializeShapes reads them in the same order. Returns null and caches nothing when
		/// there are no shapes.
		/// </summary>
		public byte [] SerializeShapes()
		{
			if (this.prevShapesData != null)
			{
				return this.prevShapesData;
			}
			using (System.IO.MemoryStream mstream = new System.IO.MemoryStream())
			{
				mstream.WriteByte((byte)'v');
				mstream.WriteByte((byte)'0');
				mstream.WriteByte((byte)'1');
				mstream.WriteByte((byte)'v');
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				if (shapes.Count > 0)
				{
					formatter.Serialize(mstream, shapes);
					formatter.Serialize(mstream, GetJPEG(pictureBox1.Image));
					formatter.Serialize(mstream, GetJPEG(WallPaper));
					//The control may grow beyond the displayable region of the control based on the window size
					if (this.AutoScrollMinSize.Width == 0) //keeps the result image from being cut off
					{
						formatter.Serialize(mstream, Width);
					}
					else
					{
						formatter.Serialize(mstream, AutoScrollMinSize.Width);
					}
					if (this.AutoScrollMinSize.Height == 0)
					{
						formatter.Serialize(mstream, Height);
					}
					else
					{
						formatter.Serialize(mstream, AutoScrollMinSize.Height);
					}
					formatter.Serialize(mstream, pictureBox1.Width);
					formatter.Serialize(mstream, pictureBox1.Height);

					//Serialize the custom drawing tools so that deserialization has data for them.
					formatter.Serialize(mstream, ShapeTools);

				}
				else
				{
					return null;
				}
				// The result is cached until a change or resize clears prevShapesData.
				blnDrawingReset = true;
				this.prevShapesData = mstream.ToArray();
				return this.prevShapesData;
			}
		}

		// Takes an image and returns its binary data as a JPEG.
		private byte[] GetJPEG(Image image)
		{
			// An empty array stands for a missing image, which the reading GetJPEG turns back into
			// null.
			if (image == null)
			{
				return new byte[] { };
			}
			ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				//fill up a new image and draw the image on it so we can output it as a JPEG
				Bitmap drawingImage = new Bitmap(image.Width, image.Height);
				Graphics surface = Graphics.FromImage(drawingImage);

				// On failure the exception is logged and an empty array is returned, so a failed
				// image loads back as no image.
				try
				{
					surface.DrawImage(image, 0, 0, image.Width, image.Height);
					drawingImage.Save(ms, imageFormat);
				}
				catch (Exception ex)
				{
					Velneto.RISr2.Logging.Logger.Log(123476M, ex.ToString());
					return new byte[] { };
				}
				finally
				{
					drawingImage.Dispose();
					surface.Dispose();
				}
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Scans the installed decoders for one whose FormatID matches the format's Guid; returns
		/// null when none matches.
		/// </summary>
		private ImageCodecInfo GetEncoder(ImageFormat imgFormat)
		{
			ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
			foreach (ImageCodecInfo codec in codecs)
			{
				if (codec.FormatID == imgFormat.Guid)
				{
					return codec;
				}
			}

			return null;
		}

		// Empty data stands for no image, or for one that could not be saved.
		private Image GetJPEG(byte[] data)
		{
			if (data.Length == 0)
			{
				return null;
			}
			MemoryStream ms = new MemoryStream(data);
			try
			{
				// A copy, as an image read from a stream needs the stream for as long as it is used.
				using (Image image = Image.FromStream(ms))
				{
					return new Bitmap(image);
				}
			}
			finally
			{
				ms.Dispose();
			}
		}

		public void DeserializeShapes(byte[] shapeData)
		{
			// Compares the input with the current bytes; identical data returns without doing
			// anything. Having no shapes gives null, which counts as changed.
			byte[] oldshapeData = SerializeShapes();
			bool blnDataChanged = false;
			if (oldshapeData != null && oldshapeData.Length == shapeData.Length)
			{
				for (int i = 0; i < oldshapeData.Length; i++)
				{
					if (oldshapeData[i] != shapeData[i])
					{
						blnDataChanged = true;
						break;
					}
				}
			}
			else
			{
				blnDataChanged = true;
			}
			if (blnDataChanged == false)
			{
				return;
			}
			mBlnSuspendSerialization = true;
			try
			{
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Binder = new ShapeDataBinder();
				bool jpegData = false;
				int offset = 0;
				// With the header, images are stored as JPEG byte arrays; without it, they are
				// stored as Image objects. The input must hold at least four bytes.
				if (shapeData[0] == 'v' && shapeData[1] == '0' && shapeData[2] == '1' && shapeData[3] == 'v')
				{
					jpegData = true;
					offset = 4;
				}
				using (System.IO.MemoryStream mstream = new System.IO.MemoryStream(shapeData, offset, shapeData.Length - offset))
				{
					// Handlers are removed from the old list and its shapes before the list is
					// replaced; the finally block hooks up the new list.
					foreach (BaseShape bs in shapes)
					{
						bs.ChangesMade -= new System.EventHandler(shapes_ChangesMade);
					}
					shapes.ChangesMade -= new System.EventHandler(shapes_ChangesMade);
					shapes = (ShapeList)formatter.Deserialize(mstream);
					AutoSize = true;
					AutoSizeMode = AutoSizeMode.GrowAndShrink;
					// The size is saved and restored because assigning WallPaper can resize the
					// control.
					int oldWidth = Width;
					int oldHeight = Height;
					blnDrawingReset = true;
					if (jpegData == false)
					{
						pictureBox1.Image = (Image)formatter.Deserialize(mstream);
						WallPaper = (Image)formatter.Deserialize(mstream);
					}
					else
					{
						pictureBox1.Image = GetJPEG((byte[])formatter.Deserialize(mstream));
						WallPaper = GetJPEG((byte[])formatter.Deserialize(mstream));
					}
					Width = oldWidth;
					Height = oldHeight;
					//The control may grow beyond the displayable region of the control based on the window size
					int awidth = (int)formatter.Deserialize(mstream);
					int aheight = (int)formatter.Deserialize(mstream);

					// A stored size larger than the control switches to scrolling with that
					// minimum size; otherwise the control takes the stored size.
					if (awidth > Width || aheight > Height)
					{
						AutoSize = false;
						AutoSizeMode = AutoSizeMode.GrowOnly;

						AutoScrollMinSize = new Size(awidth, aheight);
					}
					else
					{
						Width = awidth;
						Height = aheight;
					}
					//The stored data may hold the picture box dimensions followed by the drawing tools,
					//or only the drawing tools.
					object o = formatter.Deserialize(mstream);
					if (o is Int32)
					{
						pictureBox1.Width = (int)o;
						pictureBox1.Height = (int)formatter.Deserialize(mstream);
						ShapeTools = (ShapeToolBox)formatter.Deserialize(mstream);
					}
					else if (o is ShapeToolBox)
					{
						ShapeTools = (ShapeToolBox)o;
					}
				}
				pictureBox1.Invalidate();
			}
			catch (Exception e)
			{
				//********** Do Not remove the following throw.
				Velneto.RISr2.Logging.Logger.Log(124225M, e.ToString());
				// The logged exception is thrown again to the caller, after finally has reattached
				// handlers and ended suspension.
				throw;
			}
			finally
			{
				mBlnSuspendSerialization = false;
				shapes.ChangesMade += new System.EventHandler(shapes_ChangesMade);
				foreach (BaseShape bs in shapes)
				{
					bs.ChangesMade += new System.EventHandler(shapes_ChangesMade);
				}
			}
		}

		/// <summary>
		/// Renders the picture box image, all shapes and the legend into one bitmap whose height
		/// includes the panel, encodes it in SerializedImageFormat and caches the bytes. An empty
		/// drawing's render is also kept in prevBlankData, which only a resize clears.
		/// </summary>
		public byte[] SerializeImage()
		{
			// Dont serialize image if there are no shapes and we previously serialized a blank image.
			if (ItemCount == 0 && this.prevBlankData != null)
			{
				return this.prevBlankData;
			}
			else if (this.prevImageData != null)
			{
				return this.prevImageData;
			}
			ImageFormat imgFormat = this.SerializedImageFormat;

			//Bmp is saved as Jpeg
			if (imgFormat == ImageFormat.Bmp)
			{
				imgFormat = ImageFormat.Jpeg;
			}

			//deselect everything
			shapes.DeselectAll();
			pictureBox1.Invalidate();

			//draw the image+shapes on a bitmap
			int boxHeight = pictureBox1.Height;
			int boxWidth = pictureBox1.Width;
			Bitmap drawingImage = new Bitmap(boxWidth, boxHeight + flowLayoutPanel1.Height);
			Graphics surface = Graphics.FromImage(drawingImage);
			SolidBrush backgroundBrush = new SolidBrush(System.Drawing.Color.White);
			surface.FillRectangle(backgroundBrush, 0, 0, drawingImage.Width, drawingImage.Height);
			backgroundBrush.Dispose();
			surface.CompositingQuality = CompositingQuality.HighSpeed;
			surface.SmoothingMode = SmoothingMode.HighSpeed;
			//draw image
			if (pictureBox1.Image != null)
			{
				// The image is stretched to the picture box size, matching the StretchImage
				// display.
				surface.DrawImage(pictureBox1.Image, 0, 0, boxWidth, boxHeight);
			}

			//draw shapes
			for (int shapeIndex = 0; shapeIndex < shapes.Count; shapeIndex++)
			{
				shapes[shapeIndex].Paint(surface);
			}

			DrawLegend(surface);
			surface.Dispose();

			using (System.IO.MemoryStream mstream = new System.IO.MemoryStream())
			{
				drawingImage.Save(mstream, imgFormat);
				drawingImage.Dispose();
				prevImageData = mstream.ToArray();
				if (ItemCount == 0)
				{
					this.prevBlankData = prevImageData;
				}
				return prevImageData;
			}
		}

		/// <summary>
		/// The copy keeps the wallpaper from depending on the stream, which is disposed here.
		/// Assigning WallPaper can resize the control.
		/// </summary>
		public void DeserializeImage(byte[] image)
		{
			using (MemoryStream mstream = new MemoryStream(image))
			using (Bitmap read = new Bitmap(mstream))
			{
				Image img = new Bitmap(read);
				WallPaper = img;
			}
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			Clear();
			selectedShape = null;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Renders and caches the image; the returned bytes are not used here.
			SerializeImage();
		}


		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			mBlnSuspendSerialization = true;
			try
			{
				shapes.DeleteSelected(selectedShape);
				selectedShape = null;
				pictureBox1.Invalidate();
			}
			finally
			{
				mBlnSuspendSerialization = false;
				shapes_ChangesMade(this, null);
			}
		}

		private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SerializeImage();
		}

		private void flowLayoutPanel1_Resize(object sender, EventArgs e)
		{
			resizeControl();
		}

		private void DrawingToolControl_Resize(object sender, EventArgs e)
		{
			resizeControl();
		}
		/// <summary>
		/// Layout snapshot taken on the first Load and restored by ResetInitalImageAndShapes.
		/// </summary>
		bool rAutoSize = false;
		AutoSizeMode rAutoSizeMode = AutoSizeMode.GrowAndShrink;
		Image rPicBoxImage;
		Image rWallPaperImage;
		private int rWidth;
		private int rHeight;
		private System.Drawing.Size rAutoScrollMinSize;
		private int rPicBoxImageWidth;
		private int rPicBoxImageHeight;
		private ShapeToolBox rShapeBox;

		/// <summary>
		/// There is an issue with serializing autosize on the control. This will correct the problem..
		/// </summary>
		public void ResetInitalImageAndShapes()
		{
			if (this.blnDrawingReset)
			{
				if (this.AutoSize != rAutoSize)
				{
					this.AutoSize = rAutoSize;
				}
				if (this.AutoSizeMode != rAutoSizeMode)
				{
					this.AutoSizeMode = rAutoSizeMode;
				}
				ShapeTools = null;
				if (this.ShapeTools != this.rShapeBox)
				{
					this.ShapeTools = this.rShapeBox;
				}
				if (this.pictureBox1.Image != this.rPicBoxImage)
				{
					pictureBox1.Image = this.rPicBoxImage;
				}
				if (this.WallPaper != this.rWallPaperImage)
				{
					this.WallPaper = this.rWallPaperImage;
				}
				if (this.AutoScrollMinSize != this.rAutoScrollMinSize)
				{
					this.AutoScrollMinSize = this.rAutoScrollMinSize;
				}
				if (this.Width != rWidth)
				{
					this.Width = this.rWidth;
				}
				if (this.Height != this.rHeight)
				{
					this.Height = this.rHeight;
				}
				if (this.pictureBox1.Width != this.rPicBoxImageWidth)
				{
					this.pictureBox1.Width = this.rPicBoxImageWidth;
				}
				if (this.pictureBox1.Height != this.rPicBoxImageHeight)
				{
					this.pictureBox1.Height = this.rPicBoxImageHeight;
				}
				this.prevShapesData = null;
				this.prevImageData = null;
			}
		}

		ImageFormat mSerializedImageFormat;

		/// <summary>
		/// Disposes the measuring Graphics and unhooks the list and tool box handlers on every
		/// call; designer components are disposed only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			
			if (g != null)
			{
				g.Dispose();
			}

			if (shapes != null)
				shapes.ChangesMade -= new System.EventHandler(shapes_ChangesMade);

			if (shapeTools != null)
				shapeTools.ShapeToolAdded -= new System.EventHandler(shapeTools_ShapeToolAdded);

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
