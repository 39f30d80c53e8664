/*
 * Draws a circle outline of diameter Size, its bounding box's corner at Position, with the shape's
 * color and width.
 */
using System;
using System.Drawing;
using JALInterfaces;

namespace TestDrawFactory {
	[Serializable()]internal class Circle : AbstractDrawableShape {
		public override void DrawYourself(Graphics g) {
				Pen p = new Pen(Color,BrushWidth);
				g.DrawEllipse(p,Position.X,Position.Y,Size,Size);
				p.Dispose();
		}
	}
}
