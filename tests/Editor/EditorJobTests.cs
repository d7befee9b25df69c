/*
 * Drives the editor's MainForm in-process under xUnit. Each test builds a form with a library file
 * in a fresh temp folder, shows it, and feeds it input: commands by name through FireCommand,
 * mouse and drag-drop events raised by reflection on protected Control handlers, and direct calls
 * into PageFunctionality and ElementFunctionality. Application.DoEvents is pumped after input so
 * queued messages and repaints run before the asserts. Tests that need library element types first
 * register an ElementTypeAssembly with the process-wide TypeAssemblyManager, so the library panel
 * lists them. Most tests close their form in a finally block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxdaLio.DesktopHost;
using IxdaLio.DesktopHost.Modifiers;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using Point2D = IxdaLio.DrariRix.Geometry2D.Point2D;
using Rectangle2D = IxdaLio.DrariRix.Geometry2D.Rectangle2D;
using Size2D = IxdaLio.DrariRix.Geometry2D.Size2D;
using IxdaLio.Editor;
using IxdaLio.Registrar;
using IxdaLio.ToolBox.PageControl;
using Xunit;

namespace ScientificComputing.Tests.Editor
{
	/// <summary>An element type of this test assembly, registered as an element library's are.</summary>
	[CustomElementType("Editor box")]
	public class EditorBoxElement : ElementRectangle
	{
	}

	/// <summary>The editor's jobs, each run on the editor's main window as the program joins it.</summary>
	public class EditorJobTests
	{
		/// <summary>
		/// Each call makes its own empty folder under the temp path, named with a hyphen-free GUID
		/// ("N" format), so the library and drawing files of different tests are kept apart.
		/// </summary>
		private static string TempFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Opens the editor as Program.Main does, on a new document or on the given file.</summary>
		private static MainForm OpenEditor(string file = null)
		{
			// Each editor gets a library file path in a fresh folder, so library files are never
			// shared between forms.
			MainForm form = new MainForm(Path.Combine(TempFolder(), "Library.library"));
			if (file != null)
				form.OpenDocument(file);
			form.Show();
			// One pump processes the messages queued by Show before the test acts on the window.
			Application.DoEvents();
			return form;
		}

		/// <summary>Moves the pointer to the point (the viewer reads it) and raises the mouse event there.</summary>
		private static void Mouse(Control control, string method, int x, int y)
		{
			// PointToScreen converts the client point, so the on-screen cursor and the event's
			// client coordinates name the same spot.
			Cursor.Position = control.PointToScreen(new Point(x, y));
			// OnMouseMove, OnMouseDown and OnMouseUp are protected, so they are looked up by name;
			// each event reports one left-button click with zero wheel delta.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		/// <summary>Drops the data on the control as Windows Forms does at the end of a drag.</summary>
		private static void Drop(Control control, IDataObject data, Point client)
		{
			Point screen = control.PointToScreen(client);
			// DragEventArgs takes screen coordinates, unlike the mouse events; key state 0 means
			// no keys held, copy or move are allowed and the effect starts as copy.
			DragEventArgs e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Copy);
			// Enter, Over and Drop are raised in that order on one shared args object, so any
			// effect the control sets while entering or hovering is what the drop sees.
			typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
			typeof(Control).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
			Application.DoEvents();
		}

		/// <summary>Presses the left button at one point of the page viewer and releases it at another.</summary>
		private static void Drag(MainForm form, int x1, int y1, int x2, int y2)
		{
			PageViewer viewer = form.Host.PageViewer;
			// A move before the press puts the pointer at the start, and moves to the midpoint and
			// the end let the tool see motion before release; 150,150 to 250,220 passes through
			// 200,185 by integer division.
			Mouse(viewer, "OnMouseMove", x1, y1);
			Mouse(viewer, "OnMouseDown", x1, y1);
			Mouse(viewer, "OnMouseMove", (x1 + x2) / 2, (y1 + y2) / 2);
			Mouse(viewer, "OnMouseMove", x2, y2);
			Mouse(viewer, "OnMouseUp", x2, y2);
			Application.DoEvents();
		}

		/// <summary>
		/// Draws with the Rectangle tool over a 100 by 70 pixel drag and returns the active page's
		/// last element, taken as the one just drawn.
		/// </summary>
		private static Element DrawRectangle(MainForm form)
		{
			form.FireCommand("Tool.Rectangle");
			Drag(form, 150, 150, 250, 220);
			Page page = form.Host.Document.ActivePage;
			return page.Elements[page.Elements.Count - 1];
		}

		[Fact]
		public void OpensOnAnEmptyPageDrawsStylesAndZooms()
		{
			MainForm form = OpenEditor();
			try
			{
				Page page = form.Host.Document.ActivePage;
				Assert.Equal(1, form.Host.Document.Pages.Count);
				Assert.Equal(0, page.Elements.Count);

				// Each tool is chosen by command, checked as current, and dragged over the same
				// box, adding one element per tool for three in all.
				foreach (string tool in new string[] { "Line", "Rectangle", "Ellipse" })
				{
					form.FireCommand("Tool." + tool);
					Assert.Equal(tool, form.Host.CurrentTool);
					Drag(form, 150, 150, 250, 220);
				}
				Assert.Equal(3, page.Elements.Count);

				// Index 2 is the third element drawn, the one from the Ellipse tool.
				PageFunctionality.SelectElements(new SimpleElementCollection(page.Elements[2]));

				// A style modifier applies to the selected element.
				IxdaLio.DesktopHost.Modifiers.IDesktopLatchedModifier bold = null;
				// Host.Modifiers enumerates as DictionaryEntry pairs; the loop keeps the last
				// latched modifier it meets, called bold here though no key is checked.
				foreach (System.Collections.DictionaryEntry entry in form.Host.Modifiers)
				{
					if (entry.Value is IxdaLio.DesktopHost.Modifiers.IDesktopLatchedModifier)
						bold = entry.Value as IxdaLio.DesktopHost.Modifiers.IDesktopLatchedModifier;
				}
				// Toggling from the current state makes the assertion hold whichever way the latch
				// started.
				bool latched = bold.Value.Latched;
				bold.SetLatched(!latched);
				Assert.NotEqual(latched, bold.Value.Latched);

				// The zoom tool zooms in where it is clicked, once the double-click time has passed.
				double zoom = page.PageView.ZoomLevel.Value;
				form.FireCommand("Tool.Zoom");
				// Start and end are the same point, so this is a click with no drag movement.
				Drag(form, 200, 200, 200, 200);
				// The wait pumps messages in a loop instead of sleeping, so timers and posted
				// messages still fire; 400 ms is margin past the system double-click time.
				DateTime until = DateTime.Now.AddMilliseconds(SystemInformation.DoubleClickTime + 400);
				while (DateTime.Now < until)
					Application.DoEvents();
				Assert.NotEqual(zoom, page.PageView.ZoomLevel.Value);
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>Registers the element types of the assembly and opens the editor, whose panel lists them.</summary>
		private static MainForm OpenEditorWithTypesOf(Assembly assembly)
		{
			// The manager is a shared registry component, so it is created and added only when
			// absent and is reused by later tests.
			TypeAssemblyManager manager = RegistrationManager.RegistryComponents["TypeAssemblyManager"] as TypeAssemblyManager;
			if (manager == null)
			{
				manager = new TypeAssemblyManager();
				RegistrationManager.AddRegistryComponent(manager);
			}
			ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
			typeAssembly.LoadFromAssembly(assembly, null);
			// Several tests register the same assembly, so an AssemblyName already present is not
			// added again.
			if (!manager.TypeAssemblies.Contains(typeAssembly.AssemblyName))
				manager.TypeAssemblies.Add(typeAssembly.AssemblyName, typeAssembly);
			// The types are registered before the form is built, so the panel can list them when
			// it fills.
			return OpenEditor();
		}

		/// <summary>
		/// Returns the first panel item whose element type's TypeName equals the name, or null;
		/// items with no element type are skipped.
		/// </summary>
		private static MainForm.LibraryItem LibraryItemOf(MainForm form, string typeName)
		{
			foreach (MainForm.LibraryItem item in form.LibraryList.Items)
			{
				if (item.ElementType != null && item.ElementType.TypeName == typeName)
					return item;
			}
			return null;
		}

		[Fact]
		public void DropsARegisteredElementTypeFromTheLibraryPanelOntoThePage()
		{
			MainForm form = OpenEditorWithTypesOf(typeof(EditorBoxElement).Assembly);
			try
			{
				// The lookup uses the class's short Name, EditorBoxElement, which is what TypeName
				// is compared against.
				MainForm.LibraryItem boxItem = LibraryItemOf(form, typeof(EditorBoxElement).Name);
				Assert.NotNull(boxItem);

				Drop(form.Host.PageViewer, form.BuildTemplatePackage(boxItem), new Point(200, 200));

				Page page = form.Host.Document.ActivePage;
				Assert.Equal(1, page.Elements.Count);
				Assert.IsType<EditorBoxElement>(page.Elements[0]);
				// A drop leaves the new element as the property grid's object.
				Assert.Same(page.Elements[0], form.PropertyGrid.SelectedObject);

				// One Undo removes the dropped element, so the drop is recorded as a single
				// undoable step.
				form.FireCommand("Edit.Undo");
				Assert.Equal(0, page.Elements.Count);
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>
		/// DrawToBitmap renders the control into a new bitmap of its own size without reading the
		/// screen; the caller disposes it.
		/// </summary>
		private static Bitmap Paint(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
			return bitmap;
		}

		// Job: a JALTELIN unit dropped from the library panel draws its symbol (or its picture, where
		// it has only that) where it stands, so that it can be hit and double-clicked. The zoom
		// shows the unit some 200 pixels wide.
		[Theory]
		[InlineData("JALTELINCrusherJawImage1", 3)]
		[InlineData("FLSSAGMill", 3)]
		[InlineData("JALTELINCyclone", 3)]
		[InlineData("JALTELINMillPump", 600)]
		[InlineData("JALTELINAbonSizer", 80)]
		[InlineData("JALTELINCrusherGyratoryImage2", 3)]
		[InlineData("JALTELINVibratingScreenTripleImage1", 3)]
		[InlineData("JALTELINTowerMill", 3)]
		[InlineData("JALTELINApronBeltFeeder", 80)]
		public void AJaltelinUnitDroppedFromTheLibraryPanelDrawsWhereItStands(string typeName, double zoom)
		{
			// The units come from the assembly of JALTELINProcessBase, registered by the helper.
			MainForm form = OpenEditorWithTypesOf(typeof(ZenleTor.JALTELINProcessBase).Assembly);
			try
			{
				PageViewer viewer = form.Host.PageViewer;
				Page page = form.Host.Document.ActivePage;
				// The case's zoom is set before the before picture, so both pictures share one
				// scale.
				page.ZoomLevel = new ZoomLevel(zoom);
				Application.DoEvents();
				using (Bitmap before = Paint(viewer))
				{
					// Dropped at the viewer's centre; on the empty page the unit becomes element
					// 0.
					Drop(viewer, form.BuildTemplatePackage(LibraryItemOf(form, typeName)), new Point(viewer.Width / 2, viewer.Height / 2));
					Element unit = page.Elements[0];
					Assert.Equal(typeName, unit.GetType().Name);
					// Clearing the selection keeps selection marks out of the compared picture.
					PageFunctionality.ClearElementSelections(page);
					// The unit's corners are mapped from world to control coordinates, then to
					// pixels with the viewer's DPI, giving the rectangle it covers on screen.
					PointF topLeft = viewer.WorldToControl(unit.Bounds.Location).ToPointF(viewer.DpiX, viewer.DpiY);
					PointF bottomRight = viewer.WorldToControl(new Point2D(unit.Bounds.Right, unit.Bounds.Bottom)).ToPointF(viewer.DpiX, viewer.DpiY);
					// Clipping to the viewer keeps the GetPixel reads in range when part of the
					// unit lies off screen.
					Rectangle stands = Rectangle.Intersect(Rectangle.FromLTRB((int)topLeft.X, (int)topLeft.Y, (int)bottomRight.X, (int)bottomRight.Y), new Rectangle(Point.Empty, viewer.Size));
					// Counts the pixels the drop changed inside that rectangle; more than one in
					// fifty must change, so a 200 by 150 area needs over 600.
					int ink = 0;
					using (Bitmap after = Paint(viewer))
						for (int x = stands.Left; x < stands.Right; x++)
							for (int y = stands.Top; y < stands.Bottom; y++)
								if (after.GetPixel(x, y) != before.GetPixel(x, y))
									ink++;
					// Without a drawing only its connection points' marks show there.
					Assert.True(ink > stands.Width * stands.Height / 50, ink + " pixels inked of " + stands);
				}
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void AnElementTypeDroppedOnTheLibraryPanelIsANamedTemplateForThePage()
		{
			MainForm form = OpenEditorWithTypesOf(typeof(EditorBoxElement).Assembly);
			try
			{
				// Dropping a type's package on the library panel adds a template item at the end
				// of the list, named after the type.
				Drop(form.LibraryList, form.BuildTemplatePackage(LibraryItemOf(form, typeof(EditorBoxElement).Name)), new Point(20, 20));
				MainForm.LibraryItem template = form.LibraryList.Items[form.LibraryList.Items.Count - 1] as MainForm.LibraryItem;
				Assert.Equal(typeof(EditorBoxElement).Name, template.Template.Name);

				// That template, dropped on the page, yields an element of the original type.
				Drop(form.Host.PageViewer, form.BuildTemplatePackage(template), new Point(200, 200));
				Assert.IsType<EditorBoxElement>(form.Host.Document.ActivePage.Elements[0]);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void UndoesAndRedoesAMove()
		{
			MainForm form = OpenEditor();
			try
			{
				Element rectangle = DrawRectangle(form);
				Rectangle2D drawn = rectangle.Bounds;
				// Moves by 0.5 inch on x and 0.25 inch on y through ElementFunctionality instead
				// of a mouse tool; the false flag is passed as is.
				ElementFunctionality.MoveElements(new SimpleElementCollection(rectangle), new Size2D(0.5, 0.25, MeasurementUnitType.Inch), false);
				Rectangle2D moved = rectangle.Bounds;
				Assert.NotEqual(drawn.Location, moved.Location);

				// Undo restores the drawn location and Redo reapplies the move, so a move made
				// outside the tools still reaches the form's undo history.
				form.FireCommand("Edit.Undo");
				Assert.Equal(drawn.Location, rectangle.Bounds.Location);
				form.FireCommand("Edit.Redo");
				Assert.Equal(moved.Location, rectangle.Bounds.Location);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void UndoesAStyleModifierAndAPropertyGridEditOneStepEach()
		{
			MainForm form = OpenEditor();
			try
			{
				Element rectangle = DrawRectangle(form);
				PageFunctionality.SelectElements(new SimpleElementCollection(rectangle));
				int fill = rectangle.Style.FillProperties.Color.ToArgb();
				// FillColor is a drop modifier: its value is set first, then OnClick applies it to
				// the selection.
				IDesktopDropModifier fillColor = form.Host.Modifiers[DesktopHostModifiers.FillColor] as IDesktopDropModifier;
				fillColor.Value.Value = Color.Green;
				fillColor.OnClick();

				Size2D size = rectangle.Size;
				// ShowSelection puts the selected rectangle into the property grid, which
				// SetInGrid then edits.
				form.ShowSelection();
				SetInGrid(form, "Size", new Size2D(1, 0.5, MeasurementUnitType.Inch));

				// Steps undo newest first: the first Undo restores only the size and keeps green,
				// the second restores the original fill, and Redo brings green back.
				form.FireCommand("Edit.Undo");
				Assert.Equal(size, rectangle.Size);
				Assert.Equal(Color.Green.ToArgb(), rectangle.Style.FillProperties.Color.ToArgb());
				form.FireCommand("Edit.Undo");
				Assert.Equal(fill, rectangle.Style.FillProperties.Color.ToArgb());
				form.FireCommand("Edit.Redo");
				Assert.Equal(Color.Green.ToArgb(), rectangle.Style.FillProperties.Color.ToArgb());
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>Picks the property grid's row of the property (under its category) and enters the value.</summary>
		private static void SetInGrid(MainForm form, string property, object value)
		{
			// Rows sit under category items, so the walk climbs to the root and searches two
			// levels down.
			GridItem root = form.PropertyGrid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			foreach (GridItem category in root.GridItems)
			{
				foreach (GridItem row in category.GridItems)
				{
					// SetValue is found on the row's runtime type and called with the value and
					// null; every row with the label that selects is set, not only the first.
					if (row.Label == property && row.Select())
						row.GetType().GetMethod("SetValue").Invoke(row, new object[] { value, null });
				}
			}
		}

		[Fact]
		public void UndoesAPropertyGridEditOfALibraryElement()
		{
			// PumpSet comes from the assembly of ValleDex.TankBase.
			MainForm form = OpenEditorWithTypesOf(typeof(ValleDex.TankBase).Assembly);
			try
			{
				// Two pumps named apart, then both renamed at once: Undo gives each its own name back.
				Page page = form.Host.Document.ActivePage;
				// Two pumps are dropped 200 pixels apart, at x 100 and 300.
				for (int i = 0; i < 2; i++)
					Drop(form.Host.PageViewer, form.BuildTemplatePackage(LibraryItemOf(form, "PumpSet")), new Point(100 + 200 * i, 200));
				foreach (int i in new int[] { 0, 1 })
				{
					PageFunctionality.SelectElements(new SimpleElementCollection(page.Elements[i]));
					form.ShowSelection();
					// Each pump gets its own text, P-1 then P-2, while only that pump is selected.
					SetInGrid(form, "Text", "P-" + (i + 1));
				}
				// The Text descriptor taken from element 0 is also used to read element 1, as both
				// are PumpSets.
				PropertyDescriptor text = TypeDescriptor.GetProperties(page.Elements[0])["Text"];
				PageFunctionality.SelectElements(new SimpleElementCollection(page.Elements));
				form.ShowSelection();
				// With both pumps selected, one grid edit sets both to P-9.
				SetInGrid(form, "Text", "P-9");
				Assert.Equal("P-9", text.GetValue(page.Elements[1]));

				// One Undo must give each pump its own earlier name and remove neither, so the
				// shared edit is a single step that keeps per-element old values.
				form.FireCommand("Edit.Undo");
				Assert.Equal(2, page.Elements.Count);
				Assert.Equal("P-1", text.GetValue(page.Elements[0]));
				Assert.Equal("P-2", text.GetValue(page.Elements[1]));
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void PropertyGridLeavesAnElementDeletedByTheContextMenu()
		{
			MainForm form = OpenEditor();
			try
			{
				Element rectangle = DrawRectangle(form);
				PageFunctionality.SelectElements(new SimpleElementCollection(rectangle));
				form.ShowSelection();
				// ShowSelection makes the rectangle the grid's object.
				Assert.Same(rectangle, form.PropertyGrid.SelectedObject);

				// What the element context menu's Delete runs.
				PageFunctionality.DeleteElements(new SimpleElementCollection(rectangle));
				Application.DoEvents();
				// Once messages are pumped after the delete, the grid shows the active page
				// instead of the deleted element.
				Assert.Same(form.Host.Document.ActivePage, form.PropertyGrid.SelectedObject);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void PagesAreReachedThroughThePageNavigator()
		{
			MainForm form = OpenEditor();
			try
			{
				// With nothing selected, copy and paste add a copy of the page.
				form.FireCommand("Edit.Copy");
				form.FireCommand("Edit.Paste");
				Application.DoEvents();
				Document document = form.Host.Document;
				Assert.Equal(2, document.Pages.Count);

				// The navigator is the first PageControl found in the host's control tree.
				PageControl navigator = Find<PageControl>(form.Host);
				Assert.True(navigator.Visible);
				// Its width follows the host's PageNavigatorWidth.
				Assert.Equal(form.Host.PageNavigatorWidth, navigator.Width);
				// With two pages, 1 minus the active index picks the other one: 0 gives 1 and 1
				// gives 0.
				int other = 1 - document.ActivePageIndex;
				// Choosing a page in the navigator sets the document's active page.
				navigator.SelectedPage = navigator.Pages[other];
				Assert.Equal(other, document.ActivePageIndex);
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>
		/// Depth-first search: each child is tested, then its own children, before the next
		/// sibling; the control passed in is not tested, and null means no T was found.
		/// </summary>
		private static T Find<T>(Control control) where T : Control
		{
			foreach (Control child in control.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void SavesClosesAndOpensTheSameDrawing()
		{
			// The drawing goes in a fresh folder, so the reopened form reads only what this test
			// saved.
			string file = Path.Combine(TempFolder(), "Drawing.diagram");
			MainForm form = OpenEditor();
			// Declared outside the try, so the second form can compare against it.
			Rectangle2D bounds;
			try
			{
				bounds = DrawRectangle(form).Bounds;
				form.SaveDocument(file);
			}
			finally
			{
				form.Close();
			}

			// Opened at the start, as "IxdaLio.Editor.exe file" does.
			form = OpenEditor(file);
			try
			{
				Page page = form.Host.Document.ActivePage;
				Assert.Equal(1, page.Elements.Count);
				Assert.IsType<ElementRectangle>(page.Elements[0]);
				// Rectangle2D equality is used, so the saved bounds must come back exactly.
				Assert.Equal(bounds, page.Elements[0].Bounds);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void ExitEndsTheMessageLoop()
		{
			// This form is run by Application.Run in a real message loop, not shown through
			// OpenEditor.
			MainForm form = new MainForm(Path.Combine(TempFolder(), "Library.library"));
			Exception thrown = null;
			// Exceptions raised on the UI thread reach Application.ThreadException, where the
			// handler records them.
			ThreadExceptionEventHandler handler = delegate(object sender, ThreadExceptionEventArgs e) { thrown = e.Exception; };
			Application.ThreadException += handler;
			// File.Exit is fired once the form is shown inside the loop; Run returning shows the
			// loop ended, and a null exception shows the exit raised nothing.
			form.Shown += delegate { form.FireCommand("File.Exit"); };
			Application.Run(form);
			// The handler is removed, so later tests keep the default handling.
			Application.ThreadException -= handler;
			Assert.Null(thrown);
		}

		[Fact]
		public void AFileThatIsNoDrawingLeavesTheEditorOnANewDrawing()
		{
			// A plain text file is used as a file that is not a drawing.
			string file = Path.Combine(TempFolder(), "Notes.txt");
			File.WriteAllText(file, "no drawing");
			MainForm form = new MainForm(Path.Combine(TempFolder(), "Library.library"));
			Exception shown = null;
			ThreadExceptionEventHandler handler = delegate(object sender, ThreadExceptionEventArgs e) { shown = e.Exception; };
			Application.ThreadException += handler;
			try
			{
				// What Program.Main does with its argument before it runs the window.
				Program.OpenDocument(form, file);
				form.Show();
				// The failed open reports through Application.ThreadException, while the form
				// still shows an untitled one-page document.
				Assert.NotNull(shown);
				Assert.True(form.Visible);
				Assert.Equal("Untitled", form.DocumentName);
				Assert.Equal(1, form.Host.Document.Pages.Count);
			}
			finally
			{
				Application.ThreadException -= handler;
				form.Close();
			}
		}

		[Fact]
		public void DrawsThePrintPage()
		{
			MainForm form = OpenEditor();
			try
			{
				DrawRectangle(form);
				PrintDocument printDocument = form.CreatePrintDocument();
				// 850 by 1100 pixels is a US Letter sheet at 100 dpi.
				using (Bitmap sheet = new Bitmap(850, 1100))
				using (Graphics graphics = Graphics.FromImage(sheet))
				{
					// The sheet starts white, so any other pixel afterwards was drawn by the print
					// handler.
					graphics.Clear(Color.White);
					Rectangle bounds = new Rectangle(0, 0, 850, 1100);
					// OnPrintPage is protected, so it is invoked by reflection with the sheet's
					// Graphics and the full sheet as both margin and page bounds.
					typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(printDocument, new object[] { new PrintPageEventArgs(graphics, bounds, bounds, new PageSettings()) });
					Assert.True(HasInk(sheet));
				}
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>
		/// Scans every column and every fifth row (0, 5, 10, ...), comparing ARGB values against
		/// white, and stops at the first difference.
		/// </summary>
		private static bool HasInk(Bitmap bitmap)
		{
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y += 5)
					if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						return true;
			return false;
		}

		[Fact]
		public void CutsCopiesPastesAndDeletesElementsAndAddsALayer()
		{
			MainForm form = OpenEditor();
			try
			{
				Element rectangle = DrawRectangle(form);
				Page page = form.Host.Document.ActivePage;
				PageFunctionality.SelectElements(new SimpleElementCollection(rectangle));
				// Copy then Paste on the selected rectangle adds one element.
				form.FireCommand("Edit.Copy");
				form.FireCommand("Edit.Paste");
				Assert.Equal(2, page.Elements.Count);
				// Cut removes one of the two, leaving one.
				form.FireCommand("Edit.Cut");
				Assert.Equal(1, page.Elements.Count);
				// The remaining element is selected explicitly before Delete.
				PageFunctionality.SelectElements(new SimpleElementCollection(page.Elements[0]));
				form.FireCommand("Edit.Delete");
				Assert.Equal(0, page.Elements.Count);

				// The layer count is read before AddLayer, so exactly one new layer on the active
				// page is expected.
				int layers = form.Host.Document.ActivePage.Layers.Count;
				form.FireCommand("Edit.AddLayer");
				Assert.Equal(layers + 1, form.Host.Document.ActivePage.Layers.Count);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void ExportsTheLibraryAndImportsItBack()
		{
			string file = Path.Combine(TempFolder(), "Library.libexport");
			MainForm form = OpenEditor();
			try
			{
				// A template dropped on the library panel goes into its library.
				Template template = new Template();
				template.Name = "Box";
				LibraryDatabase database = form.LibraryDatabase;
				Library library = form.TargetLibrary();
				// The package is built from a blank template named Box and the form's library
				// database; the null argument is passed as is.
				IDataObject package = IxdaLio.DrariRix.Clipboard.TemplatePackageDataObject.BuildDragDropTemplatePackage(template, null, database);
				Drop(form.LibraryList, package, new Point(20, 20));
				// The drop lands in the library returned by TargetLibrary just before.
				Assert.Equal(1, library.Templates.Count);
				Assert.Equal("Box", (form.LibraryList.Items[form.LibraryList.Items.Count - 1] as MainForm.LibraryItem).Template.Name);

				// Export writes the library to the .libexport file; the false flag is passed as
				// is.
				Assert.True(database.ExportLibrary(library, file, false));
				// After removing its only library the database holds none, so the import must
				// recreate it.
				database.RemoveLibrary(library);
				Assert.Equal(0, database.LibraryObjects.Count);
				Assert.True(database.ImportLibrary(file, false));
				// The imported library is found by the name Library, with its one template.
				Assert.Equal(1, database.GetLibrary("Library").Templates.Count);
			}
			finally
			{
				form.Close();
			}
		}
			/// <summary>An internal action that counts its undos and redos.</summary>
		private class CountingAction : IInternalAction
		{
			/// <summary>
			/// Counters read by the undo test: each Undo or Redo call raises one, while logging and
			/// playback do nothing.
			/// </summary>
			public int Undos;
			public int Redos;
			public void LogAction(IxdaLio.DrariRix.Logging.ILogSystem logSystem) { }
			public void PlaybackAction() { }
			public void Redo() { Redos++; }
			public void Undo() { Undos++; }
			public string ActionDescription { get { return "Count"; } }
			public string ActionName { get { return "Count"; } }
		}

		[Fact]
		public void UndoKeepsOnlyCompletedStepsOfItsOwnHostAsOneStepEach()
		{
			MainForm form = OpenEditor();
			try
			{
				// Every action event below carries an id; only events with the host's InstanceId
				// belong to this form.
				Guid id = form.Host.InstanceId;
				CountingAction cancelled = new CountingAction();
				// An atomic action wrapping one internal action ends with true here, and nothing
				// may be left to undo afterwards.
				ActionUtility.RaiseStartAtomicActionEvent(id, "Cancelled", "");
				ActionUtility.RaiseStartInternalActionEvent(id);
				ActionUtility.RaiseEndInternalActionEvent(id, false, cancelled);
				ActionUtility.RaiseEndAtomicActionEvent(id, true);
				CountingAction other = new CountingAction();
				// This action starts and ends under two fresh GUIDs, neither of them the form's
				// id.
				ActionUtility.RaiseStartInternalActionEvent(Guid.NewGuid());
				ActionUtility.RaiseEndInternalActionEvent(Guid.NewGuid(), false, other);
				Assert.False(form.UndoManager.CanUndo);

				// Two internal actions inside one atomic action are undone as one step.
				CountingAction first = new CountingAction();
				CountingAction second = new CountingAction();
				ActionUtility.RaiseStartAtomicActionEvent(id, "Both", "");
				ActionUtility.RaiseStartInternalActionEvent(id);
				ActionUtility.RaiseEndInternalActionEvent(id, false, first);
				ActionUtility.RaiseStartInternalActionEvent(id);
				ActionUtility.RaiseEndInternalActionEvent(id, false, second);
				// Ending with false keeps the atomic action, so one Undo calls Undo once on each
				// inner action and leaves nothing more to undo.
				ActionUtility.RaiseEndAtomicActionEvent(id, false);
				form.FireCommand("Edit.Undo");
				Assert.Equal(1, first.Undos);
				Assert.Equal(1, second.Undos);
				Assert.False(form.UndoManager.CanUndo);
				// Redo reapplies the step, and the two rejected actions must never have been
				// undone.
				form.FireCommand("Edit.Redo");
				Assert.Equal(1, first.Redos);
				Assert.Equal(0, cancelled.Undos + other.Undos);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
