/*
 * Runs a Windows Forms drawing window where each mouse release places a shape, taken from a
 * factory filled with built-in and plug-in types, using the current color, size and brush width.
 * Every placed shape is kept in a history list that repainting, printing and print preview replay.
 * Saving writes that list to a binary file behind a version record. Opening reads the version
 * first and replaces the history only when the version matches. A dirty flag and the current file
 * path tie the menu commands together: edits set the flag, saves and opens clear it, and clear,
 * open and close ask before discarding unsaved shapes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using JALInterfaces;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace TestDrawFactory
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : Form
	{
		private const int MAJOR_VERSION = 0;
		private const int MINOR_VERSION = 1;
		private const int BUILD = 1;
		private const int UPDATE_VERSION = 0;
		private const string SERIALIZATION_NAME = "DrawSerialization";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Built once from the constants above; Serialize writes it and Deserialize compares the
		/// file's copy against it.
		/// </summary>
		private Version serializationVersion;
		private Color color;
		private int brushWidth;
		private int size;
		private Point position;
		/// <summary>
		/// Menu text of the chosen shape, used as the factory key; it is null until a Shape item is
		/// clicked.
		/// </summary>
		private string currentShape;
		private readonly int BRUSH_WIDTH_THIN;
		private readonly int BRUSH_WIDTH_MEDIUM;
		private readonly int BRUSH_WIDTH_THICK;
		private readonly int SIZE_SMALL;
		private readonly int SIZE_MEDIUM;
		private readonly int SIZE_LARGE;
		private SerializableDrawableFactory typeFactory;
		/// <summary>
		/// Ordered list of placed shapes; painting and printing draw in this order, so later shapes
		/// cover earlier ones.
		/// </summary>
		private ArrayList drawHistory;
		private System.Windows.Forms.MenuItem menuItemSave;
		/// <summary>
		/// Null means the drawing has no file yet, which sends Save to Save As.
		/// </summary>
		private string pathToFile;
		/// <summary>
		/// True once a shape is placed since the last clear, open or successful save.
		/// </summary>
		private bool isDirtyDocument;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemClear;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemShape;
		private System.Windows.Forms.MenuItem menuItemColor;
		private System.Windows.Forms.MenuItem menuItemColorBlack;
		private System.Windows.Forms.MenuItem menuItemColorRed;
		private System.Windows.Forms.MenuItem menuItemColorGreen;
		private System.Windows.Forms.MenuItem menuItemColorBlue;
		private System.Windows.Forms.MenuItem menuItemSize;
		private System.Windows.Forms.MenuItem menuItemSizeSmall;
		private System.Windows.Forms.MenuItem menuItemSizeMedium;
		private System.Windows.Forms.MenuItem menuItemSizeLarge;
		private System.Windows.Forms.MenuItem menuItemBrush;
		private System.Windows.Forms.MenuItem menuItemBrushThin;
		private System.Windows.Forms.MenuItem menuItemBrushMedium;
		private System.Windows.Forms.MenuItem menuItemBrushThick;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpAbout;
		private System.Windows.Forms.MenuItem menuItemPrint;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.MenuItem menuItemPrintPreview;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.MenuItem menuItemPageSetup;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		public Form1()
		{
			// The readonly widths and sizes must be set before the defaults below read them;
			// otherwise size and brushWidth would start at zero.
			BRUSH_WIDTH_THIN = 1;
			BRUSH_WIDTH_MEDIUM = 3;
			BRUSH_WIDTH_THICK = 6;
			SIZE_SMALL = 10;
			SIZE_MEDIUM = 25;
			SIZE_LARGE = 50;
			InitializeComponent();
			serializationVersion = new Version(MAJOR_VERSION, MINOR_VERSION, BUILD, UPDATE_VERSION, SERIALIZATION_NAME);
			typeFactory = new SerializableDrawableFactory();
			drawHistory = new ArrayList();
			color = Color.Black;
			size = SIZE_MEDIUM;
			brushWidth = BRUSH_WIDTH_THIN;
		}

		/// <summary>
		/// The window is redrawn only from the history, which is why every placed shape must also
		/// be added to drawHistory.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			foreach (IDrawableShape shape in drawHistory) shape.DrawYourself(g);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null) components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemClear = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemPageSetup = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemPrintPreview = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemShape = new System.Windows.Forms.MenuItem();
			this.menuItemColor = new System.Windows.Forms.MenuItem();
			this.menuItemColorBlack = new System.Windows.Forms.MenuItem();
			this.menuItemColorRed = new System.Windows.Forms.MenuItem();
			this.menuItemColorGreen = new System.Windows.Forms.MenuItem();
			this.menuItemColorBlue = new System.Windows.Forms.MenuItem();
			this.menuItemSize = new System.Windows.Forms.MenuItem();
			this.menuItemSizeSmall = new System.Windows.Forms.MenuItem();
			this.menuItemSizeMedium = new System.Windows.Forms.MenuItem();
			this.menuItemSizeLarge = new System.Windows.Forms.MenuItem();
			this.menuItemBrush = new System.Windows.Forms.MenuItem();
			this.menuItemBrushThin = new System.Windows.Forms.MenuItem();
			this.menuItemBrushMedium = new System.Windows.Forms.MenuItem();
			this.menuItemBrushThick = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemShape,
																					  this.menuItemColor,
																					  this.menuItemSize,
																					  this.menuItemBrush,
																					  this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemClear,
																						 this.menuItemOpen,
																						 this.menuItemSave,
																						 this.menuItemSaveAs,
																						 this.menuItemPageSetup,
																						 this.menuItemPrint,
																						 this.menuItemPrintPreview,
																						 this.menuItemExit});
			this.menuItemFile.Text = "File";
			// 
			// menuItemClear
			// 
			this.menuItemClear.Index = 0;
			this.menuItemClear.Text = "Clear Screen";
			this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpen.Text = "&Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 2;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "&Save";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 3;
			this.menuItemSaveAs.Text = "Save As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemPageSetup
			// 
			this.menuItemPageSetup.Index = 4;
			this.menuItemPageSetup.Text = "Page Setup...";
			this.menuItemPageSetup.Click += new System.EventHandler(this.menuItemPageSetup_Click);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Index = 5;
			this.menuItemPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItemPrint.Text = "&Print Screen";
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemPrintPreview
			// 
			this.menuItemPrintPreview.Index = 6;
			this.menuItemPrintPreview.Text = "Print Preview...";
			this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 7;
			this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemShape
			// 
			this.menuItemShape.Index = 1;
			this.menuItemShape.Text = "Shape";
			// 
			// menuItemColor
			// 
			this.menuItemColor.Index = 2;
			this.menuItemColor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemColorBlack,
																						  this.menuItemColorRed,
																						  this.menuItemColorGreen,
																						  this.menuItemColorBlue});
			this.menuItemColor.Text = "Color";
			// 
			// menuItemColorBlack
			// 
			this.menuItemColorBlack.Index = 0;
			this.menuItemColorBlack.Text = "Black";
			this.menuItemColorBlack.Click += new System.EventHandler(this.menuItemColorBlack_Click);
			// 
			// menuItemColorRed
			// 
			this.menuItemColorRed.Index = 1;
			this.menuItemColorRed.Text = "Red";
			this.menuItemColorRed.Click += new System.EventHandler(this.menuItemColorRed_Click);
			// 
			// menuItemColorGreen
			// 
			this.menuItemColorGreen.Index = 2;
			this.menuItemColorGreen.Text = "Green";
			this.menuItemColorGreen.Click += new System.EventHandler(this.menuItemColorGreen_Click);
			// 
			// menuItemColorBlue
			// 
			this.menuItemColorBlue.Index = 3;
			this.menuItemColorBlue.Text = "Blue";
			this.menuItemColorBlue.Click += new System.EventHandler(this.menuItemColorBlue_Click);
			// 
			// menuItemSize
			// 
			this.menuItemSize.Index = 3;
			this.menuItemSize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemSizeSmall,
																						 this.menuItemSizeMedium,
																						 this.menuItemSizeLarge});
			this.menuItemSize.Text = "Size";
			// 
			// menuItemSizeSmall
			// 
			this.menuItemSizeSmall.Index = 0;
			this.menuItemSizeSmall.Text = "Small";
			this.menuItemSizeSmall.Click += new System.EventHandler(this.menuItemSizeSmall_Click);
			// 
			// menuItemSizeMedium
			// 
			this.menuItemSizeMedium.Index = 1;
			this.menuItemSizeMedium.Text = "Medium";
			this.menuItemSizeMedium.Click += new System.EventHandler(this.menuItemSizeMedium_Click);
			// 
			// menuItemSizeLarge
			// 
			this.menuItemSizeLarge.Index = 2;
			this.menuItemSizeLarge.Text = "Large";
			this.menuItemSizeLarge.Click += new System.EventHandler(this.menuItemSizeLarge_Click);
			// 
			// menuItemBrush
			// 
			this.menuItemBrush.Index = 4;
			this.menuItemBrush.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemBrushThin,
																						  this.menuItemBrushMedium,
																						  this.menuItemBrushThick});
			this.menuItemBrush.Text = "Brush";
			// 
			// menuItemBrushThin
			// 
			this.menuItemBrushThin.Index = 0;
			this.menuItemBrushThin.Text = "Thin";
			this.menuItemBrushThin.Click += new System.EventHandler(this.menuItemBrushThin_Click);
			// 
			// menuItemBrushMedium
			// 
			this.menuItemBrushMedium.Index = 1;
			this.menuItemBrushMedium.Text = "Medium";
			this.menuItemBrushMedium.Click += new System.EventHandler(this.menuItemBrushMedium_Click);
			// 
			// menuItemBrushThick
			// 
			this.menuItemBrushThick.Index = 2;
			this.menuItemBrushThick.Text = "Thick";
			this.menuItemBrushThick.Click += new System.EventHandler(this.menuItemBrushThick_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 5;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpAbout});
			this.menuItemHelp.Text = "Help";
			// 
			// menuItemHelpAbout
			// 
			this.menuItemHelpAbout.Index = 0;
			this.menuItemHelpAbout.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuItemHelpAbout.Text = "&About";
			this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(88, 116);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 146);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Draw";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);

		}
		#endregion

		/// <summary>
		/// Starts the message loop with a single form; all further work happens in its event
		/// handlers.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Built-in shapes are registered first, so their keys exist even when there is no
			// PlugIns folder.
			typeFactory.Add(typeof(Circle));
			typeFactory.Add(typeof(Square));
			string plugInFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns");
			if (Directory.Exists(plugInFolder))
			{
				foreach (string file in Directory.GetFiles(plugInFolder, "*.dll"))
				{
					// Every type in each DLL is offered to the factory; which ones it keeps is
					// decided by Add.
					foreach (Type t in Assembly.LoadFrom(file).GetTypes()) typeFactory.Add(t);
				}
			}
			foreach (string key in typeFactory.Keys())
			{
				// Each key becomes a Shape menu item whose text shape_Click reads back, so the
				// item text must stay equal to the key.
				menuItemShape.MenuItems.Add(key, new System.EventHandler(this.shape_Click));
			}
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Answering No cancels closing; with no unsaved shapes the window closes without
			// asking.
			if (isDirtyDocument && MessageBox.Show("Really? Quit Without Saving?", "Draw", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				e.Cancel = true;
			}
		}

		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Drawing straight onto the window shows the new shape without waiting for a repaint;
			// the graphics object is disposed on both exit paths.
			Graphics graphics = Graphics.FromHwnd(this.Handle);
			
			// Negative coordinates get a red warning at (10, 10), and nothing is recorded.
			if ((e.X < 0) | (e.Y < 0))
			{
				Font font = new Font("Arial", 10);
				SolidBrush brush  = new SolidBrush(Color.Red);
				graphics.DrawString("Invalid Mouse Coordinates.", font, brush, 10, 10, StringFormat.GenericDefault);
				font.Dispose();
				brush.Dispose();
				graphics.Dispose();
				return;
			}

			// If no instance comes back, for example before any shape is chosen, nothing is drawn
			// or recorded, but the graphics object is still released.
			IDrawableShape iDraw = typeFactory.GetInstance(currentShape);
			
			if (iDraw != null)
			{
				// Example: with Large and Thick chosen, a click at (120, 40) gives Position (120,
				// 40), Size 50 and BrushWidth 6. The shape is drawn at once and appended for later
				// repaints.
				iDraw.Position = new Point(e.X, e.Y);
				iDraw.Size = size;
				iDraw.Color = color;
				iDraw.BrushWidth = brushWidth;
				iDraw.DrawYourself(graphics);
				drawHistory.Add(iDraw);
				isDirtyDocument = true;
			}
			graphics.Dispose();
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemColorBlack_Click(object sender, System.EventArgs e)
		{
			color = Color.Black;
		}

		private void menuItemColorRed_Click(object sender, System.EventArgs e)
		{
			color = Color.Red;
		}

		private void menuItemColorGreen_Click(object sender, System.EventArgs e)
		{
			color = Color.Green;
		}

		private void menuItemColorBlue_Click(object sender, System.EventArgs e)
		{
			color = Color.Blue;
		}

		private void menuItemSizeSmall_Click(object sender, System.EventArgs e)
		{
			size = SIZE_SMALL;
		}

		private void menuItemSizeMedium_Click(object sender, System.EventArgs e)
		{
			size = SIZE_MEDIUM;
		}

		private void menuItemSizeLarge_Click(object sender, System.EventArgs e)
		{
			size = SIZE_LARGE;
		}

		private void menuItemBrushThin_Click(object sender, System.EventArgs e)
		{
			brushWidth = BRUSH_WIDTH_THIN;
		}

		private void menuItemBrushMedium_Click(object sender, System.EventArgs e)
		{
			brushWidth = BRUSH_WIDTH_MEDIUM;
		}

		private void menuItemBrushThick_Click(object sender, System.EventArgs e)
		{
			brushWidth = BRUSH_WIDTH_THICK;
		}

		private void menuItemClear_Click(object sender, System.EventArgs e)
		{
			// Answering No keeps everything; otherwise the history, dirty flag and file path are
			// reset, so the next Save asks for a name.
			if (isDirtyDocument && MessageBox.Show("Really? Clear Screen Without Saving?", "Draw", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			drawHistory.Clear();
			isDirtyDocument = false;
			pathToFile = null;
			// Invalidate makes OnPaint redraw the now empty history.
			this.Invalidate();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("A Twisted Object Oriented Program by Sam Example.", "About Draw");
		}

		private void shape_Click(object sender, System.EventArgs e)
		{
			// The clicked item's text becomes the factory key used on the next mouse release.
			currentShape = ((MenuItem)sender).Text;
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			// Same replay as OnPaint, so the printed page shows the shapes in placement order on
			// one page.
			foreach (IDrawableShape shape in drawHistory) shape.DrawYourself(g);
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			printDialog1.AllowSomePages = true;
			printDialog1.ShowHelp = true;
			printDialog1.Document = printDocument1;
			DialogResult result = printDialog1.ShowDialog();
			if (result == DialogResult.OK) printDocument1.Print();
		}

		private void menuItemPrintPreview_Click(object sender, System.EventArgs e)
		{
			// Under Mono the preview prints through a status-dialog controller left by Print, and
			// leaves its own preview controller behind; both are undone here.
			System.Drawing.Printing.PrintController printController = printDocument1.PrintController;
			printDocument1.PrintController = null;
			printPreviewDialog1.Document = printDocument1;
			printPreviewDialog1.ShowDialog();
			printDocument1.PrintController = printController;
		}

		private void menuItemPageSetup_Click(object sender, System.EventArgs e)
		{
			pageSetupDialog1.Document = printDocument1;
			// Marks the document's default page as color before the dialog shows it.
			pageSetupDialog1.Document.DefaultPageSettings.Color = true;
			pageSetupDialog1.ShowDialog();
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{	
			if (isDirtyDocument && MessageBox.Show("Really? Open New Document Without Saving?", "Draw", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			// A new dialog is built on each call, and the filter limits the list to .jal files.
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = "";
			openFileDialog1.Filter = "draw files (*.jal)|*.jal";
			openFileDialog1.FilterIndex = 1;
			openFileDialog1.RestoreDirectory = true;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string filename = openFileDialog1.FileName;
				// Deserialize replaces drawHistory only after it reads a matching version and the
				// list, so a failed open leaves the drawing in place but drops the file path.
				if (!Deserialize(filename))
				{
					MessageBox.Show("File Error.", "Error");
					pathToFile = null;
				}
				else
				{
					pathToFile = filename;
					isDirtyDocument = false;
					// Repaint so the loaded shapes appear.
					this.Invalidate();
				}
			}
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = "Draw files (*.jal)|*.jal";
			saveFileDialog1.FilterIndex = 1;
			saveFileDialog1.RestoreDirectory = true;

			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string filename = saveFileDialog1.FileName;
				if (!Serialize(filename))
				{
					MessageBox.Show("File Error.", "Error");
					pathToFile = null;
				}
				else
				{
					pathToFile = filename;
					isDirtyDocument = false;
				}
			}
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			if (!isDirtyDocument) return;

			if (pathToFile == null)
			{
				// With no file yet, Save behaves as Save As, which then sets the path and the
				// flag.
				menuItemSaveAs_Click(sender, e);
			}
			else
			{
				if (!Serialize(pathToFile))
				{
					MessageBox.Show("File Error.", "Error");
					// A failed write drops the path, so the next Save asks for a new name.
					pathToFile = null;
				}
				else
				{
					isDirtyDocument = false;
				}
			}
		}

		private bool Serialize(string pathToFile)
		{
			Stream myStream = null;
			
			// A null or empty path fails without touching the disk.
			if (pathToFile == null || pathToFile.Length == 0) return false;
			
			try
			{
				myStream = File.OpenWrite(pathToFile);
				if (myStream == null) return false;
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				// The version record goes first and the history second; Deserialize reads them
				// back in this order.
				binaryFormatter.Serialize(myStream, serializationVersion);
				binaryFormatter.Serialize(myStream, drawHistory);
				return true;
			}
			catch (Exception e)
			{
				// Errors are reported only on the console; the caller shows its own generic
				// message.
				Console.WriteLine(e);
				return false;
			}
			finally
			{
				// Runs on success and on failure, so the stream is closed before the result
				// reaches the caller.
				if (myStream != null) myStream.Close();
			}
		}

		private bool Deserialize(string pathToFile)
		{
			Stream myStream = null;
			
			if (!File.Exists(pathToFile)) return false;
			myStream = File.OpenRead(pathToFile);
			if (myStream == null) return false;

			try
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				// The binder receives the version type and the factory, so every type name read
				// from the file is resolved through it before objects are built.
				binaryFormatter.Binder = new DrawingBinder(serializationVersion.GetType(), typeFactory);
				object anObject = binaryFormatter.Deserialize(myStream);
				
				// A file whose first object is not a Version is rejected with its own message
				// before anything else is read.
				if (!(anObject is Version))
				{
					MessageBox.Show("Invalid File Type.", "Error");
					return false;
				}
				Version readVersion = (Version) anObject;

				// Only a matching version lets the stored list replace the current history;
				// otherwise the version string is shown and the history is left untouched.
				if (serializationVersion == readVersion)
				{
					drawHistory = (ArrayList) binaryFormatter.Deserialize(myStream);
				}
				else
				{
					MessageBox.Show("Cannot Open File Version: " + readVersion.VersionAsString, "Error");
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return false;
			}
			finally
			{
				myStream.Close();
			}
		}
	}
}
