/*
 * Outlines a triangle inside a Size-by-Size box whose top-left corner is Position, with its apex
 * at the top middle, using the shape's color and brush width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using JALInterfaces;

namespace DrawablePlugIns
{
    [Serializable]
    public class Triangle : AbstractDrawableShape
    {
        public override void DrawYourself(Graphics g)
        {
            Pen pen = new Pen(this.Color, this.BrushWidth);
            Point pointA, pointB, pointC;
            Point[] pts;

            Point p = this.Position;
            // With Position (10,20) and Size 30, the corners are (25,20), (10,50) and (40,50); an
            // odd Size rounds the apex's offset down.
            pointA = new Point(p.X + this.Size / 2, p.Y);
            pointB = new Point(p.X, p.Y + this.Size);
            pointC = new Point(p.X + this.Size, p.Y + this.Size);
            pts = new Point[] { pointA, pointB, pointC };
            g.DrawPolygon(pen, pts);
            pen.Dispose();
        }
    }
}
