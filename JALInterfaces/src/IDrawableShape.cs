using System.Drawing;

namespace JALInterfaces {
	/// <summary>
	/// A shape that the Draw program places, styles and draws; plug-in shapes implement it too.
	/// </summary>
	public interface IDrawableShape {
		Point Position { get; set; }
		int Size { get; set; }
		Color Color { get; set; }
		int BrushWidth { get; set; }
		void DrawYourself(Graphics g);
	}
}
