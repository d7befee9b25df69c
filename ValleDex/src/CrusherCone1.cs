/*
 * Defines the cone crusher element of a process diagram on top of CrusherBase: it adds a version
 * marker to saved data, draws a line-art symbol scaled to its bounding rectangle, and places a
 * feed inlet and a product outlet. Drawing goes from DrawShape to DrawSymbol, which only runs for
 * the standard drawing selection, and then on to the base drawing. DrawSymbol turns fractions of
 * the rectangle into vertices, joins them into polysplines, and fills and strokes each one in
 * turn, so later shapes paint over earlier ones. When the element joins a diagram, OnAddToDiagram
 * positions the connection points and then colours them.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
	/// <summary>
	/// The type converter attribute is how component-model tools such as property grids find
	/// CycadElementTypeConverter for this type; the three strings of CustomElementType are passed
	/// on exactly as written.
	/// </summary>
	[CustomElementType("CrusherCone1","Ellery","Steady State"),
		TypeConverterAttribute(typeof(CycadElementTypeConverter))] 
	internal class CrusherCone1 : CrusherBase
	{
		#region Constructors

		/// <summary>
		/// Used for elements created fresh rather than loaded; the parameterless CrusherBase
		/// constructor runs implicitly before the size is set.
		/// </summary>
		public CrusherCone1()
		{
			// New elements start at one unit square; the symbol and connection points scale from
			// this rectangle.
			Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter),new MeasurementUnit(1, MeasurementUnitType.Centimeter));
		}

		/// <summary>
		/// Used when loading; all restoring is left to the base constructor, and this class's own
		/// version marker is read in DeserializeObjectInfo, not here.
		/// </summary>
		[Description("Constructor.")]
		protected CrusherCone1(StructuredDeserializationArchive archive) : base(archive)
		{

		}

		/// <summary>
		/// The output is the base object info followed by one version marker; this class writes no
		/// other data, which matches CloneInternals copying nothing of its own.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Version written here must match the one read in DeserializeObjectInfo; changing one
			// without the other breaks loading of saved elements.
			archive.WriteVersion(2,0,0,8);
		}

		/// <summary>
		/// Any field added to this class would have to be read here after ReadVersion, in the same
		/// order in which SerializeObjectInfo writes it.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			// Reads the same version that SerializeObjectInfo writes, after the base class has
			// consumed its own part, so the order must stay base first.
			archive.ReadVersion(2,0,0,8);
		}

		#endregion


		#region Clone Region Code

		/// <summary>
		/// Adds no state of its own; kept so any fields added later can be copied after the base
		/// class has done its part.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion

		#region Draw Region

		/// <summary>
		/// The symbol is drawn only for the standard drawing selection; the base drawing always
		/// runs afterward, so anything it draws ends up on top of the symbol.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Any selection other than Standard skips only the symbol; the base drawing below
			// still runs.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
						
			base.DrawShape(engine);
		}

		/// <summary>
		/// Draws the crusher symbol inside the bounding rectangle. Every vertex is start plus a
		/// fraction of width and height, so the symbol scales with the element; for a 100 by 80
		/// rectangle at (0,0), a factor pair of 0.16 and 0.03 gives the point (16, 2.4).
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			// All coordinates are measured from the top-left corner, with Y growing downward
			// toward the bottom edge at start.Y + height.
			Point2D start = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

			// Width and height are taken from the rectangle at draw time, so a resized element
			// redraws with every vertex moved in proportion; every factor used below lies between
			// 0 and 1, which keeps each vertex inside the rectangle.
			MeasurementUnit width;
			width = new MeasurementUnit();

			width = BoundingRectangle.Width;

			MeasurementUnit height;

			height = new MeasurementUnit();

			height = BoundingRectangle.Height;

			// All points are declared here and set further down; their numbers do not follow
			// drawing order (3 to 9 sit after 36 in the left outline), so only the Line objects
			// built later decide which points are joined and in what sequence.
			Point2D point2D11 = new Point2D();
			Point2D point2D12 = new Point2D();
			Point2D point2D13 = new Point2D();
			Point2D point2D14 = new Point2D();
			Point2D point2D15 = new Point2D();
			Point2D point2D16 = new Point2D();
			Point2D point2D17 = new Point2D();
			Point2D point2D18 = new Point2D();
			Point2D point2D19 = new Point2D();
			Point2D point2D20 = new Point2D();
			Point2D point2D21 = new Point2D();
			Point2D point2D22 = new Point2D();
			Point2D point2D23 = new Point2D();
			Point2D point2D24 = new Point2D();
			Point2D point2D25 = new Point2D();
			Point2D point2D26 = new Point2D();
			Point2D point2D27 = new Point2D();
			Point2D point2D28 = new Point2D();
			Point2D point2D29 = new Point2D();
			Point2D point2D30 = new Point2D();
			Point2D point2D31 = new Point2D();
			Point2D point2D32 = new Point2D();
			Point2D point2D33 = new Point2D();
			Point2D point2D34 = new Point2D();
			Point2D point2D35 = new Point2D();
			Point2D point2D36 = new Point2D();
			Point2D point2D3 = new Point2D();
			Point2D point2D4 = new Point2D();
			Point2D point2D5 = new Point2D();
			Point2D point2D6 = new Point2D();
			Point2D point2D7 = new Point2D();
			Point2D point2D8 = new Point2D();
			Point2D point2D9 = new Point2D();
			Point2D point2D37 = new Point2D();
			Point2D point2D38 = new Point2D();
			Point2D point2D39 = new Point2D();
			Point2D point2D40 = new Point2D();
			Point2D point2D41 = new Point2D();
			Point2D point2D42 = new Point2D();
			Point2D point2D43 = new Point2D();
			Point2D point2D44 = new Point2D();
			Point2D point2D45 = new Point2D();
			Point2D point2D46 = new Point2D();
			Point2D point2D47 = new Point2D();
			Point2D point2D48 = new Point2D();
			Point2D point2D49 = new Point2D();
			Point2D point2D50 = new Point2D();
			Point2D point2D51 = new Point2D();
			Point2D point2D52 = new Point2D();
			Point2D point2D53 = new Point2D();
			Point2D point2D54 = new Point2D();
			Point2D point2D55 = new Point2D();
			Point2D point2D56 = new Point2D();
			Point2D point2D57 = new Point2D();
			Point2D point2D58 = new Point2D();
			Point2D point2D59 = new Point2D();
			Point2D point2D60 = new Point2D();
			Point2D point2D61 = new Point2D();
			Point2D point2D62 = new Point2D();
			Point2D point2D63 = new Point2D();
			Point2D point2D64 = new Point2D();
			Point2D point2D65 = new Point2D();
			Point2D point2D66 = new Point2D();
			Point2D point2D67 = new Point2D();
			Point2D point2D68 = new Point2D();
			Point2D point2D69 = new Point2D();
			Point2D point2D70 = new Point2D();
			Point2D point2D71 = new Point2D();
			Point2D point2D72 = new Point2D();
			Point2D point2D73 = new Point2D();
			Point2D point2D74 = new Point2D();
			Point2D point2D75 = new Point2D();
			Point2D point2D76 = new Point2D();
			Point2D point2D77 = new Point2D();
			Point2D point2D78 = new Point2D();
			Point2D point2D79 = new Point2D();
			Point2D point2D80 = new Point2D();
			Point2D point2D81 = new Point2D();
			Point2D point2D82 = new Point2D();
			Point2D point2D83 = new Point2D();
			Point2D point2D84 = new Point2D();
			Point2D point2D85 = new Point2D();
			Point2D point2D86 = new Point2D();
			Point2D point2D87 = new Point2D();
			Point2D point2D88 = new Point2D();
			Point2D point2D89 = new Point2D();
			Point2D point2D90 = new Point2D();
			Point2D point2D91 = new Point2D();
			Point2D point2D92 = new Point2D();
			Point2D point2D93 = new Point2D();
			Point2D point2D94 = new Point2D();
			Point2D point2D95 = new Point2D();
			Point2D point2D96 = new Point2D();
			Point2D point2D97 = new Point2D();
			Point2D point2D98 = new Point2D();
			Point2D point2D99 = new Point2D();
			Point2D point2D100 = new Point2D();
			Point2D point2D101 = new Point2D();
			Point2D point2D102 = new Point2D();
			Point2D point2D103 = new Point2D();
			Point2D point2D104 = new Point2D();
			Point2D point2D105 = new Point2D();
			Point2D point2D106 = new Point2D();
			Point2D point2D107 = new Point2D();
			Point2D point2D108 = new Point2D();
			Point2D point2D109 = new Point2D();
			Point2D point2D110 = new Point2D();
			Point2D point2D111 = new Point2D();
			Point2D point2D112 = new Point2D();
			Point2D point2D113 = new Point2D();
			Point2D point2D114 = new Point2D();
			Point2D point2D115 = new Point2D();
			Point2D point2D116 = new Point2D();
			Point2D point2D117 = new Point2D();
			Point2D point2D118 = new Point2D();
			Point2D point2D119 = new Point2D();
			Point2D point2D120 = new Point2D();
			Point2D point2D121 = new Point2D();
			Point2D point2D122 = new Point2D();
			Point2D point2D123 = new Point2D();
			Point2D point2D124 = new Point2D();
			Point2D point2D125 = new Point2D();
			Point2D point2D126 = new Point2D();
			Point2D point2D127 = new Point2D();
			Point2D point2D128 = new Point2D();
			Point2D point2D129 = new Point2D();
			Point2D point2D130 = new Point2D();
			Point2D point2D131 = new Point2D();
			Point2D point2D132 = new Point2D();
			Point2D point2D133 = new Point2D();
			Point2D point2D134 = new Point2D();
			Point2D point2D135 = new Point2D();
			Point2D point2D136 = new Point2D();
			Point2D point2D137 = new Point2D();
			Point2D point2D138 = new Point2D();
			Point2D point2D139 = new Point2D();
			Point2D point2D140 = new Point2D();
			Point2D point2D141 = new Point2D();


			// Left housing outline: points 11 through 36 and then 3 to 6 run round the outside and
			// return to point 11, forming one closed filled shape.
			point2D11.X = start.X;
			point2D11.Y = start.Y;

			// Example with a 200 by 100 rectangle at (10, 20): this point is (10 + 200 * 0.16, 20)
			// = (42, 20), and point 13 just below it is (42, 20 + 100 * 0.03) = (42, 23).
			point2D12.X = start.X + width * 0.16;
			point2D12.Y = start.Y;

			point2D13.X = start.X + width * 0.16;
			point2D13.Y = start.Y + height * 0.03;

			// Points 14 and 15 share y = 0.15, so the segment between them is horizontal; in the
			// 200 by 100 example at (10, 20) it runs from (68, 35) to (76, 35).
			point2D14.X = start.X + width * 0.29;
			point2D14.Y = start.Y + height * 0.15;

			point2D15.X = start.X + width * 0.33;
			point2D15.Y = start.Y + height * 0.15;

			point2D16.X = start.X + width * 0.27;
			point2D16.Y = start.Y + height * 0.26;

			// Point 17 is not on the filled outline, which goes from 16 straight to 18; it is used
			// by the stroked inner path that runs 36, 14, 17, 16.
			point2D17.X = start.X + width * 0.24;
			point2D17.Y = start.Y + height * 0.24;

			point2D18.X = start.X + width * 0.18;
			point2D18.Y = start.Y + height * 0.34;

			point2D19.X = start.X + width * 0.2;
			point2D19.Y = start.Y + height * 0.36;

			point2D20.X = start.X + width * 0.14;
			point2D20.Y = start.Y + height * 0.36;

			point2D21.X = start.X + width * 0.14;
			point2D21.Y = start.Y + height * 0.34;

			point2D22.X = start.X + width * 0.12;
			point2D22.Y = start.Y + height * 0.34;

			// The edge from 22 to 23 is the longest straight drop of the left housing, vertical at
			// x = 0.12 from 0.34 down to 0.75 of the height.
			point2D23.X = start.X + width * 0.12;
			point2D23.Y = start.Y + height * 0.75;

			// Points 24 to 31 step in and out between x = 0.05 and x = 0.08, giving two small
			// ledges on the housing's outer side, one between 0.71 and 0.75 of the height and one
			// between 0.59 and 0.63.
			point2D24.X = start.X + width * 0.05;
			point2D24.Y = start.Y + height * 0.75;

			point2D25.X = start.X + width * 0.05;
			point2D25.Y = start.Y + height * 0.71;

			point2D26.X = start.X + width * 0.08;
			point2D26.Y = start.Y + height * 0.71;

			point2D27.X = start.X + width * 0.08;
			point2D27.Y = start.Y + height * 0.63;

			point2D28.X = start.X + width * 0.05;
			point2D28.Y = start.Y + height * 0.63;

			point2D29.X = start.X + width * 0.05;
			point2D29.Y = start.Y + height * 0.59;

			point2D30.X = start.X + width * 0.08;
			point2D30.Y = start.Y + height * 0.59;

			point2D31.X = start.X + width * 0.08;
			point2D31.Y = start.Y + height * 0.36;

			point2D32.X = start.X + width * 0.06;
			point2D32.Y = start.Y + height * 0.34;

			// Points 33, 34 and 6, like point 11, have an X offset of zero, so the left housing
			// touches the left edge of the rectangle at those places.
			point2D33.X = start.X;
			point2D33.Y = start.Y + height * 0.34;

			point2D34.X = start.X;
			point2D34.Y = start.Y + height * 0.27;

			point2D35.X = start.X + width * 0.1;
			point2D35.Y = start.Y + height * 0.27;

			point2D36.X = start.X + width * 0.1;
			point2D36.Y = start.Y + height * 0.15;

			// Point 3 continues straight up from point 36 along x = 0.1, from 0.15 to 0.1 of the
			// height, before the outline steps right to point 4.
			point2D3.X = start.X + width * 0.1;
			point2D3.Y = start.Y + height * 0.1;

			point2D4.X = start.X + width * 0.12;
			point2D4.Y = start.Y + height * 0.1;

			point2D5.X = start.X + width * 0.12;
			point2D5.Y = start.Y + height * 0.04;

			point2D6.X = start.X;
			point2D6.Y = start.Y + height * 0.04;

			// Points 7, 8 and 9 only take part in the open inner path drawn after the left
			// housing, not in its filled outline.
			point2D7.X = start.X + width * 0.21;
			point2D7.Y = start.Y + height * 0.37;

			// Like point 7, these two points lie a little to the right of the outline points 19,
			// 16 and 15 at similar heights, so the inner path stays roughly parallel to that edge.
			point2D8.X = start.X + width * 0.325;
			point2D8.Y = start.Y + height * 0.25;

			point2D9.X = start.X + width * 0.365;
			point2D9.Y = start.Y + height * 0.15;

			// Right housing points mirror the left set about x = 0.45 of the width; for example
			// 0.16 on the left pairs with 0.74 on the right, both 0.29 from the centre line.
			point2D37.X = start.X + width * 0.9;
			point2D37.Y = start.Y;

			point2D38.X = start.X + width * 0.74;
			point2D38.Y = start.Y;

			point2D39.X = start.X + width * 0.74;
			point2D39.Y = start.Y + height * 0.03;

			// Point 40 mirrors point 14: 0.29 and 0.61 are each 0.16 from 0.45, and both points
			// sit at 0.15 of the height.
			point2D40.X = start.X + width * 0.61;
			point2D40.Y = start.Y + height * 0.15;

			point2D41.X = start.X + width * 0.57;
			point2D41.Y = start.Y + height * 0.15;

			point2D42.X = start.X + width * 0.63;
			point2D42.Y = start.Y + height * 0.26;

			point2D43.X = start.X + width * 0.66;
			point2D43.Y = start.Y + height * 0.24;

			point2D44.X = start.X + width * 0.72;
			point2D44.Y = start.Y + height * 0.34;

			point2D45.X = start.X + width * 0.7;
			point2D45.Y = start.Y + height * 0.36;

			point2D46.X = start.X + width * 0.76;
			point2D46.Y = start.Y + height * 0.36;

			point2D47.X = start.X + width * 0.76;
			point2D47.Y = start.Y + height * 0.34;

			point2D48.X = start.X + width * 0.78;
			point2D48.Y = start.Y + height * 0.34;

			// This vertex sits at 0.65 of the height, while its left mirror point 23 sits at 0.75,
			// so the two housings are not exact mirror images.
			point2D49.X = start.X + width * 0.78;
			point2D49.Y = start.Y + height * 0.65;

			point2D50.X = start.X + width * 0.85;
			point2D50.Y = start.Y + height * 0.75;

			point2D51.X = start.X + width * 0.85;
			point2D51.Y = start.Y + height * 0.71;

			point2D52.X = start.X + width * 0.8;
			point2D52.Y = start.Y + height * 0.71;

			point2D53.X = start.X + width * 0.8;
			point2D53.Y = start.Y + height * 0.63;

			point2D54.X = start.X + width * 0.85;
			point2D54.Y = start.Y + height * 0.63;

			point2D55.X = start.X + width * 0.85;
			point2D55.Y = start.Y + height * 0.59;

			point2D56.X = start.X + width * 0.81;
			point2D56.Y = start.Y + height * 0.59;

			point2D57.X = start.X + width * 0.81;
			point2D57.Y = start.Y + height * 0.36;

			point2D58.X = start.X + width * 0.83;
			point2D58.Y = start.Y + height * 0.34;

			// Points 59, 60 and 66, together with 37, sit at x = 0.9, the right housing's outer
			// edge; this is the mirror of the left edge at x = 0 about 0.45.
			point2D59.X = start.X + width * 0.9;
			point2D59.Y = start.Y + height * 0.34;

			point2D60.X = start.X + width * 0.9;
			point2D60.Y = start.Y + height * 0.27;

			point2D61.X = start.X + width * 0.8;
			point2D61.Y = start.Y + height * 0.27;

			point2D62.X = start.X + width * 0.8;
			point2D62.Y = start.Y + height * 0.15;

			point2D63.X = start.X + width * 0.8;
			point2D63.Y = start.Y + height * 0.1;

			point2D64.X = start.X + width * 0.78;
			point2D64.Y = start.Y + height * 0.1;

			point2D65.X = start.X + width * 0.78;
			point2D65.Y = start.Y + height * 0.04;

			point2D66.X = start.X + width * 0.9;
			point2D66.Y = start.Y + height * 0.04;

			// Points 67 to 69 answer 7 to 9 at the same heights; 67 is an exact mirror (0.21 and
			// 0.69 are both 0.24 from 0.45), while 68 and 69 sit slightly farther out, at 0.13 and
			// 0.09 from 0.45 against 0.125 and 0.085.
			point2D67.X = start.X + width * 0.69;
			point2D67.Y = start.Y + height * 0.37;

			point2D68.X = start.X + width * 0.58;
			point2D68.Y = start.Y + height * 0.25;

			point2D69.X = start.X + width * 0.54;
			point2D69.Y = start.Y + height * 0.15;

			// Cone body outline starts and ends on the bottom edge at x = 0.45, the centre line of
			// the symbol.
			point2D70.X = start.X + width * 0.45;
			point2D70.Y = start.Y + height;

			// Points 70, 71, 112 and 113 use the full height, so the cone base lies on the
			// rectangle's bottom edge; in the 200 by 100 example at (10, 20) that edge is at y =
			// 120.
			point2D71.X = start.X + width * 0.36;
			point2D71.Y = start.Y + height;

			point2D72.X = start.X + width * 0.36;
			point2D72.Y = start.Y + height * 0.95;

			// Points 73 to 80 trace the cone's left flank from its foot at 0.95 of the height up
			// to 0.43, reaching out to x = 0.23 between 0.62 and 0.75.
			point2D73.X = start.X + width * 0.35;
			point2D73.Y = start.Y + height * 0.95;

			point2D74.X = start.X + width * 0.28;
			point2D74.Y = start.Y + height * 0.93;

			point2D75.X = start.X + width * 0.25;
			point2D75.Y = start.Y + height * 0.9;

			point2D76.X = start.X + width * 0.25;
			point2D76.Y = start.Y + height * 0.82;

			point2D77.X = start.X + width * 0.23;
			point2D77.Y = start.Y + height * 0.75;

			point2D78.X = start.X + width * 0.23;
			point2D78.Y = start.Y + height * 0.62;

			point2D79.X = start.X + width * 0.25;
			point2D79.Y = start.Y + height * 0.57;

			point2D80.X = start.X + width * 0.25;
			point2D80.Y = start.Y + height * 0.43;

			// Points 81 to 86 form a small lug that reaches out to x = 0.18 between 0.45 and 0.5
			// of the height; point 86 is reached only by the stroked inner path 85, 86, 89.
			point2D81.X = start.X + width * 0.2;
			point2D81.Y = start.Y + height * 0.47;

			point2D82.X = start.X + width * 0.2;
			point2D82.Y = start.Y + height * 0.5;

			point2D83.X = start.X + width * 0.18;
			point2D83.Y = start.Y + height * 0.5;

			point2D84.X = start.X + width * 0.18;
			point2D84.Y = start.Y + height * 0.47;

			point2D85.X = start.X + width * 0.195;
			point2D85.Y = start.Y + height * 0.45;

			point2D86.X = start.X + width * 0.195;
			point2D86.Y = start.Y + height * 0.405;

			// Points 87 and 88 share x = 0.4 at heights 0.25 and 0.29; the cone outline passes
			// through 87, while 88 is a corner of the filled inner path drawn later.
			point2D87.X = start.X + width * 0.4;
			point2D87.Y = start.Y + height * 0.25;

			point2D88.X = start.X + width * 0.4;
			point2D88.Y = start.Y + height * 0.29;

			point2D89.X = start.X + width * 0.39;
			point2D89.Y = start.Y + height * 0.23;

			// Points 90 to 93 form the neck at the top of the cone, 0.06 of the width wide from
			// 0.42 to 0.48 and centred on 0.45; in the 200-wide example that is 12 units.
			point2D90.X = start.X + width * 0.42;
			point2D90.Y = start.Y + height * 0.18;

			point2D91.X = start.X + width * 0.42;
			point2D91.Y = start.Y + height * 0.13;

			point2D92.X = start.X + width * 0.48;
			point2D92.Y = start.Y + height * 0.13;

			point2D93.X = start.X + width * 0.48;
			point2D93.Y = start.Y + height * 0.18;

			point2D94.X = start.X + width * 0.51;
			point2D94.Y = start.Y + height * 0.23;

			point2D95.X = start.X + width * 0.5;
			point2D95.Y = start.Y + height * 0.25;

			point2D96.X = start.X + width * 0.5;
			point2D96.Y = start.Y + height * 0.29;

			// Point 97 is the exact mirror of point 85, since 0.195 and 0.705 are both 0.255 from
			// 0.45; the outline climbs the left flank and comes down the right one through these
			// points to 112.
			point2D97.X = start.X + width * 0.705;
			point2D97.Y = start.Y + height * 0.45;

			point2D98.X = start.X + width * 0.7;
			point2D98.Y = start.Y + height * 0.405;

			point2D99.X = start.X + width * 0.72;
			point2D99.Y = start.Y + height * 0.47;

			point2D100.X = start.X + width * 0.72;
			point2D100.Y = start.Y + height * 0.5;

			point2D101.X = start.X + width * 0.7;
			point2D101.Y = start.Y + height * 0.5;

			point2D102.X = start.X + width * 0.7;
			point2D102.Y = start.Y + height * 0.47;

			point2D103.X = start.X + width * 0.65;
			point2D103.Y = start.Y + height * 0.43;

			point2D104.X = start.X + width * 0.65;
			point2D104.Y = start.Y + height * 0.57;

			point2D105.X = start.X + width * 0.67;
			point2D105.Y = start.Y + height * 0.62;

			point2D106.X = start.X + width * 0.67;
			point2D106.Y = start.Y + height * 0.75;

			point2D107.X = start.X + width * 0.67;
			point2D107.Y = start.Y + height * 0.82;

			point2D108.X = start.X + width * 0.65;
			point2D108.Y = start.Y + height * 0.9;

			point2D109.X = start.X + width * 0.62;
			point2D109.Y = start.Y + height * 0.93;

			point2D110.X = start.X + width * 0.55;
			point2D110.Y = start.Y + height * 0.95;

			point2D111.X = start.X + width * 0.54;
			point2D111.Y = start.Y + height * 0.95;

			point2D112.X = start.X + width * 0.54;
			point2D112.Y = start.Y + height;

			point2D113.X = start.X + width * 0.45;
			point2D113.Y = start.Y + height;

			// Points 114 and 115 sit at half the height on either side of 0.45, below the neck;
			// the stroked path 114, 90, 93, 115 rises from them to the neck and comes back down.
			point2D114.X = start.X + width * 0.42;
			point2D114.Y = start.Y + height * 0.5;

			point2D115.X = start.X + width * 0.48;
			point2D115.Y = start.Y + height * 0.5;

			// Point 117 is assigned before 116; the order of assignment has no effect, only the
			// order in which points are joined below.
			point2D117.X = start.X + width * 0.38;
			point2D117.Y = start.Y + height * 0.65;

			point2D116.X = start.X + width * 0.4;
			point2D116.Y = start.Y + height * 0.65;

			// Points 118 and 121 sit at 0.95 of the height, on the horizontal line from 72 to 111,
			// so the filled inner path starts and ends on that line.
			point2D118.X = start.X + width * 0.4;
			point2D118.Y = start.Y + height * 0.95;

			point2D119.X = start.X + width * 0.5;
			point2D119.Y = start.Y + height * 0.65;

			point2D120.X = start.X + width * 0.52;
			point2D120.Y = start.Y + height * 0.65;

			point2D121.X = start.X + width * 0.5;
			point2D121.Y = start.Y + height * 0.95;

			// The box from here to point 125 spans x = 0.8 to 1.0 and y = 0.7 to 0.9, overlapping
			// the right housing's lower area.
			point2D122.X = start.X + width;
			point2D122.Y = start.Y + height * 0.9;

			point2D123.X = start.X + width;
			point2D123.Y = start.Y + height * 0.7;

			point2D124.X = start.X + width * 0.8;
			point2D124.Y = start.Y + height * 0.7;

			point2D125.X = start.X + width * 0.8;
			point2D125.Y = start.Y + height * 0.9;

			// Points 126 to 129 make a narrow upright band inside the box, 0.03 of the width wide
			// (0.885 to 0.915) and as tall as the box; for a width of 200 that is 6 units.
			point2D126.X = start.X + width * 0.885;
			point2D126.Y = start.Y + height * 0.9;

			point2D127.X = start.X + width * 0.915;
			point2D127.Y = start.Y + height * 0.9;

			point2D128.X = start.X + width * 0.915;
			point2D128.Y = start.Y + height * 0.7;

			point2D129.X = start.X + width * 0.885;
			point2D129.Y = start.Y + height * 0.7;

			// Points 130 to 133 make a band across the box from 0.82 to 0.97 of the width and from
			// 0.76 to 0.845 of the height, so it crosses the narrow upright band drawn just before
			// it.
			point2D130.X = start.X + width * 0.97;
			point2D130.Y = start.Y + height * 0.845;

			point2D131.X = start.X + width * 0.97;
			point2D131.Y = start.Y + height * 0.76;

			point2D132.X = start.X + width * 0.82;
			point2D132.Y = start.Y + height * 0.76;

			point2D133.X = start.X + width * 0.82;
			point2D133.Y = start.Y + height * 0.845;

			// Points 134 and 135 lie on the crossing band's right edge at x = 0.97, between its
			// top and bottom (0.783 and 0.822 fall inside 0.76 to 0.845), and the first strip runs
			// left from them.
			point2D134.X = start.X + width * 0.97;
			point2D134.Y = start.Y + height * 0.822;

			point2D135.X = start.X + width * 0.97;
			point2D135.Y = start.Y + height * 0.783;

			// The two strips that follow extend left from the box toward the cone, the second
			// narrower one reaching x = 0.52.
			point2D136.X = start.X + width * 0.6;
			point2D136.Y = start.Y + height * 0.783;

			point2D137.X = start.X + width * 0.6;
			point2D137.Y = start.Y + height * 0.822;

			// The second strip spans 0.792 to 0.813 of the height, inside the first strip's 0.783
			// to 0.822; both have the same middle, since (0.792 + 0.813) / 2 and (0.783 + 0.822) /
			// 2 both equal 0.8025.
			point2D138.X = start.X + width * 0.6;
			point2D138.Y = start.Y + height * 0.813;

			point2D139.X = start.X + width * 0.6;
			point2D139.Y = start.Y + height * 0.792;

			point2D140.X = start.X + width * 0.52;
			point2D140.Y = start.Y + height * 0.792;

			point2D141.X = start.X + width * 0.52;
			point2D141.Y = start.Y + height * 0.813;



			// Each Line is a straight segment between two of the points above; no arcs are built
			// anywhere in this method, whatever the variable names say.
			Line TopLine;
			Line TopLeftMill;
			Line TopLeftMill1;
			Line point61;
			Line point8point9;
			Line point7point8;
			Line LeftCircle1;
			Line LeftCircle2;
			Line LeftCircle3;
			Line LeftCircle4;
			Line LeftCircle5;
			Line LeftCircle6;
			Line LeftCircle7;
			Line LeftCircle8;
			Line LeftCircle9;
			Line LeftCircle10;
			Line LeftCircle11;
			Line LeftCircle12;
			Line LeftCircle13;
			Line LeftCircle14;
			Line LeftCircle15;
			Line LeftCircle16;
			Line LeftCircle17;
			Line LeftCircle18;
			Line LeftCircle19;
			Line LeftCircle20;
			Line LeftCircle21;
			Line LeftCircle22;
			Line LeftCircle23;


			// Each segment starts where the previous one ends, and segments are added to the
			// polyspline in that same order, giving one continuous path 11, 12, 13 and onward
			// round the housing.
			TopLine = new Line(point2D11, point2D12);
			TopLeftMill = new Line(point2D12, point2D13);


			TopLeftMill1 = new Line(point2D13, point2D14);

			point61 = new Line(point2D14, point2D15);

			point8point9 = new Line(point2D15, point2D16);
			// The outline goes from 16 straight to 18; point 17 lies off this edge and is reached
			// only by the inner path drawn further down.
			point7point8 = new Line(point2D16, point2D18);

			LeftCircle1 = new Line(point2D18, point2D19);
			LeftCircle2 = new Line(point2D19, point2D20);
			LeftCircle3 = new Line(point2D20, point2D21);
			LeftCircle4 = new Line(point2D21, point2D22);
			LeftCircle5 = new Line(point2D22, point2D23);
			LeftCircle6 = new Line(point2D23, point2D24);
			LeftCircle7 = new Line(point2D24, point2D25);
			LeftCircle8 = new Line(point2D25, point2D26);
			LeftCircle9 = new Line(point2D26, point2D27);
			LeftCircle10 = new Line(point2D27, point2D28);
			LeftCircle11 = new Line(point2D28, point2D29);
			LeftCircle12 = new Line(point2D29, point2D30);
			LeftCircle13 = new Line(point2D30, point2D31);
			LeftCircle14 = new Line(point2D31, point2D32);
			LeftCircle15 = new Line(point2D32, point2D33);
			LeftCircle16 = new Line(point2D33, point2D34);
			LeftCircle17 = new Line(point2D34, point2D35);
			LeftCircle18 = new Line(point2D35, point2D36);
			LeftCircle19 = new Line(point2D36, point2D3);
			LeftCircle20 = new Line(point2D3, point2D4);
			LeftCircle21 = new Line(point2D4, point2D5);
			LeftCircle22 = new Line(point2D5, point2D6);
			// The last segment already returns from 6 to 11, so the outline meets its start before
			// CloseFigure is called.
			LeftCircle23 = new Line(point2D6, point2D11);


			// Holds the left housing outline, the first shape to be filled, so every shape drawn
			// after it can paint over it.
			Polyspline middle = new Polyspline();

			middle.AddToTail(TopLine);
			middle.AddToTail(TopLeftMill);
			middle.AddToTail(TopLeftMill1);
			middle.AddToTail(point61);
			middle.AddToTail(point8point9);
			middle.AddToTail(point7point8);
			middle.AddToTail(LeftCircle1);
			middle.AddToTail(LeftCircle2);
			middle.AddToTail(LeftCircle3);
			middle.AddToTail(LeftCircle4);
			middle.AddToTail(LeftCircle5);
			middle.AddToTail(LeftCircle6);
			middle.AddToTail(LeftCircle7);
			middle.AddToTail(LeftCircle8);
			middle.AddToTail(LeftCircle9);
			middle.AddToTail(LeftCircle10);
			middle.AddToTail(LeftCircle11);
			middle.AddToTail(LeftCircle12);
			middle.AddToTail(LeftCircle13);
			middle.AddToTail(LeftCircle14);
			middle.AddToTail(LeftCircle15);
			middle.AddToTail(LeftCircle16);
			middle.AddToTail(LeftCircle17);
			middle.AddToTail(LeftCircle18);
			middle.AddToTail(LeftCircle19);
			middle.AddToTail(LeftCircle20);
			middle.AddToTail(LeftCircle21);
			middle.AddToTail(LeftCircle22);
			middle.AddToTail(LeftCircle23);
			// Closing the figure joins the last vertex back to the first so the fill covers a
			// closed region; the open paths below are only stroked, never filled.
			middle.CloseFigure();

			// Filling before stroking keeps the outline visible on top of the fill.
			Rendering.FillGeometryPrimitive(engine, middle);
			Rendering.DrawGeometryPrimitive(engine, middle);

			Line LeftCircle24;
			Line LeftCircle25;
			Line LeftCircle26;


			// Open path; it is stroked only and relies on the filled housing already being drawn
			// beneath it.
			LeftCircle24 = new Line(point2D36, point2D14);
			LeftCircle25 = new Line(point2D14, point2D17);
			LeftCircle26 = new Line(point2D17, point2D16);

			Polyspline way1 = new Polyspline();

			way1.AddToTail(LeftCircle24);
			way1.AddToTail(LeftCircle25);
			way1.AddToTail(LeftCircle26);

			// The path runs 36, 14, 17, 16 and cuts across the housing inside its outline; it is
			// not closed and is only stroked.
			Rendering.DrawGeometryPrimitive(engine, way1);

			Line TopRightLine1;
			Line TopRightLine2;
			Line TopRightLine3;
			Line TopRightLine4;

			// This path goes 19, 7, 8, 9, 15 and meets the outline at both ends; together with the
			// outline's 15, 16, 18, 19 it bounds a thin band that is stroked but never filled.
			TopRightLine1 = new Line(point2D19, point2D7);
			TopRightLine2 = new Line(point2D7, point2D8);
			TopRightLine3 = new Line(point2D8, point2D9);
			TopRightLine4 = new Line(point2D9, point2D15);

			Polyspline way2 = new Polyspline();

			way2.AddToTail(TopRightLine1);
			way2.AddToTail(TopRightLine2);
			way2.AddToTail(TopRightLine3);
			way2.AddToTail(TopRightLine4);
			Rendering.DrawGeometryPrimitive(engine, way2);

			Line RightCircle50;
			Line RightCircle51;
			Line RightCircle52;
			Line RightCircle53;
			Line RightCircle54;
			Line RightCircle55;
			Line RightCircle56;
			Line RightCircle57;
			Line RightCircle58;
			Line RightCircle59;
			Line RightCircle60;
			Line RightCircle61;
			Line RightCircle62;
			Line RightCircle63;
			Line RightCircle64;
			Line RightCircle65;
			Line RightCircle66;
			Line RightCircle67;
			Line RightCircle68;
			Line RightCircle69;
			Line RightCircle70;
			Line RightCircle71;

			// Holds the right housing outline, the counterpart of the left one, drawn after the
			// left housing's two inner paths.
			Polyspline rightcle = new Polyspline();

			// Starting at 37 (0.9, 0) and going left to 38 (0.74, 0) mirrors the left outline's
			// start from 11 to 12, traced in the opposite direction across the symbol.
			RightCircle50 = new Line(point2D37, point2D38);
			RightCircle51 = new Line(point2D38, point2D39);
			RightCircle52 = new Line(point2D39, point2D40);
			RightCircle53 = new Line(point2D40, point2D41);
			RightCircle54 = new Line(point2D41, point2D42);
			// Point 43 is skipped here and used only in the inner path further down, so the closed
			// outline runs straight from 42 to 44.
			RightCircle55 = new Line(point2D42, point2D44);
			RightCircle56 = new Line(point2D44, point2D45);
			RightCircle57 = new Line(point2D45, point2D46);
			RightCircle58 = new Line(point2D46, point2D47);
			RightCircle59 = new Line(point2D47, point2D48);
			RightCircle60 = new Line(point2D48, point2D49);
			// The outline jumps from point 49 to 56, so points 50 to 55 are never used in any
			// drawn shape.
			RightCircle61 = new Line(point2D49, point2D56);
			RightCircle62 = new Line(point2D56, point2D57);
			RightCircle63 = new Line(point2D57, point2D58);
			RightCircle64 = new Line(point2D58, point2D59);
			RightCircle65 = new Line(point2D59, point2D60);
			RightCircle66 = new Line(point2D60, point2D61);
			RightCircle67 = new Line(point2D61, point2D62);
			RightCircle68 = new Line(point2D62, point2D63);
			RightCircle69 = new Line(point2D63, point2D64);
			RightCircle70 = new Line(point2D64, point2D65);
			RightCircle71 = new Line(point2D65, point2D66);

			rightcle.AddToTail(RightCircle50);
			rightcle.AddToTail(RightCircle51);
			rightcle.AddToTail(RightCircle52);
			rightcle.AddToTail(RightCircle53);
			rightcle.AddToTail(RightCircle54);
			rightcle.AddToTail(RightCircle55);
			rightcle.AddToTail(RightCircle56);
			rightcle.AddToTail(RightCircle57);
			rightcle.AddToTail(RightCircle58);
			rightcle.AddToTail(RightCircle59);
			rightcle.AddToTail(RightCircle60);
			rightcle.AddToTail(RightCircle61);
			rightcle.AddToTail(RightCircle62);
			rightcle.AddToTail(RightCircle63);
			rightcle.AddToTail(RightCircle64);
			rightcle.AddToTail(RightCircle65);
			rightcle.AddToTail(RightCircle66);
			rightcle.AddToTail(RightCircle67);
			rightcle.AddToTail(RightCircle68);
			rightcle.AddToTail(RightCircle69);
			rightcle.AddToTail(RightCircle70);
			rightcle.AddToTail(RightCircle71);
			// Unlike the left housing, no segment here returns from 66 to 37, so CloseFigure
			// supplies that last edge, a vertical step on x = 0.9 from 0.04 of the height up to 0.
			rightcle.CloseFigure();
			Rendering.FillGeometryPrimitive(engine, rightcle);
			Rendering.DrawGeometryPrimitive(engine, rightcle);

			Line LeftCircle69;
			Line LeftCircle70;
			Line LeftCircle71;
			Line LeftCircle72;
			Polyspline leftcle = new Polyspline();


			// The path 45, 67, 68, 69, 41 is the right-side match of 19, 7, 8, 9, 15 and meets the
			// right outline at both ends; 45 and 19 are each 0.25 from 0.45, and 41 and 15 are
			// each 0.12 from it.
			LeftCircle69 = new Line(point2D45, point2D67);
			LeftCircle70 = new Line(point2D67, point2D68);
			LeftCircle71 = new Line(point2D68, point2D69);
			LeftCircle72 = new Line(point2D69, point2D41);


			leftcle.AddToTail(LeftCircle69);
			leftcle.AddToTail(LeftCircle70);
			leftcle.AddToTail(LeftCircle71);
			leftcle.AddToTail(LeftCircle72);

			Rendering.DrawGeometryPrimitive(engine, leftcle);

			Line RightCircle72;
			Line RightCircle73;
			Line RightCircle74;

			// The path 62, 40, 43, 42 matches the left housing's 36, 14, 17, 16; point 62 (0.8,
			// 0.15) mirrors 36 (0.1, 0.15), both 0.35 from 0.45.
			RightCircle72 = new Line(point2D62, point2D40);
			RightCircle73 = new Line(point2D40, point2D43);
			RightCircle74 = new Line(point2D43, point2D42);

			Polyspline right = new Polyspline();

			right.AddToTail(RightCircle72);
			right.AddToTail(RightCircle73);
			right.AddToTail(RightCircle74);

			Rendering.DrawGeometryPrimitive(engine, right);

			Line Cone1;
			Line Cone2;
			Line Cone3;
			Line Cone4;
			Line Cone5;
			Line Cone6;
			Line Cone7;
			Line Cone8;
			Line Cone9;
			Line Cone10;
			Line Cone11;
			Line Cone12;
			Line Cone13;
			Line Cone14;
			Line Cone15;
			Line Cone16;
			Line Cone17;
			Line Cone18;
			Line Cone19;
			Line Cone20;
			Line Cone21;
			Line Cone22;
			Line Cone23;
			Line Cone24;
			Line Cone25;
			Line Cone26;
			Line Cone27;
			Line Cone28;
			Line Cone29;
			Line Cone30;
			Line Cone31;
			Line Cone32;
			Line Cone33;
			Line Cone34;
			Line Cone35;
			Line Cone36;
			Line Cone37;
			Line Cone38;

			// Holds the cone body, the third closed shape to be filled, drawn after both housings
			// and their inner paths.
			Polyspline rightline = new Polyspline();

			Cone1 = new Line(point2D70, point2D71);
			Cone2 = new Line(point2D71, point2D72);
			Cone3 = new Line(point2D72, point2D73);
			Cone4 = new Line(point2D73, point2D74);
			Cone5 = new Line(point2D74, point2D75);
			Cone6 = new Line(point2D75, point2D76);
			Cone7 = new Line(point2D76, point2D77);
			Cone8 = new Line(point2D77, point2D78);
			Cone9 = new Line(point2D78, point2D79);
			Cone10 = new Line(point2D79, point2D80);
			Cone11 = new Line(point2D80, point2D81);
			Cone12 = new Line(point2D81, point2D82);
			Cone13 = new Line(point2D82, point2D83);
			Cone14 = new Line(point2D83, point2D84);
			Cone15 = new Line(point2D84, point2D85);
			// Points 86 and 88 are left out of the closed cone outline; they appear only in the
			// inner paths drawn afterward.
			Cone16 = new Line(point2D85, point2D87);
			Cone17 = new Line(point2D87, point2D89);
			Cone18 = new Line(point2D89, point2D90);
			Cone19 = new Line(point2D90, point2D91);
			Cone20 = new Line(point2D91, point2D92);
			Cone21 = new Line(point2D92, point2D93);
			Cone22 = new Line(point2D93, point2D94);
			Cone23 = new Line(point2D94, point2D95);
			// Point 96 is skipped here in the same way as 88 on the left, and 98 like 86, so the
			// outline goes straight from 95 to 97 and on to 99.
			Cone24 = new Line(point2D95, point2D97);
			Cone25 = new Line(point2D97, point2D99);
			Cone26 = new Line(point2D99, point2D100);
			Cone27 = new Line(point2D100, point2D101);
			Cone28 = new Line(point2D101, point2D102);
			Cone29 = new Line(point2D102, point2D103);
			Cone30 = new Line(point2D103, point2D104);
			Cone31 = new Line(point2D104, point2D105);
			Cone32 = new Line(point2D105, point2D106);
			Cone33 = new Line(point2D106, point2D107);
			Cone34 = new Line(point2D107, point2D108);
			Cone35 = new Line(point2D108, point2D109);
			Cone36 = new Line(point2D109, point2D110);
			Cone37 = new Line(point2D110, point2D111);
			// Point 113 repeats point 70's coordinates (0.45 of the width on the bottom edge) and
			// is not joined into this outline.
			Cone38 = new Line(point2D111, point2D112);

			rightline.AddToTail(Cone1);
			rightline.AddToTail(Cone2);
			rightline.AddToTail(Cone3);
			rightline.AddToTail(Cone4);
			rightline.AddToTail(Cone5);
			rightline.AddToTail(Cone6);
			rightline.AddToTail(Cone7);
			rightline.AddToTail(Cone8);
			rightline.AddToTail(Cone9);
			rightline.AddToTail(Cone10);
			rightline.AddToTail(Cone11);
			rightline.AddToTail(Cone12);
			rightline.AddToTail(Cone13);
			rightline.AddToTail(Cone14);
			rightline.AddToTail(Cone15);
			rightline.AddToTail(Cone16);
			rightline.AddToTail(Cone17);
			rightline.AddToTail(Cone18);
			rightline.AddToTail(Cone19);
			rightline.AddToTail(Cone20);
			rightline.AddToTail(Cone21);
			rightline.AddToTail(Cone22);
			rightline.AddToTail(Cone23);
			rightline.AddToTail(Cone24);
			rightline.AddToTail(Cone25);
			rightline.AddToTail(Cone26);
			rightline.AddToTail(Cone27);
			rightline.AddToTail(Cone28);
			rightline.AddToTail(Cone29);
			rightline.AddToTail(Cone30);
			rightline.AddToTail(Cone31);
			rightline.AddToTail(Cone32);
			rightline.AddToTail(Cone33);
			rightline.AddToTail(Cone34);
			rightline.AddToTail(Cone35);
			rightline.AddToTail(Cone36);
			rightline.AddToTail(Cone37);
			rightline.AddToTail(Cone38);

			// The closing segment runs from point 112 back to point 70, both on the bottom edge,
			// sealing the cone base.
			rightline.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, rightline);
			Rendering.DrawGeometryPrimitive(engine, rightline);


			Line CircleInside1;

			// Each of these straight lines joins matching points on the two sides of the cone,
			// drawn after the fill so they stay visible across it.
			CircleInside1 = new Line(point2D79, point2D104);
			Rendering.DrawGeometryPrimitive(engine, CircleInside1);

			Line CircleInside3;

			// With the rung above, the four rungs join 79 to 104, 78 to 105, 77 to 106 and 76 to
			// 107, at 0.57, 0.62, 0.75 and 0.82 of the height; each pair shares its height, so
			// every rung is horizontal.
			CircleInside3 = new Line(point2D78, point2D105);
			Rendering.DrawGeometryPrimitive(engine, CircleInside3);

			Line CircleInside5;

			CircleInside5 = new Line(point2D77, point2D106);
			Rendering.DrawGeometryPrimitive(engine, CircleInside5);

			Line CircleInside7;

			CircleInside7 = new Line(point2D76, point2D107);
			Rendering.DrawGeometryPrimitive(engine, CircleInside7);

			Line CircleInside9;
			Line CircleInside10;

			// Path 85, 86, 89 uses point 86, which the outline skips, to draw a line just inside
			// the outline's edge from 85 to 87.
			CircleInside9 = new Line(point2D85, point2D86);
			CircleInside10 = new Line(point2D86, point2D89);

			Polyspline CircleInside11 = new Polyspline();

			CircleInside11.AddToTail(CircleInside9);
			CircleInside11.AddToTail(CircleInside10);
			Rendering.DrawGeometryPrimitive(engine, CircleInside11);

			Line CircleInside12;
			Line CircleInside13;

			// This is the right-side match of the path above: 97, 98, 94, with 98 the point that
			// the outline passes over between 95 and 97.
			CircleInside12 = new Line(point2D97, point2D98);
			CircleInside13 = new Line(point2D98, point2D94);

			Polyspline CircleInside14 = new Polyspline();

			CircleInside14.AddToTail(CircleInside12);
			CircleInside14.AddToTail(CircleInside13);

			Rendering.DrawGeometryPrimitive(engine, CircleInside14);

			Line CircleInside15;
			Line CircleInside16;
			Line CircleInside17;

			// This path climbs from 114 at half the height to the neck at 90, crosses to 93 and
			// drops to 115, forming an open inverted U that is stroked over the cone fill.
			CircleInside15 = new Line(point2D114, point2D90);
			CircleInside16 = new Line(point2D90, point2D93);
			CircleInside17 = new Line(point2D93, point2D115);


			Polyspline CircleInside18 = new Polyspline();

			CircleInside18.AddToTail(CircleInside15);
			CircleInside18.AddToTail(CircleInside16);
			CircleInside18.AddToTail(CircleInside17);
			Rendering.DrawGeometryPrimitive(engine, CircleInside18);

			Line CircleInside19;
			Line CircleInside20;
			Line CircleInside21;
			Line CircleInside22;
			Line CircleInside23;
			Line CircleInside24;
			Line CircleInside25;

			// The path goes from 118 at 0.95 of the height up to 117 at 0.65, right to 116, up to
			// 88 at 0.29, across to 96, down to 119 at 0.65, right to 120 and down to 121 at 0.95,
			// so both of its feet rest on the line from 72 to 111.
			CircleInside19 = new Line(point2D118, point2D117);
			CircleInside20 = new Line(point2D117, point2D116);
			CircleInside21 = new Line(point2D116, point2D88);
			CircleInside22 = new Line(point2D88, point2D96);
			CircleInside23 = new Line(point2D96, point2D119);
			CircleInside24 = new Line(point2D119, point2D120);
			CircleInside25 = new Line(point2D120, point2D121);

			Polyspline CircleInside33 = new Polyspline();
			CircleInside33.AddToTail(CircleInside19);
			CircleInside33.AddToTail(CircleInside20);
			CircleInside33.AddToTail(CircleInside21);
			CircleInside33.AddToTail(CircleInside22);
			CircleInside33.AddToTail(CircleInside23);
			CircleInside33.AddToTail(CircleInside24);
			CircleInside33.AddToTail(CircleInside25);

			// This path is not closed before filling, so the filled area depends on how the
			// renderer treats an open figure.
			Rendering.FillGeometryPrimitive(engine, CircleInside33);
            Rendering.DrawGeometryPrimitive(engine, CircleInside33);

			Line CircleInside51;

			// This horizontal line at 0.95 of the height runs from 0.36 to 0.54 of the width,
			// between the cone's two lower corners, and carries the feet of the path above.
			CircleInside51 = new Line(point2D72, point2D111);
			Rendering.DrawGeometryPrimitive(engine, CircleInside51);

			Polyspline Top = new Polyspline();

			Line TopCircle1;
			Line TopCircle2;
			Line TopCircle3;
			Line TopCircle4;


			// The fourth segment already returns to 122, so the box is complete before CloseFigure
			// is called.
			TopCircle1 = new Line(point2D122, point2D123);
			TopCircle2 = new Line(point2D123, point2D124);
			TopCircle3 = new Line(point2D124, point2D125);
			TopCircle4 = new Line(point2D125, point2D122);

			Top.AddToTail(TopCircle1);
			Top.AddToTail(TopCircle2);
			Top.AddToTail(TopCircle3);
			Top.AddToTail(TopCircle4);

			Top.CloseFigure();

			// The box, the bands and the strips are filled in turn after the cone, each painting
			// over whatever lies beneath it, so their order decides which shape shows where they
			// cross.
			Rendering.FillGeometryPrimitive(engine, Top);
			Rendering.DrawGeometryPrimitive(engine, Top);

			Line CircleTop1;
			Line CircleTop2;
			Line CircleTop3;
			Line CircleTop4;

                      
			// The narrow band is drawn before the crossing band below, so where the two overlap,
			// the crossing band's fill covers it.
			CircleTop1 = new Line(point2D126, point2D127);
			CircleTop2 = new Line(point2D127, point2D128);
			CircleTop3 = new Line(point2D128, point2D129);
			CircleTop4 = new Line(point2D129, point2D126);



			Polyspline Circle1 = new Polyspline();

			Circle1.AddToTail(CircleTop1);
			Circle1.AddToTail(CircleTop2);
			Circle1.AddToTail(CircleTop3);
			Circle1.AddToTail(CircleTop4);


			Circle1.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, Circle1);
			Rendering.DrawGeometryPrimitive(engine, Circle1);


			Line CircleTop5;
			Line CircleTop6;
			Line CircleTop7;
			Line CircleTop8;

            CircleTop5 = new Line(point2D130, point2D131);
			CircleTop6 = new Line(point2D131, point2D132);
			CircleTop7 = new Line(point2D132, point2D133);
			CircleTop8 = new Line(point2D133, point2D130);


			Polyspline Circle2 = new Polyspline();


			Circle2.AddToTail(CircleTop5);
			Circle2.AddToTail(CircleTop6);
			Circle2.AddToTail(CircleTop7);
			Circle2.AddToTail(CircleTop8);


			Circle2.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, Circle2);
			Rendering.DrawGeometryPrimitive(engine, Circle2);

			Line Funnel1;
			Line Funnel2;
			Line Funnel3;
			Line Funnel4;
			Line Funnel5;
			Line Funnel6;
			Line Funnel7;
			Line Funnel8;

			// The first strip's right edge from 134 to 135 lies on the crossing band's edge at x =
			// 0.97, and its left edge lies on x = 0.6, so in the 200-wide example the strip is 74
			// units long.
			Funnel1 = new Line(point2D134, point2D135);
			Funnel2 = new Line(point2D135, point2D136);
			Funnel3 = new Line(point2D136, point2D137);
			Funnel4 = new Line(point2D137, point2D134);

			Polyspline funnel = new Polyspline();

			funnel.AddToTail(Funnel1);
			funnel.AddToTail(Funnel2);
			funnel.AddToTail(Funnel3);
			funnel.AddToTail(Funnel4);

			funnel.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, funnel);
			Rendering.DrawGeometryPrimitive(engine, funnel);

			// The second strip reaches from 0.6 to 0.52, so it continues left past the end of the
			// first strip; both strips are filled after the box and the bands.
			Funnel5 = new Line(point2D138, point2D139);
			Funnel6 = new Line(point2D139, point2D140);
			Funnel7 = new Line(point2D140, point2D141);
			Funnel8 = new Line(point2D141, point2D138);

			Polyspline funnelOutlet = new Polyspline();

			funnelOutlet.AddToTail(Funnel5);
			funnelOutlet.AddToTail(Funnel6);
			funnelOutlet.AddToTail(Funnel7);
			funnelOutlet.AddToTail(Funnel8);

			funnelOutlet.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, funnelOutlet);
			Rendering.DrawGeometryPrimitive(engine, funnelOutlet);
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// Positions must be set after the base class has attached the element, and before
			// colouring, so the colours are applied to points in their final places.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// The short and full process names return the same fixed text, and Browsable(false) keeps
		/// these properties out of property-grid listings.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Cone Crusher"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Cone Crusher"; }
		}
        [Browsable(false)]
        public override string EquipmentCode
        {
            // This fixed code is returned for every cone crusher element and, like the names
            // above, is hidden from property grids.
            get { return "CRC"; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Places the feed inlet and product outlet relative to the bounding rectangle; called when
        /// the element joins a diagram.
        /// </summary>
        protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an "Inlet" point exists; an element with only an
			// "Outlet" keeps whatever position it already had.
			if (ConnectionPoints.Contains("Inlet"))
			{
				// In block mode the layout is delegated and this method returns before touching
				// either point, so the offsets below apply only to the symbol layout.
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				// A single Point2D carries the offset for both points; each branch overwrites X
				// and Y before the point is used.
				Point2D pt2D = new Point2D();
				// This inner test always passes, since the enclosing block already required
				// "Inlet"; only the "Outlet" test below can skip work.
				if (ConnectionPoints.Contains("Inlet"))
				{
					// Both offset components evaluate to zero, so the inlet sits exactly on the
					// top-left corner of the bounding rectangle whatever its size.
					pt2D.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
					pt2D.Y = BoundingRectangle.Top - BoundingRectangle.Top;
					// Moving the inlet means changing the factors above; for example, a factor of
					// 0.1 instead of 0.0 on a rectangle 200 wide would give an X offset of -(200)
					// * 0.1 = -20.
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(pt2D);
				}
				// Without an "Outlet" point only the inlet is placed, and no product name is set.
				if (ConnectionPoints.Contains("Outlet"))
				{
					// The same Point2D instance is reused for the outlet after being handed to the
					// inlet's Offset; whether the inlet keeps its own copy depends on how Offset
					// stores the value.
					pt2D.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
					// Again zero in both components, so the outlet sits exactly on the bottom-left
					// corner of the bounding rectangle.
					pt2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
					// The Y factor above is applied to Top minus Bottom, a negative span; with Top
					// at 20 and Bottom at 120, a factor of 0.1 would give -10 instead of the
					// present 0.
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeft;
					// The cast turns the shared pt2D into the Point2DExtended type that Offset
					// takes.
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(pt2D);
					// Names the product stream leaving this unit; connected elements see this text
					// as the outlet's product.
					ConnectionPoints["Outlet"].Product = "Cone Crusher Product";
				}



			}
		}
		#endregion
	}
}
