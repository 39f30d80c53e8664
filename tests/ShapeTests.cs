/*
 * Draws each shape on a blank bitmap and checks where its pixels land and that they have its
 * color. Triangle is loaded by reflection from the plug-in assembly under the test base directory,
 * while Circle and Square come from TestDrawFactory. Parallel running is turned off for the whole
 * test assembly, which also holds the window tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using JALInterfaces;
using TestDrawFactory;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ShapeTests
    {
        public static Type Triangle() =>
            Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns", "DrawablePlugIns.dll")).GetType("DrawablePlugIns.Triangle");

        // Draws the shape at (20, 30), Size 40, on white and gives the bitmap.
        static Bitmap Draw(IDrawableShape shape)
        {
            Bitmap bitmap = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                shape.Position = new Point(20, 30);
                shape.Size = 40;
                shape.Color = Color.Blue;
                shape.BrushWidth = 1;
                shape.DrawYourself(g);
            }
            return bitmap;
        }

        [Theory]
        [InlineData("Circle")]
        [InlineData("Square")]
        [InlineData("Triangle")]
        public void EachShapeDrawsInsideItsBoxInItsColor(string name)
        {
            Type type = name == "Circle" ? typeof(TestDrawFactory.Circle) : name == "Square" ? typeof(Square) : Triangle();
            Bitmap bitmap = Draw((IDrawableShape)Activator.CreateInstance(type));
            // The box starts inverted so the first non-white pixel sets all four limits.
            int minX = 100, minY = 100, maxX = -1, maxY = -1;
            for (int x = 0; x < 100; ++x)
                for (int y = 0; y < 100; ++y)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (c.ToArgb() == Color.White.ToArgb()) continue;
                    // Every drawn pixel must be exactly the shape's color.
                    Assert.Equal(Color.Blue.ToArgb(), c.ToArgb());
                    minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                    minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                }
            // Position (20, 30) with Size 40 spans x 20 to 60 and y 30 to 70; each edge may miss
            // by one pixel.
            Assert.InRange(minX, 19, 21);
            Assert.InRange(minY, 29, 31);
            Assert.InRange(maxX, 59, 61);
            Assert.InRange(maxY, 69, 71);
            if (name == "Triangle")
            {
                // The apex sits at the top middle, (25, 30) on the top row stays white, and both
                // base corners are drawn, so the triangle points up.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(40, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(25, 30).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 70).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 70).ToArgb());
            }
        }
    }
}
