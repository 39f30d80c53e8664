/*
 * Tests a Form1 drawing window by working its menus and private members rather than real input.
 * Each test gets a freshly shown form and a temporary file, both released in Dispose. Menu clicks
 * pick the current shape, color, size and brush, a direct mouse-up call places the shape, and the
 * private drawHistory list is then inspected. The two shape types here are ones the form is
 * expected to refuse: Tests.Circle shares its name with a served shape but sits in another
 * namespace.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using JALInterfaces;
using TestDrawFactory;
using Xunit;

namespace Tests
{
    // A shape of the same name as the host's Circle, from another namespace.
    [Serializable] public class Circle : AbstractDrawableShape { public override void DrawYourself(Graphics g) { } }

    /// <summary>
    /// Lacks [Serializable], and the factory test expects it to be refused for that.
    /// </summary>
    public class NotSerializableShape : AbstractDrawableShape { public override void DrawYourself(Graphics g) { } }

    public class DrawTests : IDisposable
    {
        readonly Form1 form = new Form1();
        /// <summary>
        /// GetTempFileName creates the file, so the path exists from the start; saves and
        /// deliberately bad contents both go here.
        /// </summary>
        readonly string path = Path.GetTempFileName();

        /// <summary>
        /// Showing the form raises its Load, which the menu test relies on to fill the shape menu.
        /// </summary>
        public DrawTests() { form.Show(); }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(path);
        }

        ArrayList Drawing => Private.Get<ArrayList>(form, "drawHistory");

        MenuItem Menu(string name) => Private.Get<MenuItem>(form, name);

        // Picks the shape, color, size and brush from the menus, then clicks at (x, y).
        void Click(string shape, string color, string size, string brush, int x, int y)
        {
            // Shape items are found by their text because the shape menu is built at load; color,
            // size and brush items are named fields.
            Menu("menuItemShape").MenuItems.Cast<MenuItem>().Single(m => m.Text == shape).PerformClick();
            Menu("menuItemColor" + color).PerformClick();
            Menu("menuItemSize" + size).PerformClick();
            Menu("menuItemBrush" + brush).PerformClick();
            // Calling OnMouseUp directly with a left-button event at (x, y) adds a shape without
            // any real mouse input.
            Private.Call(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        void Save()
        {
            // Setting pathToFile first points the save at the temporary file.
            Private.Set(form, "pathToFile", path);
            Menu("menuItemSave").PerformClick();
        }

        [Fact]
        public void LoadFillsTheShapeMenuWithBuiltInAndPlugInShapes()
        {
            string[] names = Menu("menuItemShape").MenuItems.Cast<MenuItem>().Select(m => m.Text).OrderBy(n => n).ToArray();
            // Circle and Square come from TestDrawFactory and Triangle from the plug-in assembly;
            // sorting removes any dependence on the order they were added.
            Assert.Equal(new[] { "Circle", "Square", "Triangle" }, names);
        }

        [Fact]
        public void AClickAddsTheChosenShapeAsSet()
        {
            Click("Triangle", "Red", "Large", "Thick", 30, 40);

            IDrawableShape shape = (IDrawableShape)Assert.Single(Drawing);
            Assert.Equal("Triangle", shape.GetType().Name);
            Assert.Equal(new Point(30, 40), shape.Position);
            Assert.Equal(Color.Red, shape.Color);
            Assert.Equal(Private.Get<int>(form, "SIZE_LARGE"), shape.Size);
            Assert.Equal(Private.Get<int>(form, "BRUSH_WIDTH_THICK"), shape.BrushWidth);
            // Checks the constants rank as their names say, not only that the shape copied them.
            Assert.True(Private.Get<int>(form, "SIZE_LARGE") > Private.Get<int>(form, "SIZE_MEDIUM"));
            Assert.True(Private.Get<int>(form, "BRUSH_WIDTH_THICK") > Private.Get<int>(form, "BRUSH_WIDTH_THIN"));
            // Adding a shape marks the document dirty; a save clears the flag, as the next test
            // checks.
            Assert.True(Private.Get<bool>(form, "isDirtyDocument"));
        }

        [Fact]
        public void SaveThenOpenBringsBackTheSameShapes()
        {
            Click("Circle", "Blue", "Small", "Thin", 10, 20);
            Click("Triangle", "Green", "Medium", "Medium", 50, 60);
            Save();
            Assert.False(Private.Get<bool>(form, "isDirtyDocument"));

            // A second form opens the file, so nothing can carry over from the first form's state.
            using (Form1 other = new Form1())
            {
                other.Show();
                Assert.True((bool)Private.Call(other, "Deserialize", path));
                ArrayList opened = Private.Get<ArrayList>(other, "drawHistory");
                Assert.Equal(2, opened.Count);
                // One string per shape from type name, position, color, size and brush width; the
                // sequences are compared in order, so the drawing order must survive the round
                // trip too.
                Func<IDrawableShape, string> describe = s => s.GetType().Name + s.Position + s.Color + s.Size + s.BrushWidth;
                Assert.Equal(Drawing.Cast<IDrawableShape>().Select(describe), opened.Cast<IDrawableShape>().Select(describe));
            }
        }

        [Fact]
        public void AFileThatIsNotADrawingIsRefused()
        {
            Click("Square", "Black", "Small", "Thin", 10, 20);
            // Plain text is not a formatter stream, so the first open must fail.
            File.WriteAllText(path, "not a drawing");

            Assert.False((bool)Private.Call(form, "Deserialize", path));

            // Right version, but a shape Draw does not serve: the read stops at its type.
            using (Stream file = File.Create(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(file, new TestDrawFactory.Version(0, 1, 1, 0, "DrawSerialization"));
                formatter.Serialize(file, new ArrayList { new Circle() });
            }
            Assert.False((bool)Private.Call(form, "Deserialize", path));
            // Neither failed open touched the shape already drawn.
            Assert.Single(Drawing);
        }

        [Fact]
        public void ClearScreenEmptiesTheDrawing()
        {
            Click("Square", "Black", "Small", "Thin", 10, 20);
            Save();
            Assert.Single(Drawing);
            Menu("menuItemClear").PerformClick();

            Assert.Empty(Drawing);
        }

        [Fact]
        public void APrintedPageDrawsEveryShape()
        {
            Click("Square", "Red", "Small", "Thin", 10, 10);
            Click("Circle", "Blue", "Small", "Thin", 50, 50);
            Bitmap page = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                Rectangle bounds = new Rectangle(0, 0, 100, 100);
                // The print handler is called directly with a Graphics on a 100 by 100 bitmap as
                // both margin and page bounds.
                Private.Call(form, "printDocument1_PrintPage", form, new PrintPageEventArgs(g, bounds, bounds, null));
            }

            // A shape's position is the top-left corner of its box, so (10, 15) lies on the
            // square's left side, five pixels down.
            Assert.Equal(Color.Red.ToArgb(), page.GetPixel(10, 15).ToArgb());
            int size = Private.Get<int>(form, "SIZE_SMALL");
            // (50, 50 + size / 2) is the leftmost point of the circle's outline, halfway down its
            // box.
            Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(50, 50 + size / 2).ToArgb());
        }

        [Fact]
        public void TheFactoryRefusesWhatItCannotMake()
        {
            // The factory is fetched as object and its members are invoked by name.
            object factory = Private.Get<object>(form, "typeFactory");
            Func<Type, bool> add = t => (bool)Private.Call(factory, "Add", t);

            // Null, a foreign shape with a served name, a non-serializable shape and a non-shape
            // type are each refused, and an unknown name yields no instance.
            Assert.False(add(null));
            Assert.False(add(typeof(Circle)));
            Assert.False(add(typeof(NotSerializableShape)));
            Assert.False(add(typeof(string)));
            Assert.Null(Private.Call(factory, "GetInstance", "Hexagon"));
        }

        [Fact]
        public void VersionsAreEqualByTheirText()
        {
            TestDrawFactory.Version version = new TestDrawFactory.Version(0, 1, 1, 0, "DrawSerialization");

            Assert.True(version == new TestDrawFactory.Version(0, 1, 1, 0, "DrawSerialization"));
            Assert.False(version == new TestDrawFactory.Version(0, 2, 1, 0, "DrawSerialization"));
            // Differing only in the last number is enough to make two versions unequal.
            Assert.True(version != new TestDrawFactory.Version(0, 1, 1, 1, "DrawSerialization"));
        }
    }
}
