// Lets DeserializeShapes build only the types that stored drawing data holds, and refuses any other.
using System;
namespace DrawingControlFinal
{
	internal class ShapeDataBinder : System.Runtime.Serialization.SerializationBinder
	{
		// The outside types in the data: the shape and tool lists, the stored sizes, the shapes' and
		// tools' members, the images of data without the JPEG mark, and the holder of a tool's ShapeType.
		private static readonly Type[] outsideTypes = new Type[]
		{
			typeof(System.Collections.Generic.List<BaseShape>),
			typeof(System.Collections.Generic.List<ShapeTool>),
			typeof(int),
			typeof(System.Drawing.Color),
			typeof(System.Drawing.Point),
			typeof(System.Drawing.Size),
			typeof(System.Drawing.Icon),
			typeof(System.Drawing.Bitmap),
			typeof(object).Assembly.GetType("System.UnitySerializationHolder")
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in outsideTypes)
			{
				if (type.FullName == typeName)
				{
					return type;
				}
			}
			Type ownType = typeof(BaseShape).Assembly.GetType(typeName);
			if (ownType == null)
			{
				throw new System.Runtime.Serialization.SerializationException("Drawing data may not hold the type " + typeName);
			}
			return ownType;
		}
	}
}
