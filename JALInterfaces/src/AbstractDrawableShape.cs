using System;
using System.Drawing;

namespace JALInterfaces {
	/// <summary>
	/// Keeps the values every shape shares; a derived shape only draws itself.
	/// </summary>
	[Serializable()]public abstract class AbstractDrawableShape : IDrawableShape {
		private Point position;
		private int size;
		private Color color;
		private int brushWidth;

		#region properties
		public Point Position { get { return position; } set { position = value; } }
		public int Size { get { return size; } set { size = value; } }
		public Color Color { get { return color; } set { color = value; } }
		public int BrushWidth { get { return brushWidth; } set { brushWidth = value; } }
		#endregion

		public abstract void DrawYourself(Graphics g);
	}
}
