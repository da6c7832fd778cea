// ## The Shape Tool Class
// The shape tool class holds the information about a type of shape and can return
// an instance of its shape type. This class became necessary when I included
// the ability to save and load the created toolbox. The ShapeTool classes are
// proper objects that can be easily saved and loaded into a .xml file by the XmlSerializer

using System;
// ## The namespace
// All functionality found in DrawingControl is in the namespace DrawingControlFinal
namespace DrawingControlFinal
{
	// ## The ShapeTool class
	[Serializable]
	[System.ComponentModel.Browsable(true)]
	public class ShapeTool
	{
		// ## Member Variables
		// ### Size mSize
		// holds the size a shape will be drawn in
		private System.Drawing.Size mSize;
		// ### Color mShapeColor
		// holds the foreground color of shapes
		private System.Drawing.Color mShapeColor;
		// ### Type mShapeType
		// holds the type of shape (Circle, Square, Cross, Triangle, CustomIcon)
		private System.Type mShapeType;
		// ### string mToolName
		// string shown in list when selecting shape tool
		private string mToolName;
		// ### Image mIcon
		// holds an icon for the toolbar, user can set when using a MyCustomIcon shape
		private System.Drawing.Icon mIcon;
		// ### private int alpha
		// holds The opacity value 0 = transparent 255 = no transparency
		private int mAlpha;
		// ## Public Properties
		// ### Type ShapeType
		// sets and returns Shape Type
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(ShapeToolConverter))]
		public System.Type ShapeType
		{
			// Only the types matched in CreateShape produce a shape; any other type, including
			// TextDrawing or null, makes CreateShape return null.
			get { return mShapeType; }
			set { mShapeType = value; }
		}
		// ### string ToolName
		// sets and returns the tool name which appears in the drop down list
		public string ToolName
		{
			get { return mToolName; }
			set { mToolName = value; }
		}
		// ### int Alpha
		// sets and returns the color alpha.
		// Throws exception if value is less than 0 or greater than 255
		public int Alpha
		{
			get { return mAlpha; }
			set 
			{
				// Both bounds are inclusive, so 0 and 255 are accepted; out of range values throw
				// and leave both the alpha and the colour unchanged.
				if ((value >= 0) && (value <= 255))
				{
					this.mAlpha = value;
					// The colour is rebuilt so its alpha always matches mAlpha, e.g. setting 128
					// on opaque red gives ARGB(128,255,0,0).
					this.mShapeColor = System.Drawing.Color.FromArgb(mAlpha, this.mShapeColor);
				}
				else
				{
					throw (new ArgumentException("alpha value must be between 0 and 255"));
				}
				
			}
		}
		// ### Size ShapeToolSize
		// sets and returns the size of a shape created with this shapetool
		public System.Drawing.Size ShapeToolSize
		{
			get { return mSize; }
			set { mSize = value; }
		}
		// ### Icon ShapeIcon
		// sets and returns the icon which appears in the toolbar
		[System.ComponentModel.DefaultValue(typeof(System.Drawing.Icon),"")]
		public System.Drawing.Icon ShapeIcon
		{
			get { return mIcon; }
			set { mIcon = value; }
		}
		// ### Color ForeColor
		// sets and returns the foreground color of a shape created from this shapetool
		public System.Drawing.Color ForeColor
		{
			get { return mShapeColor; }
			// Any alpha carried by the incoming colour is discarded and replaced by the stored
			// mAlpha.
			set { mShapeColor = System.Drawing.Color.FromArgb(mAlpha, value); }
		}
		// ### Public Constructor (Default)
		// A Basic constructor which sets the default fields,
		// Since shapetool default constructor is called in all other constructors,
		// that means that all default values will be set for all ShapeTool instances
		public ShapeTool() :base()
		{
			// Defaults are set here because the other constructors chain to this one before
			// applying their own arguments.
			mSize = new System.Drawing.Size(20, 20);
			mAlpha = 255;
			// mShapeColor is still its default at this point, so this yields a fully opaque colour
			// with zero RGB components.
			this.mShapeColor = System.Drawing.Color.FromArgb(mAlpha, this.mShapeColor);
		}
		// ### Public Constructor (Shape Type, Tool Name, Shape Color, Shape Size)
		// Constructor which gets Shape Type, Name, FORE color, and size
		// Calls empty constructor to set deafuls (size = 20, 20, alpha = 255.)
		public ShapeTool(Type shapeType, string toolName, System.Drawing.Color shapeColor, System.Drawing.Size shapeSize) : this()
		{
			mShapeType = shapeType;
			mToolName = toolName;
			mSize = shapeSize;
			// mAlpha is 255 here because this() ran first, so a tool built this way always starts
			// opaque whatever alpha shapeColor had.
			mShapeColor = System.Drawing.Color.FromArgb(mAlpha, shapeColor);
		}
		// ### Public Constructor (Shape Type, Tool Name, Shape Icon, Shape Size)
		// Constructor which gets Shape Type, Name, Icon, and size for creating a new CustomIcon Shape
		// Calls empty constructor to set deafuls (size = 20, 20, alpha = 255.)
		public ShapeTool(Type shapeType, string toolName, System.Drawing.Icon shapeIcon, System.Drawing.Size shapeSize) : this()
		{
			mShapeType = shapeType;
			mToolName = toolName;
			mSize = shapeSize;
			// Colour is left at the default from this(); CustomIcon shapes ignore it and draw the
			// icon instead.
			mIcon = shapeIcon;
		}

		// ### ToString Method (Overridden)
		// Returns the tool name when ShapeTool instance calls string.ToString() method
		// If the tool name is null, the name returned is simply "<Unnamed>"
		public override string ToString()
		{
			try
			{
				if (mToolName == null)
				{
					return "<Unnamed>";
				}
				else
				{
					return mToolName;
				}
			}
			catch(Exception)
			{
				return "<Unnamed>";
			}
			
		}
		// ### CreateShape Method
		// Creates an instance of a shape and returns the instance
		public BaseShape CreateShape(System.Drawing.Point center)
		{
			return CreateShape(center, this.mSize);
		}
		/// <summary>
		/// Returns null when mShapeType is a Line, so callers must check for null before adding the
		/// result to a ShapeList.
		/// </summary>
		public BaseShape CreateShape(System.Drawing.Point center, System.Drawing.Size shapeSize)
		{
			BaseShape newShape = null;
			if (mShapeType == typeof(Circle))
			{
				newShape = new Circle(mShapeColor, center, shapeSize);
			}
			else if (mShapeType == typeof(Square))
			{
				newShape = new Square(mShapeColor, center, shapeSize);
			}
			else if (mShapeType == typeof(Triangle))
			{
				newShape = new Triangle(mShapeColor, center, shapeSize);
			}
			else if (mShapeType == typeof(Cross))
			{
				newShape = new Cross(mShapeColor, center, shapeSize);
			}
			else if (mShapeType == typeof(MyRectangle))
			{
				newShape = new MyRectangle(mShapeColor, center, shapeSize);
			}
			else if (mShapeType == typeof(CustomIcon))
			{
				// mIcon may be null; the resulting CustomIcon then paints only its selection
				// overlay.
				newShape = new CustomIcon(mIcon, center, shapeSize);
			}
			else if (mShapeType == typeof(Line))
			{
				// A Line tool only records the point and creates nothing here.
				mPoint = center;
			}
			return newShape;
		}
		private System.Drawing.Point mPoint;
	}
}
