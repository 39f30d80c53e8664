/*
 * Draws a square outline of side Size at Position with a pen of the shape's color and width.
 */
using System;
using System.Drawing;
using JALInterfaces;

namespace TestDrawFactory {
	[Serializable()]internal class Square : AbstractDrawableShape {
		public override void DrawYourself(Graphics g) {
				Pen p = new Pen(Color,BrushWidth);
				g.DrawRectangle(p,Position.X,Position.Y,Size,Size);
				p.Dispose();
		}
	}
}
