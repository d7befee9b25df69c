/*
 * Defines a diagram element that paints a fixed vector symbol scaled to its bounding rectangle and
 * positions its named connection points. The constructor sets a 2 m by 2 m default size.
 * Serialization and cloning chain to the base class, and serialization adds a version stamp. When
 * DrawShape runs in Standard mode, DrawSymbol computes every shape as percentages of the current
 * bounding rectangle, so the picture stretches with any resize, and then the base drawing runs on
 * top. OnAddToDiagram calls PositionConnectionPoints, which offsets the Inlet and Outlet points by
 * a quarter of the rectangle's width, and then calls ColorAllConnectionPoints. The element reports
 * "Gyratory Crusher" as both process names and "CRG" as its equipment code.
 */
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Registers the type through CustomElementType with three fixed strings. The TypeConverter
    /// attribute below names CycadElementTypeConverter as its System.ComponentModel converter. The
    /// class declares no fields of its own. Everything it reads comes from CrusherBase or further
    /// up: size, bounding rectangle, style, connection points and DrawAsBlock.
    /// </summary>
    [CustomElementType("CrusherGyratory", "Syterix", "Steady State")]

    [TypeConverter(typeof(CycadElementTypeConverter))]

    internal class CrusherGyratory : CrusherBase
    {
        #region Constructor

        /// <summary>
        /// This constructor runs only for new elements. Loading goes through the archive
        /// constructor, which chains to base(archive) and not to this one, so the three defaults
        /// below are not applied to loaded elements.
        /// </summary>
        public CrusherGyratory()
        {
            // Default footprint of 2 m by 2 m. Every coordinate in DrawSymbol is a percentage of
            // the bounding rectangle. At this size a 26% offset is 0.52 m, and each connection
            // offset in PositionConnectionPoints comes to -0.5 m.
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
            // Sets the element's protection to Protection.None for newly created instances.
            Behavior.Protection = Protection.None;
            // Square joins on the element's own outline style. DrawSymbol ends by handing this
            // Style back to the engine after its thinner symbol strokes.
            Style.OutlineProperties.JoinStyle = LineJoinStyle.Square;
        }

        #endregion
        #region Serialization
        #region Object Serialization
        /// <summary>
        /// Load path: only passes the archive to the base. This class has no fields to read, and
        /// its version check is done in DeserializeObjectInfo.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherGyratory(StructuredDeserializationArchive archive)
          : base(archive)
        {
        }

        #region Save
        /// <summary>
        /// Writes the base info first and then this class's version stamp. The reader must consume
        /// them in the same order.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {            base.SerializeObjectInfo(archive);
            // These four numbers must match the ReadVersion call in DeserializeObjectInfo, so
            // change both together. The write must also stay after the base call, because the read
            // follows its base call.
            archive.WriteVersion(2, 0, 0, 8);
        }
        #endregion
        #region Load
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }
        #endregion
        #endregion
        #region Clone
        /// <summary>
        /// The class declares no fields, so the base does all copying into shallowCopy. Any field
        /// declared in this class would need copying here, or clones would lose it.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion
        #endregion
        #region Drawing Methods
        /// <summary>
        /// Chooses what to paint for the current drawing selection.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the Standard selection paints the symbol. Every other selection gets the base
            // drawing alone.
            if (this.DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            // Runs in every case and after the symbol, so anything the base paints lies over the
            // symbol.
            base.DrawShape(engine);
        }
        #region Draw
        /// <summary>
        /// Builds every shape from fixed percentages: x = Left + width·p/100 and y = Top +
        /// height·q/100. With a 2 m square, ptC at (24%, 91%) lands 0.48 m from Left and 1.82 m
        /// from Top. Painting order decides overlap. The filled main outline comes first, then five
        /// filled rectangles, then stroked paths drawn with a 0.4 mm line weight.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {

            // Despite its name, this holds the Left/Top corner of the bounding rectangle. Every
            // point below is offset from it.
            Point2D ptTR = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            // Width and height are read once and scale all the x and y percentages separately, so
            // a non-square rectangle stretches the symbol unevenly.
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            // Points A through BO, 67 in all, trace the main outline in order. AG and AK are the
            // exceptions: the outline skips them, and the open path built at linebb4_joinBB uses
            // them instead.
            Point2D ptA = new Point2D();
            Point2D ptB = new Point2D();
            Point2D ptC = new Point2D();
            Point2D ptD = new Point2D();
            Point2D ptE = new Point2D();
            Point2D ptF = new Point2D();
            Point2D ptG = new Point2D();
            Point2D ptH = new Point2D();
            Point2D ptI = new Point2D();
            Point2D ptJ = new Point2D();
            Point2D ptK = new Point2D();
            Point2D ptL = new Point2D();
            Point2D ptM = new Point2D();
            Point2D ptN = new Point2D();
            Point2D ptO = new Point2D();
            Point2D ptP = new Point2D();
            Point2D ptQ = new Point2D();
            Point2D ptR = new Point2D();
            Point2D ptS = new Point2D();
            Point2D ptT = new Point2D();
            Point2D ptU = new Point2D();
            Point2D ptV = new Point2D();
            Point2D ptW = new Point2D();
            Point2D ptX = new Point2D();
            Point2D ptY = new Point2D();
            Point2D ptZ = new Point2D();
            Point2D ptAA = new Point2D();
            Point2D ptAB = new Point2D();
            Point2D ptAC = new Point2D();
            Point2D ptAD = new Point2D();
            Point2D ptAE = new Point2D();
            Point2D ptAF = new Point2D();
            Point2D ptAG = new Point2D();
            Point2D ptAH = new Point2D();
            Point2D ptAI = new Point2D();
            Point2D ptAJ = new Point2D();
            Point2D ptAK = new Point2D();
            Point2D ptAL = new Point2D();
            Point2D ptAM = new Point2D();
            Point2D ptAN = new Point2D();
            Point2D ptAO = new Point2D();
            Point2D ptAP = new Point2D();
            Point2D ptAQ = new Point2D();
            Point2D ptAR = new Point2D();
            Point2D ptAS = new Point2D();
            Point2D ptAT = new Point2D();
            Point2D ptAU = new Point2D();
            Point2D ptAV = new Point2D();
            Point2D ptAW = new Point2D();
            Point2D ptAX = new Point2D();
            Point2D ptAY = new Point2D();
            Point2D ptAZ = new Point2D();
            Point2D ptBA = new Point2D();
            Point2D ptBB = new Point2D();
            Point2D ptBC = new Point2D();
            Point2D ptBD = new Point2D();
            Point2D ptBE = new Point2D();
            Point2D ptBF = new Point2D();
            Point2D ptBG = new Point2D();
            Point2D ptBH = new Point2D();
            Point2D ptBI = new Point2D();
            Point2D ptBJ = new Point2D();
            Point2D ptBK = new Point2D();
            Point2D ptBL = new Point2D();
            Point2D ptBM = new Point2D();
            Point2D ptBN = new Point2D();
            Point2D ptBO = new Point2D();

            // ptA sits a full height below Top, at 26% of width. The outline starts here and the
            // BO→A segment returns here.
            ptA.X = ptTR.X + (width * (26.0 / 100));
            ptA.Y = ptTR.Y + height;

            ptB.X = ptTR.X + (width * (26.0 / 100));
            ptB.Y = ptTR.Y + (height * (93.0 / 100));

            ptC.X = ptTR.X + (width * (24.0 / 100));
            ptC.Y = ptTR.Y + (height * (91.0 / 100));

            ptD.X = ptTR.X + (width * (6.0 / 100));
            ptD.Y = ptTR.Y + (height * (91.0 / 100));

            ptE.X = ptTR.X + (width * (6.0 / 100));
            ptE.Y = ptTR.Y + (height * (88.0 / 100));

            ptF.X = ptTR.X + (width * (13.0 / 100));
            ptF.Y = ptTR.Y + (height * (88.0 / 100));

            ptG.X = ptTR.X + (width * (14.0 / 100));
            ptG.Y = ptTR.Y + (height * (83.0 / 100));

            ptH.X = ptTR.X + (width * (10.0 / 100));
            ptH.Y = ptTR.Y + (height * (83.0 / 100));

            ptI.X = ptTR.X + (width * (10.0 / 100));
            ptI.Y = ptTR.Y + (height * (80.0 / 100));

            ptJ.X = ptTR.X + (width * (15.0 / 100));
            ptJ.Y = ptTR.Y + (height * (80.0 / 100));

            ptK.X = ptTR.X + (width * (16.0 / 100));
            ptK.Y = ptTR.Y + (height * (72.0 / 100));

            ptL.X = ptTR.X + (width * (11.0 / 100));
            ptL.Y = ptTR.Y + (height * (72.0 / 100));

            ptM.X = ptTR.X + (width * (11.0 / 100));
            ptM.Y = ptTR.Y + (height * (68.0 / 100));

            ptN.X = ptTR.X + (width * (19.0 / 100));
            ptN.Y = ptTR.Y + (height * (68.0 / 100));

            ptO.X = ptTR.X + (width * (19.0 / 100));
            ptO.Y = ptTR.Y + (height * (62.0 / 100));

            ptP.X = ptTR.X + (width * (14.0 / 100));
            ptP.Y = ptTR.Y + (height * (62.0 / 100));

            ptQ.X = ptTR.X + (width * (14.0 / 100));
            ptQ.Y = ptTR.Y + (height * (60.0 / 100));

            ptR.X = ptTR.X + (width * (18.0 / 100));
            ptR.Y = ptTR.Y + (height * (60.0 / 100));

            ptS.X = ptTR.X + (width * (15.0 / 100));
            ptS.Y = ptTR.Y + (height * (51.0 / 100));

            ptT.X = ptTR.X + (width * (10.0 / 100));
            ptT.Y = ptTR.Y + (height * (51.0 / 100));

            ptU.X = ptTR.X + (width * (10.0 / 100));
            ptU.Y = ptTR.Y + (height * (49.0 / 100));

            ptV.X = ptTR.X + (width * (14.0 / 100));
            ptV.Y = ptTR.Y + (height * (49.0 / 100));

            ptW.X = ptTR.X + (width * (10.0 / 100));
            ptW.Y = ptTR.Y + (height * (40.0 / 100));

            ptX.X = ptTR.X + (width * (5.0 / 100));
            ptX.Y = ptTR.Y + (height * (40.0 / 100));

            ptY.X = ptTR.X + (width * (5.0 / 100));
            ptY.Y = ptTR.Y + (height * (34.0 / 100));

            ptZ.X = ptTR.X + (width * (3.0 / 100));
            ptZ.Y = ptTR.Y + (height * (33.0 / 100));

            ptAA.X = ptTR.X + (width * (3.0 / 100));
            ptAA.Y = ptTR.Y + (height * (30.0 / 100));

            // AB and AC lie on the Left edge itself, the only outline points with no width offset.
            // With a 2 m rectangle they sit 0.6 m and 0.56 m from Top.
            ptAB.X = ptTR.X;
            ptAB.Y = ptTR.Y + (height * (30.0 / 100));

            ptAC.X = ptTR.X;
            ptAC.Y = ptTR.Y + (height * (28.0 / 100));

            ptAD.X = ptTR.X + (width * (3.0 / 100));
            ptAD.Y = ptTR.Y + (height * (28.0 / 100));

            ptAE.X = ptTR.X + (width * (3.0 / 100));
            ptAE.Y = ptTR.Y + (height * (24.0 / 100));

            // AF through AM form the top of the outline. Their x values pair around 45% of width
            // (AF 27 with AM 63, AG 30 with AK 60, AH 30 with AL 60, AI 31 with AJ 59), and the
            // paired points share y, so this stretch is mirror-symmetric about that line.
            ptAF.X = ptTR.X + (width * (27.0 / 100));
            ptAF.Y = ptTR.Y + (height * (15.0 / 100));

            ptAG.X = ptTR.X + (width * (30.0 / 100));
            ptAG.Y = ptTR.Y + (height * (20.0 / 100));

            ptAH.X = ptTR.X + (width * (30.0 / 100));
            // AH at 19.1% sits 0.9% of height nearer Top than AG at 20%. The outline runs
            // AF→AH→AI, so AG stays off the outline.
            ptAH.Y = ptTR.Y + (height * (19.1 / 100));

            ptAI.X = ptTR.X + (width * (31.0 / 100));
            ptAI.Y = ptTR.Y + (height * (10.0 / 100));

            ptAJ.X = ptTR.X + (width * (59.0 / 100));
            ptAJ.Y = ptTR.Y + (height * (10.0 / 100));

            ptAK.X = ptTR.X + (width * (60.0 / 100));
            ptAK.Y = ptTR.Y + (height * (20.0 / 100));

            ptAL.X = ptTR.X + (width * (60.0 / 100));
            ptAL.Y = ptTR.Y + (height * (19.1 / 100));

            ptAM.X = ptTR.X + (width * (63.0 / 100));
            ptAM.Y = ptTR.Y + (height * (15.0 / 100));

            // From AN the outline runs down the right side. Down to BK at 83%, each point mirrors
            // a left-side point about 45% of width: AN (87, 24) matches AE (3, 24), AP (90, 28)
            // matches AC (0, 28), and BK (80, 83) matches H (10, 83). Below BK, the points BL to
            // BO follow their own course.
            ptAN.X = ptTR.X + (width * (87.0 / 100));
            ptAN.Y = ptTR.Y + (height * (24.0 / 100));

            ptAO.X = ptTR.X + (width * (87.0 / 100));
            ptAO.Y = ptTR.Y + (height * (28.0 / 100));

            ptAP.X = ptTR.X + (width * (90.0 / 100));
            ptAP.Y = ptTR.Y + (height * (28.0 / 100));

            ptAQ.X = ptTR.X + (width * (90.0 / 100));
            ptAQ.Y = ptTR.Y + (height * (30.0 / 100));

            ptAR.X = ptTR.X + (width * (87.0 / 100));
            ptAR.Y = ptTR.Y + (height * (30.0 / 100));

            ptAS.X = ptTR.X + (width * (87.0 / 100));
            ptAS.Y = ptTR.Y + (height * (33.0 / 100));

            ptAT.X = ptTR.X + (width * (85.0 / 100));
            ptAT.Y = ptTR.Y + (height * (34.0 / 100));

            ptAU.X = ptTR.X + (width * (85.0 / 100));
            ptAU.Y = ptTR.Y + (height * (40.0 / 100));

            ptAV.X = ptTR.X + (width * (80.0 / 100));
            ptAV.Y = ptTR.Y + (height * (40.0 / 100));

            ptAW.X = ptTR.X + (width * (76.0 / 100));
            ptAW.Y = ptTR.Y + (height * (49.0 / 100));

            ptAX.X = ptTR.X + (width * (80.0 / 100));
            ptAX.Y = ptTR.Y + (height * (49.0 / 100));

            ptAY.X = ptTR.X + (width * (80.0 / 100));
            ptAY.Y = ptTR.Y + (height * (51.0 / 100));

            ptAZ.X = ptTR.X + (width * (75.0 / 100));
            ptAZ.Y = ptTR.Y + (height * (51.0 / 100));

            ptBA.X = ptTR.X + (width * (72.0 / 100));
            ptBA.Y = ptTR.Y + (height * (60.0 / 100));

            ptBB.X = ptTR.X + (width * (76.0 / 100));
            ptBB.Y = ptTR.Y + (height * (60.0 / 100));

            ptBC.X = ptTR.X + (width * (76.0 / 100));
            ptBC.Y = ptTR.Y + (height * (62.0 / 100));

            ptBD.X = ptTR.X + (width * (71.0 / 100));
            ptBD.Y = ptTR.Y + (height * (62.0 / 100));

            ptBE.X = ptTR.X + (width * (71.0 / 100));
            ptBE.Y = ptTR.Y + (height * (68.0 / 100));

            ptBF.X = ptTR.X + (width * (79.0 / 100));
            ptBF.Y = ptTR.Y + (height * (68.0 / 100));

            ptBG.X = ptTR.X + (width * (79.0 / 100));
            ptBG.Y = ptTR.Y + (height * (72.0 / 100));

            ptBH.X = ptTR.X + (width * (74.0 / 100));
            ptBH.Y = ptTR.Y + (height * (72.0 / 100));

            ptBI.X = ptTR.X + (width * (75.0 / 100));
            ptBI.Y = ptTR.Y + (height * (80.0 / 100));

            ptBJ.X = ptTR.X + (width * (80.0 / 100));
            ptBJ.Y = ptTR.Y + (height * (80.0 / 100));

            ptBK.X = ptTR.X + (width * (80.0 / 100));
            ptBK.Y = ptTR.Y + (height * (83.0 / 100));

            ptBL.X = ptTR.X + (width * (81.0 / 100));
            ptBL.Y = ptTR.Y + (height * (83.0 / 100));

            ptBM.X = ptTR.X + (width * (81.0 / 100));
            ptBM.Y = ptTR.Y + (height * (97.0 / 100));

            ptBN.X = ptTR.X + (width * (64.0 / 100));
            ptBN.Y = ptTR.Y + (height * (97.0 / 100));

            ptBO.X = ptTR.X + (width * (64.0 / 100));
            // BO ends a full height below Top at 64% of width. The closing segment BO→A therefore
            // runs along that level from 64% back to 26%.
            ptBO.Y = ptTR.Y + (height);

            // Each Line joins consecutive outline points. The two exceptions are linePAG, which
            // goes AF→AH, and linePAL, which goes AJ→AL; they skip AG and AK.
            Line linePB = new Line(ptA, ptB);
            Line linePC = new Line(ptB, ptC);
            Line linePD = new Line(ptC, ptD);
            Line linePE = new Line(ptD, ptE);
            Line linePF = new Line(ptE, ptF);
            Line linePG = new Line(ptF, ptG);
            Line linePH = new Line(ptG, ptH);
            Line linePI = new Line(ptH, ptI);
            Line linePJ = new Line(ptI, ptJ);
            Line linePK = new Line(ptJ, ptK);
            Line linePL = new Line(ptK, ptL);
            Line linePM = new Line(ptL, ptM);
            Line linePN = new Line(ptM, ptN);
            Line linePO = new Line(ptN, ptO);
            Line linePP = new Line(ptO, ptP);
            Line linePQ = new Line(ptP, ptQ);
            Line linePR = new Line(ptQ, ptR);
            Line linePS = new Line(ptR, ptS);
            Line linePT = new Line(ptS, ptT);
            Line linePU = new Line(ptT, ptU);
            Line linePV = new Line(ptU, ptV);
            Line linePW = new Line(ptV, ptW);
            Line linePX = new Line(ptW, ptX);
            Line linePY = new Line(ptX, ptY);
            Line linePZ = new Line(ptY, ptZ);
            Line linePAA = new Line(ptZ, ptAA);
            Line linePAB = new Line(ptAA, ptAB);
            Line linePAC = new Line(ptAB, ptAC);
            Line linePAD = new Line(ptAC, ptAD);
            Line linePAE = new Line(ptAD, ptAE);
            Line linePAF = new Line(ptAE, ptAF);
            Line linePAG = new Line(ptAF, ptAH);
            Line linePAI = new Line(ptAH, ptAI);
            // The arc bridges AI and AJ. Its rectangle starts at 31.1% of width and is width/3.6 ≈
            // 27.8% wide, so it reaches about 58.9%, against AI at 31% and AJ at 59%. It is
            // height/5.6 ≈ 17.9% tall, from Top, which with 2 m gives a 0.556 m by 0.357 m box.
            Arc arcPAJ = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (31.1 / 100)), BoundingRectangle.Top, width / 3.6, height / 5.6), 180, 180);
            Line linePAL = new Line(ptAJ, ptAL);
            Line linePAM = new Line(ptAL, ptAM);

            // linePAO joins AM to AN and linePAN joins AN to AO. The AddToTail calls below take
            // them in that point order.
            Line linePAO = new Line(ptAM, ptAN);
            Line linePAN = new Line(ptAN, ptAO);
            Line linePAP = new Line(ptAO, ptAP);
            Line linePAQ = new Line(ptAP, ptAQ);
            Line linePAR = new Line(ptAQ, ptAR);
            Line linePAS = new Line(ptAR, ptAS);
            Line linePAT = new Line(ptAS, ptAT);
            Line linePAU = new Line(ptAT, ptAU);
            Line linePAV = new Line(ptAU, ptAV);
            Line linePAW = new Line(ptAV, ptAW);
            Line linePAX = new Line(ptAW, ptAX);
            Line linePAY = new Line(ptAX, ptAY);
            Line linePAZ = new Line(ptAY, ptAZ);
            Line linePBA = new Line(ptAZ, ptBA);
            Line linePBB = new Line(ptBA, ptBB);
            Line linePBC = new Line(ptBB, ptBC);
            Line linePBD = new Line(ptBC, ptBD);
            Line linePBE = new Line(ptBD, ptBE);
            Line linePBF = new Line(ptBE, ptBF);
            Line linePBG = new Line(ptBF, ptBG);
            Line linePBH = new Line(ptBG, ptBH);
            Line linePBI = new Line(ptBH, ptBI);
            Line linePBJ = new Line(ptBI, ptBJ);
            Line linePBK = new Line(ptBJ, ptBK);
            Line linePBL = new Line(ptBK, ptBL);
            Line linePBM = new Line(ptBL, ptBM);
            Line linePBN = new Line(ptBM, ptBN);
            Line linePBO = new Line(ptBN, ptBO);
            // Final segment back to ptA, so the traced path returns to its start.
            Line linePBP = new Line(ptBO, ptA);

            // Segments are appended in path order, each one starting where the one before it
            // ended, with the arc standing between AI and AJ. Reordering or dropping a call
            // changes the contour that gets filled.
            Polyspline outline = new Polyspline();

            outline.AddToTail(linePB);
            outline.AddToTail(linePC);
            outline.AddToTail(linePD);
            outline.AddToTail(linePE);
            outline.AddToTail(linePF);
            outline.AddToTail(linePG);
            outline.AddToTail(linePH);
            outline.AddToTail(linePI);
            outline.AddToTail(linePJ);
            outline.AddToTail(linePK);
            outline.AddToTail(linePL);
            outline.AddToTail(linePM);
            outline.AddToTail(linePN);
            outline.AddToTail(linePO);
            outline.AddToTail(linePP);
            outline.AddToTail(linePQ);
            outline.AddToTail(linePR);
            outline.AddToTail(linePS);
            outline.AddToTail(linePT);
            outline.AddToTail(linePU);
            outline.AddToTail(linePV);
            outline.AddToTail(linePW);
            outline.AddToTail(linePX);
            outline.AddToTail(linePY);
            outline.AddToTail(linePZ);
            outline.AddToTail(linePAA);
            outline.AddToTail(linePAB);
            outline.AddToTail(linePAC);
            outline.AddToTail(linePAD);
            outline.AddToTail(linePAE);
            outline.AddToTail(linePAF);
            outline.AddToTail(linePAG);
            outline.AddToTail(linePAI);
            outline.AddToTail(arcPAJ);
            outline.AddToTail(linePAL);
            outline.AddToTail(linePAM);
            outline.AddToTail(linePAO);
            outline.AddToTail(linePAN);
            outline.AddToTail(linePAP);
            outline.AddToTail(linePAQ);
            outline.AddToTail(linePAR);
            outline.AddToTail(linePAS);
            outline.AddToTail(linePAT);
            outline.AddToTail(linePAU);
            outline.AddToTail(linePAV);
            outline.AddToTail(linePAW);
            outline.AddToTail(linePAX);
            outline.AddToTail(linePAY);
            outline.AddToTail(linePAZ);
            outline.AddToTail(linePBA);
            outline.AddToTail(linePBB);
            outline.AddToTail(linePBC);
            outline.AddToTail(linePBD);
            outline.AddToTail(linePBE);
            outline.AddToTail(linePBF);
            outline.AddToTail(linePBG);
            outline.AddToTail(linePBH);
            outline.AddToTail(linePBI);
            outline.AddToTail(linePBJ);
            outline.AddToTail(linePBK);
            outline.AddToTail(linePBL);
            outline.AddToTail(linePBM);
            outline.AddToTail(linePBN);
            outline.AddToTail(linePBO);
            outline.AddToTail(linePBP);

            // Closes the figure after the BO→A segment, so the outline is a closed region for the
            // fill below.
            outline.CloseFigure();

            // Fill comes before stroke, so the stroke is painted over the fill's edge. Both calls
            // run before symbolStyle is applied, so they use whatever style the engine has on
            // entry.
            Rendering.FillGeometryPrimitive(engine, outline);
            Rendering.DrawGeometryPrimitive(engine, outline);

            // symbolStyle is disposed when this block ends. The block's last statement switches
            // the engine back to the element's Style before that disposal.
            using (Style symbolStyle = new Style())
            {
                // Only the line weight, 0.4 mm, is set. Every stroke inside this block uses it,
                // and all other properties come from a new Style.
                symbolStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(.4, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(symbolStyle);

                // ER to EU bound a rectangle from 83% of width to the full width and from 82% of
                // height to the full height. EV to EY bound a narrower strip, 90% to 93% of width,
                // over the same heights.
                Point2D ptER = new Point2D();
                Point2D ptES = new Point2D();
                Point2D ptET = new Point2D();
                Point2D ptEU = new Point2D();
                Point2D ptEV = new Point2D();
                Point2D ptEW = new Point2D();
                Point2D ptEX = new Point2D();
                Point2D ptEY = new Point2D();

                ptER.X = ptTR.X + (width * (83.0 / 100));
                ptER.Y = ptTR.Y + height;

                ptES.X = ptTR.X + width;
                ptES.Y = ptTR.Y + height;

                ptET.X = ptTR.X + width;
                ptET.Y = ptTR.Y + (height * (82.0 / 100));

                ptEU.X = ptTR.X + (width * (83.0 / 100));
                ptEU.Y = ptTR.Y + (height * (82.0 / 100));

                ptEV.X = ptTR.X + (width * (90.0 / 100));
                ptEV.Y = ptTR.Y + (height * (82.0 / 100));

                ptEW.X = ptTR.X + (width * (93.0 / 100));
                ptEW.Y = ptTR.Y + (height * (82.0 / 100));

                ptEX.X = ptTR.X + (width * (93.0 / 100));
                ptEX.Y = ptTR.Y + height;

                ptEY.X = ptTR.X + (width * (90.0 / 100));
                ptEY.Y = ptTR.Y + height;

                Line lineH1 = new Line(ptER, ptES);
                Line lineH2 = new Line(ptES, ptET);
                Line lineH3 = new Line(ptET, ptEU);
                Line lineH4 = new Line(ptEU, ptER);

                // Both rectangles are closed. The 90–93% strip is filled after the wider one, so
                // it shows on top of it.
                Polyspline HorValveSP = new Polyspline();
                HorValveSP.AddToTail(lineH1);
                HorValveSP.AddToTail(lineH2);
                HorValveSP.AddToTail(lineH3);
                HorValveSP.AddToTail(lineH4);
                HorValveSP.CloseFigure();

                Line lineH5 = new Line(ptEV, ptEW);
                Line lineH6 = new Line(ptEW, ptEX);
                Line lineH7 = new Line(ptEX, ptEY);
                Line lineH8 = new Line(ptEY, ptEV);

                Polyspline VerValveSP = new Polyspline();
                VerValveSP.AddToTail(lineH5);
                VerValveSP.AddToTail(lineH6);
                VerValveSP.AddToTail(lineH7);
                VerValveSP.AddToTail(lineH8);
                VerValveSP.CloseFigure();

                // EZ to FC span 84.5–97% of width by 87–95% of height, inside the 83–100%
                // rectangle above.
                Point2D ptEZ = new Point2D();
                Point2D ptFA = new Point2D();
                Point2D ptFB = new Point2D();
                Point2D ptFC = new Point2D();

                ptEZ.X = ptTR.X + (width * (84.5 / 100));
                ptEZ.Y = ptTR.Y + (height * (95.0 / 100));

                ptFA.X = ptTR.X + (width * (97.0 / 100));
                ptFA.Y = ptTR.Y + (height * (95.0 / 100));

                ptFB.X = ptTR.X + (width * (97.0 / 100));
                ptFB.Y = ptTR.Y + (height * (87.0 / 100));

                ptFC.X = ptTR.X + (width * (84.5 / 100));
                ptFC.Y = ptTR.Y + (height * (87.0 / 100));

                Line lineVA = new Line(ptEZ, ptFA);
                Line lineVB = new Line(ptFA, ptFB);
                Line lineVC = new Line(ptFB, ptFC);
                Line lineVD = new Line(ptFC, ptEZ);

                Polyspline outletBlockSP = new Polyspline();
                outletBlockSP.AddToTail(lineVA);
                outletBlockSP.AddToTail(lineVB);
                outletBlockSP.AddToTail(lineVC);
                outletBlockSP.AddToTail(lineVD);
                outletBlockSP.CloseFigure();

                // FD to FG span 65–97% of width by 89–93% of height, crossing the outline's BL–BM
                // edge at 81% of width.
                Point2D ptFD = new Point2D();
                Point2D ptFE = new Point2D();
                Point2D ptFF = new Point2D();
                Point2D ptFG = new Point2D();

                ptFD.X = ptTR.X + (width * (65.0 / 100));
                ptFD.Y = ptTR.Y + (height * (93.0 / 100));

                ptFE.X = ptTR.X + (width * (97.0 / 100));
                ptFE.Y = ptTR.Y + (height * (93.0 / 100));

                ptFF.X = ptTR.X + (width * (97.0 / 100));
                ptFF.Y = ptTR.Y + (height * (89.0 / 100));

                ptFG.X = ptTR.X + (width * (65.0 / 100));
                ptFG.Y = ptTR.Y + (height * (89.0 / 100));

                Line lineVE = new Line(ptFD, ptFE);
                Line lineVF = new Line(ptFE, ptFF);
                Line lineVG = new Line(ptFF, ptFG);
                Line lineVH = new Line(ptFG, ptFD);

                Polyspline outletChuteSP = new Polyspline();
                outletChuteSP.AddToTail(lineVE);
                outletChuteSP.AddToTail(lineVF);
                outletChuteSP.AddToTail(lineVG);
                outletChuteSP.AddToTail(lineVH);
                outletChuteSP.CloseFigure();

                // FH to FK span 55–65% of width by 90–92% of height. Their 65% side lies on the
                // 65% side of the previous rectangle.
                Point2D ptFH = new Point2D();
                Point2D ptFI = new Point2D();
                Point2D ptFJ = new Point2D();
                Point2D ptFK = new Point2D();

                ptFH.X = ptTR.X + (width * (65.0 / 100));
                ptFH.Y = ptTR.Y + (height * (92.0 / 100));

                ptFI.X = ptTR.X + (width * (65.0 / 100));
                ptFI.Y = ptTR.Y + (height * (90.0 / 100));

                ptFJ.X = ptTR.X + (width * (55.0 / 100));
                ptFJ.Y = ptTR.Y + (height * (90.0 / 100));

                ptFK.X = ptTR.X + (width * (55.0 / 100));
                ptFK.Y = ptTR.Y + (height * (92.0 / 100));

                Line lineVI = new Line(ptFH, ptFI);
                Line lineVJ = new Line(ptFI, ptFJ);
                Line lineVK = new Line(ptFJ, ptFK);
                Line lineVL = new Line(ptFK, ptFH);

                Polyspline outletStubSP = new Polyspline();
                outletStubSP.AddToTail(lineVI);
                outletStubSP.AddToTail(lineVJ);
                outletStubSP.AddToTail(lineVK);
                outletStubSP.AddToTail(lineVL);
                outletStubSP.CloseFigure();

                // The five closed rectangles are filled and stroked in this order. Each later one
                // paints over the earlier ones where they overlap, so this order decides which
                // edges stay visible.
                Rendering.FillGeometryPrimitive(engine, HorValveSP);
                Rendering.DrawGeometryPrimitive(engine, HorValveSP);

                Rendering.FillGeometryPrimitive(engine, VerValveSP);
                Rendering.DrawGeometryPrimitive(engine, VerValveSP);

                Rendering.FillGeometryPrimitive(engine, outletBlockSP);
                Rendering.DrawGeometryPrimitive(engine, outletBlockSP);

                Rendering.FillGeometryPrimitive(engine, outletChuteSP);
                Rendering.DrawGeometryPrimitive(engine, outletChuteSP);

                Rendering.FillGeometryPrimitive(engine, outletStubSP);
                Rendering.DrawGeometryPrimitive(engine, outletStubSP);

                // Points for an open path. It runs from AA (3%, 30%) to AG, along 12% of height,
                // across 10% of height between two arcs, and down through AK to AR (87%, 30%). Its
                // x values mirror about 45% of width: 31 with 59, 33 with 57, 36 with 54.
                Point2D ptBP_GE1 = new Point2D();
                Point2D ptBP_AU1 = new Point2D();

                ptBP_GE1.X = ptTR.X + (width * (31.0 / 100));
                ptBP_GE1.Y = ptTR.Y + (height * (12.0 / 100));

                ptBP_AU1.X = ptTR.X + (width * (33.0 / 100));
                ptBP_AU1.Y = ptTR.Y + (height * (12.0 / 100));

                // The rectangle starts at 33% of width and 9.8% of height. It is width/12 ≈ 8.33%
                // wide and height/18 ≈ 5.56% tall, which is 0.167 m by 0.111 m in a 2 m square.
                Arc excentricArc = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (33.0 / 100)), BoundingRectangle.Top + (height * (9.8 / 100)), width / 12, height / 18), 195, 45);

                Point2D ptAV1 = new Point2D();
                Point2D ptAO1 = new Point2D();
                Point2D ptAO2 = new Point2D();
                Point2D ptAV2 = new Point2D();

                ptAV1.X = ptTR.X + (width * (36.0/100));
                ptAV1.Y = ptTR.Y + (height * (10.0/100));

                ptAO1.X = ptTR.X + (width * (54.0/100));
                ptAO1.Y = ptTR.Y + (height * (10.0/100));

                // This rectangle starts at 48.5% of width and reaches about 56.8%, next to ptAO2
                // at 57%.
                Arc lineArcLineArc = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (48.5 / 100)), BoundingRectangle.Top + (height * (9.75 / 100)), width / 12, height / 18), 300, 45);

                ptAO2.X = ptTR.X + (width * (57.0/100));
                ptAO2.Y = ptTR.Y + (height * (12.0/100));

                ptAV2.X = ptTR.X + (width * (59.0/100));
                ptAV2.Y = ptTR.Y + (height * (12.0/100));

                // Reuses ptAA, ptAG, ptAK and ptAR from the outline section, so those assignments
                // must stay ahead of this point.
                Line linebb1 = new Line(ptAA, ptAG);
                Line linebb2 = new Line(ptAG, ptBP_GE1);
                Line linebb3 = new Line(ptBP_GE1, ptBP_AU1);

                Line linebb5 = new Line(ptAV1, ptAO1);
                Line linebb6 = new Line(ptAO2, ptAV2);
                Line linebb7 = new Line(ptAV2, ptAK);
                Line linebb8 = new Line(ptAK, ptAR);

                // Not closed and only stroked, so the path appears as a line with no filled
                // region.
                Polyspline linebb4_joinBB = new Polyspline();
                linebb4_joinBB.AddToTail(linebb1);
                linebb4_joinBB.AddToTail(linebb2);
                linebb4_joinBB.AddToTail(linebb3);
                linebb4_joinBB.AddToTail(excentricArc);
                linebb4_joinBB.AddToTail(linebb5);
                linebb4_joinBB.AddToTail(lineArcLineArc);
                linebb4_joinBB.AddToTail(linebb6);
                linebb4_joinBB.AddToTail(linebb7);
                linebb4_joinBB.AddToTail(linebb8);
                Rendering.DrawGeometryPrimitive(engine, linebb4_joinBB);

                // DD1 and DD2 make a horizontal bar at 12% of height from 35% to 55% of width.
                // DD3, DD5, DD6 and DD7 make a closed box from 40% to 50% wide and 12% to 22%
                // high. DD4 at 38.5% and DD8 at 51.5% are not used here; the tie lines further
                // down start from them.
                Point2D lineDD1 = new Point2D();
                Point2D lineDD2 = new Point2D();
                Point2D lineDD3 = new Point2D();
                Point2D lineDD4 = new Point2D();
                Point2D lineDD5 = new Point2D();
                Point2D lineDD6 = new Point2D();
                Point2D lineDD7 = new Point2D();
                Point2D lineDD8 = new Point2D();

                lineDD1.X = ptTR.X + (width * (35.0 / 100));
                lineDD1.Y = ptTR.Y + (height * (12.0 / 100));

                lineDD2.X = ptTR.X + (width * (55.0 / 100));
                lineDD2.Y = ptTR.Y + (height * (12.0 / 100));

                lineDD3.X = ptTR.X + (width * (40.0 / 100));
                lineDD3.Y = ptTR.Y + (height * (12.0 / 100));

                lineDD4.X = ptTR.X + (width * (38.5 / 100));
                lineDD4.Y = ptTR.Y + (height * (12.0 / 100));

                lineDD5.X = ptTR.X + (width * (40.0 / 100));
                lineDD5.Y = ptTR.Y + (height * (22.0 / 100));

                lineDD6.X = ptTR.X + (width * (50.0 / 100));
                lineDD6.Y = ptTR.Y + (height * (22.0 / 100));

                lineDD7.X = ptTR.X + (width * (50.0 / 100));
                lineDD7.Y = ptTR.Y + (height * (12.0 / 100));

                lineDD8.X = ptTR.X + (width * (51.5 / 100));
                lineDD8.Y = ptTR.Y + (height * (12.0 / 100));

                Line lineDDh = new Line(lineDD1, lineDD2);

                Line lineDD_LT = new Line(lineDD3, lineDD5);
                Line lineDD_TQ = new Line(lineDD5, lineDD6);
                Line lineDD_QS = new Line(lineDD6, lineDD7);
                Line lineDD_SL = new Line(lineDD7, lineDD3);

                Polyspline arclinejoinDD = new Polyspline();
                arclinejoinDD.AddToTail(lineDD_LT);
                arclinejoinDD.AddToTail(lineDD_TQ);
                arclinejoinDD.AddToTail(lineDD_QS);
                arclinejoinDD.AddToTail(lineDD_SL);
                arclinejoinDD.CloseFigure();

                // The box and the bar are stroked only. The bar is drawn after the box, so it lies
                // over the box's 12% edge between 40% and 50%.
                Rendering.DrawGeometryPrimitive(engine, arclinejoinDD);
                Rendering.DrawGeometryPrimitive(engine, lineDDh);

                // EE1 to EE4 outline a band from 37.5% to 52.5% of width, running from 77% of
                // height to the full height. EE5 and EE6 add a narrow strip out to 54%.
                Point2D lineEE1 = new Point2D();
                Point2D lineEE2 = new Point2D();
                Point2D lineEE3 = new Point2D();
                Point2D lineEE4 = new Point2D();
                Point2D lineEE5 = new Point2D();
                Point2D lineEE6 = new Point2D();

                lineEE1.X = ptTR.X + (width * (37.5 / 100));
                lineEE1.Y = ptTR.Y + (height * (77.0 / 100));

                lineEE2.X = ptTR.X + (width * (37.5 / 100));
                lineEE2.Y = ptTR.Y + (height);

                lineEE3.X = ptTR.X + (width * (52.5 / 100));
                lineEE3.Y = ptTR.Y + (height * (77.0 / 100));

                lineEE4.X = ptTR.X + (width * (52.5 / 100));
                lineEE4.Y = ptTR.Y + (height);

                lineEE5.X = ptTR.X + (width * (54.0 / 100));
                lineEE5.Y = ptTR.Y + (height * (77.0 / 100));

                lineEE6.X = ptTR.X + (width * (54.0 / 100));
                lineEE6.Y = ptTR.Y + (height);

                Line lineEE_35 = new Line(lineEE3, lineEE5);
                Line lineEE_56 = new Line(lineEE5, lineEE6);

                // Open two-segment path from EE3 across to 54% and then down to the full height,
                // stroked without a fill.
                Polyspline eeStubSP = new Polyspline();
                eeStubSP.AddToTail(lineEE_35);
                eeStubSP.AddToTail(lineEE_56);
                Rendering.DrawGeometryPrimitive(engine, eeStubSP);

                Line lineEE_12 = new Line(lineEE1, lineEE2);
                Line lineEE_24 = new Line(lineEE2, lineEE4);
                Line lineEE_43 = new Line(lineEE4, lineEE3);

                // The arc rectangles are width/9 ≈ 11.11% wide and height/15 ≈ 6.67% tall, from
                // 74% to about 80.7% of height. The first ends at 26.4 + 11.11 ≈ 37.5% of width,
                // at EE1. The second starts at 52.3%, beside EE3 at 52.5%.
                Arc arcEE1 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (26.4 / 100)), BoundingRectangle.Top + (height * (74.0 / 100)), width / 9, height / 15), 280, 70);
                Arc arcEE2 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (52.3 / 100)), BoundingRectangle.Top + (height * (74.0 / 100)), width / 9, height / 15), 190, 70);

                // Open path: first arc, down the 37.5% side to the full height, across to 52.5%,
                // back up to 77%, then the second arc. It is stroked only.
                Polyspline ee_join = new Polyspline();
                ee_join.AddToTail(arcEE1);
                ee_join.AddToTail(lineEE_12);
                ee_join.AddToTail(lineEE_24);
                ee_join.AddToTail(lineEE_43);
                ee_join.AddToTail(arcEE2);
                Rendering.DrawGeometryPrimitive(engine, ee_join);

                // FF1 to FF4 form a shape 35.5–54.5% wide at 42% of height, widening to 33–57% at
                // 74%. The pairs are mirrored about 45% of width.
                Point2D lineFF1 = new Point2D();
                Point2D lineFF2 = new Point2D();
                Point2D lineFF3 = new Point2D();
                Point2D lineFF4 = new Point2D();

                lineFF1.X = ptTR.X + (width * (35.5 / 100));
                lineFF1.Y = ptTR.Y + (height * (42.0 / 100));

                lineFF2.X = ptTR.X + (width * (33.0 / 100));
                lineFF2.Y = ptTR.Y + (height * (74.0 / 100));

                lineFF3.X = ptTR.X + (width * (57.0 / 100));
                lineFF3.Y = ptTR.Y + (height * (74.0 / 100));

                lineFF4.X = ptTR.X + (width * (54.5 / 100));
                lineFF4.Y = ptTR.Y + (height * (42.0 / 100));

                // Both rectangles are width/9 wide and run from 40% to about 46.7% of height. The
                // first spans 35–46.1% of width, and the second spans 43.9–55.0%. Both arcs take a
                // negative last argument.
                Arc arcBB2 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (35.0 / 100)), BoundingRectangle.Top + (height * (40.0 / 100)), width / 9, height / 15), 270, -70);
                Arc arcAV1 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (43.9 / 100)), BoundingRectangle.Top + (height * (40.0 / 100)), width / 9, height / 15), 340, -60);

                Line lineFF1_GG1 = new Line(lineFF1, lineFF2);
                Line lineFF2_GG2 = new Line(lineFF2, lineFF3);
                Line lineFF3_GG3 = new Line(lineFF3, lineFF4);

                // Closed path: arc, the three FF segments, then the second arc, closed back to its
                // start and stroked without a fill.
                Polyspline f_g_join = new Polyspline();
                f_g_join.AddToTail(arcBB2);
                f_g_join.AddToTail(lineFF1_GG1);
                f_g_join.AddToTail(lineFF2_GG2);
                f_g_join.AddToTail(lineFF3_GG3);
                f_g_join.AddToTail(arcAV1);
                f_g_join.CloseFigure();

                Rendering.DrawGeometryPrimitive(engine, f_g_join);

                // GG1 to GG4 form a closed rectangle 37–53% wide and 36.5–40% high. Its 40% edge
                // is level with the top of the two arc rectangles above.
                Point2D lineGG1 = new Point2D();
                Point2D lineGG2 = new Point2D();
                Point2D lineGG3 = new Point2D();
                Point2D lineGG4 = new Point2D();

                lineGG1.X = ptTR.X + (width * (37.0 / 100));
                lineGG1.Y = ptTR.Y + (height * (36.5 / 100));

                lineGG2.X = ptTR.X + (width * (53.0 / 100));
                lineGG2.Y = ptTR.Y + (height * (36.5 / 100));

                lineGG3.X = ptTR.X + (width * (53.0 / 100));
                lineGG3.Y = ptTR.Y + (height * (40.0 / 100));

                lineGG4.X = ptTR.X + (width * (37.0 / 100));
                lineGG4.Y = ptTR.Y + (height * (40.0 / 100));

                Line lineGG12 = new Line(lineGG1, lineGG2);
                Line lineGG23 = new Line(lineGG2, lineGG3);
                Line lineGG34 = new Line(lineGG3, lineGG4);
                Line lineGG41 = new Line(lineGG4, lineGG1);

                Polyspline tieRectSP = new Polyspline();
                tieRectSP.AddToTail(lineGG12);
                tieRectSP.AddToTail(lineGG23);
                tieRectSP.AddToTail(lineGG34);
                tieRectSP.AddToTail(lineGG41);
                tieRectSP.CloseFigure();

                // TB1 and TB2 sit at 35% of height, just above the GG rectangle. TB3 and TB4 form
                // a crossbar at 23.5%, just below the DD box's 22% edge.
                Point2D lineTB1 = new Point2D();
                Point2D lineTB2 = new Point2D();
                Point2D lineTB3 = new Point2D();
                Point2D lineTB4 = new Point2D();

                lineTB1.X = ptTR.X + (width * (38.2 / 100));
                lineTB1.Y = ptTR.Y + (height * (35.0 / 100));

                lineTB2.X = ptTR.X + (width * (52.0 / 100));
                lineTB2.Y = ptTR.Y + (height * (35.0 / 100));

                lineTB3.X = ptTR.X + (width * (38.0 / 100));
                lineTB3.Y = ptTR.Y + (height * (23.5 / 100));

                lineTB4.X = ptTR.X + (width * (52.0 / 100));
                lineTB4.Y = ptTR.Y + (height * (23.5 / 100));

                // The two ties start from DD4 (38.5%, 12%) and DD8 (51.5%, 12%) and run down to
                // TB1 and TB2 at 35%. The DD points must therefore be assigned before this line.
                Line lineFF1Tie = new Line(lineDD4, lineTB1);
                Line lineGG1Tie = new Line(lineDD8, lineTB2);
                Line lineFF2Tie = new Line(lineTB3, lineTB4);

                // Both rectangles are width/12 ≈ 8.33% wide, from 31.5% to about 37.1% of height.
                // The first reaches 29.95 + 8.33 ≈ 38.3% of width, near TB1 at 38.2%. The second
                // starts at 51.9%, near TB2 at 52%.
                Arc arcDE = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (29.95 / 100)), BoundingRectangle.Top + (height * (31.5 / 100)), width / 12, height / 18), 5, 38);
                Arc arcDZ = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (51.9 / 100)), BoundingRectangle.Top + (height * (31.5 / 100)), width / 12, height / 18), 187, -47);

                // Every piece of this group is stroked separately, with no fill and no joining
                // into one path.
                Rendering.DrawGeometryPrimitive(engine, lineFF1Tie);
                Rendering.DrawGeometryPrimitive(engine, lineGG1Tie);
                Rendering.DrawGeometryPrimitive(engine, lineFF2Tie);
                Rendering.DrawGeometryPrimitive(engine, arcDE);
                Rendering.DrawGeometryPrimitive(engine, arcDZ);
                Rendering.DrawGeometryPrimitive(engine, tieRectSP);

                // Positions come only from the assignments below, not from the variable names. The
                // points run from 15% of width at 91% of height up to the left side at 5% of width
                // and 38% of height.
                Point2D ptEC15 = new Point2D();
                Point2D ptEE18 = new Point2D();
                Point2D pt6018 = new Point2D();
                Point2D pt6218 = new Point2D();
                Point2D pt1036 = new Point2D();
                Point2D pt1038 = new Point2D();
                Point2D pt0538 = new Point2D();

                ptEC15.X = ptTR.X + (width * (15.0 / 100));
                ptEC15.Y = ptTR.Y + (height * (91.0 / 100));

                ptEE18.X = ptTR.X + (width * (18.5 / 100));
                ptEE18.Y = ptTR.Y + (height * (75.0 / 100));

                pt6018.X = ptTR.X + (width * (24.0 / 100));
                pt6018.Y = ptTR.Y + (height * (63.0 / 100));

                pt6218.X = ptTR.X + (width * (13.0 / 100));
                pt6218.Y = ptTR.Y + (height * (36.0 / 100));

                pt1036.X = ptTR.X + (width * (10.0 / 100));
                pt1036.Y = ptTR.Y + (height * (36.0 / 100));

                pt1038.X = ptTR.X + (width * (10.0 / 100));
                pt1038.Y = ptTR.Y + (height * (38.0 / 100));

                pt0538.X = ptTR.X + (width * (5.0 / 100));
                pt0538.Y = ptTR.Y + (height * (38.0 / 100));

                Line linePB15 = new Line(ptEC15, ptEE18);
                Line linePB26 = new Line(pt6018, pt6218);
                Line linePB36 = new Line(pt6218, pt1036);
                Line linePB36_1 = new Line(pt1036, pt1038);
                Line linePB38 = new Line(pt1038, pt0538);

                // Two arcs, each width/15 ≈ 6.67% wide and height/12 ≈ 8.33% tall, placed at 70%
                // and 62% of height between EE18 at 75% and pt6018 at 63%.
                Arc arcD18 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (18.7 / 100)), BoundingRectangle.Top + (height * (70.0 / 100)), width / 15, height / 12), 185, 80);
                Arc arcD18_1 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (18.2 / 100)), BoundingRectangle.Top + (height * (62.0 / 100)), width / 15, height / 12), 60, -100);

                // Open path: a line, two arcs, then four lines ending at (5%, 38%), 2% of height
                // short of the outline's X point at (5%, 40%). It is stroked only.
                Polyspline joinDD = new Polyspline();
                joinDD.AddToTail(linePB15);
                joinDD.AddToTail(arcD18);
                joinDD.AddToTail(arcD18_1);
                joinDD.AddToTail(linePB26);
                joinDD.AddToTail(linePB36);
                joinDD.AddToTail(linePB36_1);
                joinDD.AddToTail(linePB38);
                Rendering.DrawGeometryPrimitive(engine, joinDD);

                // pt6218 is shared with joinDD. This short path leaves from it to (33%, 33%) and
                // then follows an arc whose rectangle starts at 30% of width.
                Point2D pt3333 = new Point2D();
                pt3333.X = ptTR.X + (width * (33.0 / 100));
                pt3333.Y = ptTR.Y + (height * (33.0 / 100));

                Line lineBB18 = new Line(pt6218, pt3333);
                Arc arc2_z = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (30.0 / 100)), BoundingRectangle.Top + (height * (32.8 / 100)), width / 12, height / 10), 262, 60);
                Polyspline joinBB18 = new Polyspline();
                joinBB18.AddToTail(lineBB18);
                joinBB18.AddToTail(arc2_z);
                Rendering.DrawGeometryPrimitive(engine, joinBB18);

                // The right-hand counterpart of the joinDD group. Its later points mirror joinDD's
                // tail about 45% of width: EP at 77% against 13%, EQ and ES at 80% against 10%, ET
                // at 85% against 5%, at the same heights.
                Point2D ptEH850 = new Point2D();
                Point2D ptFJ7470 = new Point2D();
                Point2D ptEK5450 = new Point2D();
                Point2D ptAO54 = new Point2D();
                Point2D ptEN5479 = new Point2D();
                Point2D ptEN7079 = new Point2D();

                ptEH850.X = ptTR.X + (width * (81.0 / 100));
                ptEH850.Y = ptTR.Y + (height * (85.0 / 100));

                ptFJ7470.X = ptTR.X + (width * (74.0 / 100));
                ptFJ7470.Y = ptTR.Y + (height * (85.0 / 100));

                ptEK5450.X = ptTR.X + (width * (70.0 / 100));
                ptEK5450.Y = ptTR.Y + (height * (82.0 / 100));

                ptAO54.X = ptTR.X + (width * (54.0 / 100));
                ptAO54.Y = ptTR.Y + (height * (82.0 / 100));

                ptEN5479.X = ptTR.X + (width * (54.0 / 100));
                ptEN5479.Y = ptTR.Y + (height * (79.0 / 100));

                ptEN7079.X = ptTR.X + (width * (70.0 / 100));
                ptEN7079.Y = ptTR.Y + (height * (79.0 / 100));

                // arcBC70's rectangle runs from 61% to about 70.1% of width (width/11), beside
                // EN7079 at 70%. It is height/6 ≈ 16.7% tall from 70% of height. arc2_C70's
                // rectangle starts at 65% of width and 65% of height, beside EO6566 at 65.5%, 66%.
                Arc arcBC70 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (61.0 / 100)), BoundingRectangle.Top + (height * (70.0 / 100)), width / 11, height / 6), 355, -70);
                Arc arc2_C70 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (65.0 / 100)), BoundingRectangle.Top + (height * (65.0 / 100)), width / 12, height / 18), 130, 70);

                Point2D ptEO6566 = new Point2D();
                Point2D ptEP7736 = new Point2D();
                Point2D ptEQ8036 = new Point2D();
                Point2D ptES8038 = new Point2D();
                Point2D ptET8538 = new Point2D();

                ptEO6566.X = ptTR.X + (width * (65.5 / 100));
                ptEO6566.Y = ptTR.Y + (height * (66.0 / 100));

                ptEP7736.X = ptTR.X + (width * (77.0 / 100));
                ptEP7736.Y = ptTR.Y + (height * (36.0 / 100));

                ptEQ8036.X = ptTR.X + (width * (80.0 / 100));
                ptEQ8036.Y = ptTR.Y + (height * (36.0 / 100));

                ptES8038.X = ptTR.X + (width * (80.0 / 100));
                ptES8038.Y = ptTR.Y + (height * (38.0 / 100));

                ptET8538.X = ptTR.X + (width * (85.0 / 100));
                ptET8538.Y = ptTR.Y + (height * (38.0 / 100));

                Line line19818_19818 = new Line(ptEH850, ptFJ7470);
                Line line19818_19845 = new Line(ptFJ7470, ptEK5450);
                Line line19845_19446 = new Line(ptEK5450, ptAO54);
                Line line19446_19479 = new Line(ptAO54, ptEN5479);
                Line line19479_19470 = new Line(ptEN5479, ptEN7079);

                Line line19464_198036 = new Line(ptEO6566, ptEP7736);
                Line lineEP_EQ = new Line(ptEP7736, ptEQ8036);
                Line lineEQ_ES = new Line(ptEQ8036, ptES8038);
                Line lineES_ET = new Line(ptES8038, ptET8538);

                // Appended in drawing order: five lines, two arcs, then four lines ending at (85%,
                // 38%). It is not closed and is stroked only.
                Polyspline joinSplines_EI64_to_21821 = new Polyspline();
                joinSplines_EI64_to_21821.AddToTail(line19818_19818);
                joinSplines_EI64_to_21821.AddToTail(line19818_19845);
                joinSplines_EI64_to_21821.AddToTail(line19845_19446);
                joinSplines_EI64_to_21821.AddToTail(line19446_19479);
                joinSplines_EI64_to_21821.AddToTail(line19479_19470);
                joinSplines_EI64_to_21821.AddToTail(arcBC70);
                joinSplines_EI64_to_21821.AddToTail(arc2_C70);
                joinSplines_EI64_to_21821.AddToTail(line19464_198036);
                joinSplines_EI64_to_21821.AddToTail(lineEP_EQ);
                joinSplines_EI64_to_21821.AddToTail(lineEQ_ES);
                joinSplines_EI64_to_21821.AddToTail(lineES_ET);

                Rendering.DrawGeometryPrimitive(engine, joinSplines_EI64_to_21821);

                // Counterpart of joinBB18. It goes from EP7736 at 77% to (58%, 33%), against 13%
                // to 33% on the left, and then follows an arc whose rectangle starts at 52% of
                // width.
                Point2D ptER5833 = new Point2D();
                ptER5833.X = ptTR.X + (width * (58.0 / 100));
                ptER5833.Y = ptTR.Y + (height * (33.0 / 100));

                Line linePB6432 = new Line(ptEP7736, ptER5833);
                Arc arc2_C22 = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (52.0 / 100)), BoundingRectangle.Top + (height * (32.8 / 100)), width / 12, height / 10), 277, -61);

                Polyspline joinLine_spline = new Polyspline();
                joinLine_spline.AddToTail(linePB6432);
                joinLine_spline.AddToTail(arc2_C22);
                Rendering.DrawGeometryPrimitive(engine, joinLine_spline);

                // Eleven left-side points stepping between 26% and 37.5% of width, from 83% of
                // height up to 42%.
                Point2D ptL1 = new Point2D();
                Point2D ptL2 = new Point2D();
                Point2D ptL3 = new Point2D();
                Point2D ptL4 = new Point2D();
                Point2D ptL5 = new Point2D();
                Point2D ptL6 = new Point2D();
                Point2D ptL7 = new Point2D();
                Point2D ptL8 = new Point2D();
                Point2D ptL9 = new Point2D();
                Point2D ptL10 = new Point2D();
                Point2D ptL11 = new Point2D();

                ptL1.X = ptTR.X + (width * (37.5 / 100));
                ptL1.Y = ptTR.Y + (height * (83.0 / 100));

                ptL2.X = ptTR.X + (width * (35.0 / 100));
                ptL2.Y = ptTR.Y + (height * (83.0 / 100));

                ptL3.X = ptTR.X + (width * (35.0 / 100));
                ptL3.Y = ptTR.Y + (height * (81.0 / 100));

                ptL4.X = ptTR.X + (width * (28.0 / 100));
                ptL4.Y = ptTR.Y + (height * (81.0 / 100));

                ptL5.X = ptTR.X + (width * (28.0 / 100));
                ptL5.Y = ptTR.Y + (height * (78.0 / 100));

                ptL6.X = ptTR.X + (width * (31.0 / 100));
                ptL6.Y = ptTR.Y + (height * (78.0 / 100));

                ptL7.X = ptTR.X + (width * (31.0 / 100));
                ptL7.Y = ptTR.Y + (height * (76.0 / 100));

                ptL8.X = ptTR.X + (width * (26.0 / 100));
                ptL8.Y = ptTR.Y + (height * (76.0 / 100));

                ptL9.X = ptTR.X + (width * (26.0 / 100));
                ptL9.Y = ptTR.Y + (height * (71.0 / 100));

                ptL10.X = ptTR.X + (width * (29.0 / 100));
                ptL10.Y = ptTR.Y + (height * (66.0 / 100));

                ptL11.X = ptTR.X + (width * (32.0 / 100));
                ptL11.Y = ptTR.Y + (height * (42.0 / 100));

                // The rectangle spans 32.2% to about 40.5% of width and 36.5% to 46.5% of height
                // (width/12 by height/10). It is appended after the last line at L11 (32%, 42%).
                Arc arcL = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (32.2 / 100)), BoundingRectangle.Top + (height * (36.5 / 100)), width / 12, height / 10), 185, 95);

                Line lineL1 = new Line(ptL1, ptL2);
                Line lineL2 = new Line(ptL2, ptL3);
                Line lineL3 = new Line(ptL3, ptL4);
                Line lineL4 = new Line(ptL4, ptL5);
                Line lineL5 = new Line(ptL5, ptL6);
                Line lineL6 = new Line(ptL6, ptL7);
                Line lineL7 = new Line(ptL7, ptL8);
                Line lineL8 = new Line(ptL8, ptL9);
                Line lineL9 = new Line(ptL9, ptL10);
                Line lineL10 = new Line(ptL10, ptL11);

                // Open stepped path L1→L11 followed by the arc, stroked only.
                Polyspline leftLinerSP = new Polyspline();
                leftLinerSP.AddToTail(lineL1);
                leftLinerSP.AddToTail(lineL2);
                leftLinerSP.AddToTail(lineL3);
                leftLinerSP.AddToTail(lineL4);
                leftLinerSP.AddToTail(lineL5);
                leftLinerSP.AddToTail(lineL6);
                leftLinerSP.AddToTail(lineL7);
                leftLinerSP.AddToTail(lineL8);
                leftLinerSP.AddToTail(lineL9);
                leftLinerSP.AddToTail(lineL10);
                leftLinerSP.AddToTail(arcL);
                Rendering.DrawGeometryPrimitive(engine, leftLinerSP);

                // The right side uses its own eight points, from 61% of width at 79% of height up
                // to 58.5% at 42%. These points are not a mirror of the left set.
                Point2D ptR1 = new Point2D();
                Point2D ptR2 = new Point2D();
                Point2D ptR3 = new Point2D();
                Point2D ptR4 = new Point2D();
                Point2D ptR5 = new Point2D();
                Point2D ptR6 = new Point2D();
                Point2D ptR7 = new Point2D();
                Point2D ptR8 = new Point2D();

                ptR1.X = ptTR.X + (width * (61.0 / 100));
                ptR1.Y = ptTR.Y + (height * (79.0 / 100));

                ptR2.X = ptTR.X + (width * (61.0 / 100));
                ptR2.Y = ptTR.Y + (height * (78.0 / 100));

                ptR3.X = ptTR.X + (width * (59.0 / 100));
                ptR3.Y = ptTR.Y + (height * (78.0 / 100));

                ptR4.X = ptTR.X + (width * (59.0 / 100));
                ptR4.Y = ptTR.Y + (height * (76.0 / 100));

                ptR5.X = ptTR.X + (width * (63.0 / 100));
                ptR5.Y = ptTR.Y + (height * (76.0 / 100));

                ptR6.X = ptTR.X + (width * (63.0 / 100));
                ptR6.Y = ptTR.Y + (height * (71.0 / 100));

                ptR7.X = ptTR.X + (width * (61.0 / 100));
                ptR7.Y = ptTR.Y + (height * (66.0 / 100));

                ptR8.X = ptTR.X + (width * (58.5 / 100));
                ptR8.Y = ptTR.Y + (height * (42.0 / 100));

                // The rectangle spans 50.1% to about 58.4% of width, ending beside R8 at 58.5%.
                Arc arcR = new Arc(new Rectangle2D(BoundingRectangle.Left + (width * (50.1 / 100)), BoundingRectangle.Top + (height * (36.5 / 100)), width / 12, height / 10), 0, -100);

                Line lineR1 = new Line(ptR1, ptR2);
                Line lineR2 = new Line(ptR2, ptR3);
                Line lineR3 = new Line(ptR3, ptR4);
                Line lineR4 = new Line(ptR4, ptR5);
                Line lineR5 = new Line(ptR5, ptR6);
                Line lineR6 = new Line(ptR6, ptR7);
                Line lineR7 = new Line(ptR7, ptR8);

                Polyspline rightLinerSP = new Polyspline();
                rightLinerSP.AddToTail(lineR1);
                rightLinerSP.AddToTail(lineR2);
                rightLinerSP.AddToTail(lineR3);
                rightLinerSP.AddToTail(lineR4);
                rightLinerSP.AddToTail(lineR5);
                rightLinerSP.AddToTail(lineR6);
                rightLinerSP.AddToTail(lineR7);
                rightLinerSP.AddToTail(arcR);
                Rendering.DrawGeometryPrimitive(engine, rightLinerSP);

                // Four connectors from FF1 and FF4 out to the liner paths. They need lineFF1,
                // lineFF4, ptL7, ptL11, ptR4 and ptR8 assigned above. With 2 m, lineX1 runs from
                // (0.71 m, 0.84 m) to (0.62 m, 1.52 m).
                Line lineX1 = new Line(lineFF1, ptL7);
                Line lineX2 = new Line(lineFF4, ptR4);
                Line lineX3 = new Line(lineFF1, ptL11);
                Line lineX4 = new Line(lineFF4, ptR8);

                Rendering.DrawGeometryPrimitive(engine, lineX1);
                Rendering.DrawGeometryPrimitive(engine, lineX2);
                Rendering.DrawGeometryPrimitive(engine, lineX3);
                Rendering.DrawGeometryPrimitive(engine, lineX4);

                // Hands the element's own Style back to the engine while symbolStyle is still
                // alive, just before the using block disposes it.
                engine.Graphics.SetStyle(Style);
            }
        }
        /// <summary>
        /// Places connection points once the element joins a document.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            // Base first, so whatever it sets up for the document exists before the points are
            // placed.
            base.OnAddToDiagram(document);
            // Offsets are set before coloring, so ColorAllConnectionPoints runs on points that are
            // already placed.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #endregion
        #endregion
        #region Properties
        #region Appearance
        #endregion
        #region Behavior

        #endregion
        #region Measurement

        #endregion
        #region Miscellaneous
        #endregion
        #region Read-Only
        #endregion
        #region Process
        #endregion
        #region Text
        #endregion
        #endregion
        #region Constants and Fields
        #endregion

        #region ProcessProperties

        /// <summary>
        /// Hidden from property browsers through System.ComponentModel. The getter returns a
        /// constant.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Gyratory Crusher"; }
        }

        /// <summary>
        /// Same constant as FriendlyProcessName, also hidden from property browsers.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Gyratory Crusher"; }
        }

        /// <summary>
        /// Constant equipment code, hidden from property browsers.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "CRG"; }
        }

        /// <summary>
        /// Sets position type and offset for the Inlet and Outlet points and tags the outlet's
        /// product. Without an Inlet point it changes nothing, not even an existing Outlet.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                // In block mode the block-specific placement runs instead, and the method returns
                // before any offsets or the Outlet product below are set.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                // One Point2D is filled in for Inlet and then overwritten for Outlet.
                Point2D pos = new Point2D();
                // This repeats the outer check, so it is always true at this point.
                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // X is minus a quarter of the rectangle's width. With 2 m, (2 − 0) × 0.25
                    // gives -0.5 m.
                    pos.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .25;
                    // Top minus Top, so Y is always zero.
                    pos.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                    // Inlet is positioned relative to the element's center, with the offset
                    // applied from there.
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Center;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(pos);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    // Same X as the inlet: -0.25 × width, which is -0.5 m for a 2 m rectangle.
                    pos.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .25;
                    // Multiplied by zero, so Y is zero whatever the height.
                    pos.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0;
                    // Unlike the inlet, the outlet uses the LeftEdge position type with the same
                    // offset values.
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.LeftEdge;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(pos);
                    // Tags the outlet with a fixed product name. This runs only on the non-block
                    // branch.
                    this.ConnectionPoints["Outlet"].Product = "Gyratory Crusher Product";
                }
            }
        }
        #endregion

    }
}
