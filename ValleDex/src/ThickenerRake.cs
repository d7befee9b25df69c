/*
 * Defines a steady-state thickener rake tag element whose one setting, the rake angle, is saved,
 * cloned, and editable through a property. The same angle sets the slope of the two rake arms in
 * the drawn symbol. In the standard drawing mode, DrawShape first draws the symbol: a centre
 * shaft, two mirrored arms, and a small fixed-size motor outline at the top. It then runs the base
 * drawing. After a size or position change, a size held in Display units is switched to Inch.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
   [CustomElementType("ThickenerRake", "Jordan Vale", "Steady State")]
   [TypeConverter(typeof(CycadElementTypeConverter))]
   public class ThickenerRake : PFDLibTagBase
   {
      public ThickenerRake()
      {
         // Default footprint is 3 inches wide by 1.5 inches high.
         this.Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Inch), new MeasurementUnit(1.5, MeasurementUnitType.Inch));
      }

      [Description("Constructor.")]
      protected ThickenerRake(StructuredDeserializationArchive archive)
         : base(archive)
      {
      }

      #region Serialization

      [Description("Serializes the object info part for the element.")]
      protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
      {
         base.SerializeObjectInfo(archive);
         // Only the rake angle follows this tag, and DeserializeObjectInfo reads it back in the
         // same position.
         archive.WriteVersion(2, 0, 0, 7);
         archive.Write(angleRake);
      }

      [Description("Deserializes the object info part for the element.")]
      protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
      {
         base.DeserializeObjectInfo(archive);
         // The returned version is not used.
         int version = archive.ReadVersion(2, 0, 0, 7);
         angleRake = archive.ReadDouble();
      }

      #endregion

      protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
      {
         base.CloneInternals(shallowCopy, resetNontransferableData);

         // Copies to an object that is not a ThickenerRake get base internals only.
         if (!(shallowCopy is ThickenerRake))
            return;

         (shallowCopy as ThickenerRake).RakeAngle = this.angleRake;
      }

      #region Properties
      /// <summary>
      /// Defaults to 0.3. DrawSymbol uses it as rise per unit of horizontal run for the rake arms.
      /// </summary>
      [Category("Equipment")]
      [CycadElement]
      public double RakeAngle
      {
         get { return angleRake; }
         set
         {
            if (angleRake != value)
            {
               this.RaisePropertyChangingEvent("RakeAngle");
               angleRake = value;
               this.RaisePropertyChangedEvent("RakeAngle");
            }
         }
      }
      #endregion

      #region Members
      /// <summary>rake angle.</summary>
      private double angleRake = 0.3;
      #endregion

      #region Drawing
      protected override void DrawShape(IRenderEngine engine)
      {
         // The symbol is drawn only in Standard selection, and it is issued before the base
         // drawing.
         if (this.DrawingSelection == eDrawingSelection.Standard)
            DrawSymbol(engine);
         base.DrawShape(engine);
      }
      private void DrawSymbol(IRenderEngine engine)
      {
         // Of these corner points, only end.Y (the top edge) and the X midpoint of the two bottom
         // corners are used.
         Point2D end = new Point2D();
         end.Y = this.BoundingRectangle.Top;
         end.X = this.BoundingRectangle.Right;

         Point2D start2 = new Point2D();
         start2.Y = this.BoundingRectangle.Bottom;
         start2.X = this.BoundingRectangle.Left;

         Point2D end2 = new Point2D();
         end2.Y = this.BoundingRectangle.Bottom;
         end2.X = this.BoundingRectangle.Right;

         // Step is a tenth of the height; at the default 1.5 inch height it is 0.15 inch.
         MeasurementUnit smallStep = this.BoundingRectangle.Height / 10;

         Point2D Point1 = new Point2D();
         Point2D Point2 = new Point2D();

         Point2D shaftFoot = new Point2D();
         shaftFoot.X = this.BoundingRectangle.Center.X;
         shaftFoot.Y = (this.BoundingRectangle.Bottom - smallStep);

         Point2D shaftTop = new Point2D();
         // The midpoint of the bottom corners is the same X as the rectangle centre.
         shaftTop.X = ((start2.X + end2.X) / 2);
         shaftTop.Y = end.Y;

         Point1.X = shaftFoot.X;
         Point1.Y = shaftFoot.Y;
         Point2.X = (this.BoundingRectangle.Right - 2 * smallStep);
         // The arm tip sits two steps in from the right edge, offset in Y by angle × run from the
         // foot. For example, with left 0, right 3 and height 1.5, the step is 0.15, the tip X is
         // 2.7, the run is 1.2, and the tip Y is the foot Y minus 0.36.
         Point2.Y = shaftFoot.Y - (this.angleRake * ((BoundingRectangle.Right - (2 * smallStep)) - shaftFoot.X));


         Rendering.DrawLine(engine, Point1, Point2);
         Point1.X = shaftFoot.X;
         Point1.Y = shaftFoot.Y;
         Point2.X = (this.BoundingRectangle.Left + 2 * smallStep);
         // The left arm reuses the right arm's run, so both tips share one Y and mirror about the
         // shaft.
         Point2.Y = shaftFoot.Y - (this.angleRake * ((BoundingRectangle.Right - (2 * smallStep)) - shaftFoot.X));
         Rendering.DrawLine(engine, Point1, Point2);

         // The shaft runs from the top edge down to the foot, one step above the bottom.
         Rendering.DrawLine(engine, shaftTop, shaftFoot);
         this.DrawMotor(engine);
      }

      private void DrawMotor(IRenderEngine engine)
      {
         MeasurementUnit height = this.BoundingRectangle.Height;

         Point2D end2 = new Point2D();
         end2.Y = this.BoundingRectangle.Bottom;
         end2.X = this.BoundingRectangle.Right;

         Point2D topCentre = new Point2D();
         topCentre.X = this.BoundingRectangle.Center.X;
         topCentre.Y = this.BoundingRectangle.Top;

         Point2D start_point = new Point2D();
         Point2D end_point = new Point2D();

         // These fixed 0.03 inch units do not scale with the element, so the motor stays 0.18 inch
         // wide and 0.195 inch tall at any size.
         MeasurementUnit distw = new MeasurementUnit(0.03, MeasurementUnitType.Inch);
         MeasurementUnit disth = new MeasurementUnit(0.03, MeasurementUnitType.Inch);
         MeasurementUnit Y = topCentre.Y;

         // The six segments trace a closed outline clockwise: across the top, down the right side
         // 5 units, a bevel in to 6.5 units, across the bottom, a bevel out, and back up the left
         // side.
         start_point.X = topCentre.X - 3 * distw;
         start_point.Y = Y;
         end_point.X = topCentre.X + 3 * distw;
         end_point.Y = Y;

         IxdaLio.DrariRix.Geometry2D.Line Line1 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         start_point.X = topCentre.X + 3 * distw;
         start_point.Y = Y;
         end_point.X = topCentre.X + 3 * distw;
         end_point.Y = Y + 5 * disth;

         IxdaLio.DrariRix.Geometry2D.Line Line2 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         start_point.X = topCentre.X + 3 * distw;
         start_point.Y = Y + 5 * disth;
         end_point.X = topCentre.X + 2 * distw;
         end_point.Y = Y + 6.5 * disth;
         IxdaLio.DrariRix.Geometry2D.Line Line3 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         start_point.X = topCentre.X + 2 * distw;
         start_point.Y = Y + 6.5 * disth;
         end_point.X = topCentre.X - 2 * distw;
         end_point.Y = Y + 6.5 * disth;
         IxdaLio.DrariRix.Geometry2D.Line Line4 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         start_point.X = topCentre.X - 2 * distw;
         start_point.Y = Y + 6.5 * disth;
         end_point.X = topCentre.X - 3 * distw;
         end_point.Y = Y + 5 * disth;
         IxdaLio.DrariRix.Geometry2D.Line Line5 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         start_point.X = topCentre.X - 3 * distw;
         start_point.Y = Y + 5 * disth;
         end_point.X = topCentre.X - 3 * distw;
         end_point.Y = Y;
         IxdaLio.DrariRix.Geometry2D.Line Line6 = new IxdaLio.DrariRix.Geometry2D.Line(start_point, end_point);

         Polyspline polyspline = new Polyspline();

         polyspline.AddToTail(Line1);
         polyspline.AddToTail(Line2);
         polyspline.AddToTail(Line3);
         polyspline.AddToTail(Line4);
         polyspline.AddToTail(Line5);
         polyspline.AddToTail(Line6);
         // The outline is closed so that it can be filled.
         polyspline.CloseFigure();

         // Filling before stroking keeps the outline visible over the fill.
         Rendering.FillGeometryPrimitive(engine, polyspline);
         Rendering.DrawGeometryPrimitive(engine, polyspline);

         // Two cross bands are drawn at 1 and 5 units below the top.
         start_point.X = topCentre.X - 3 * distw;
         start_point.Y = Y + 1 * disth;
         end_point.X = topCentre.X + 3 * distw;
         end_point.Y = Y + 1 * disth;

         Rendering.DrawLine(engine, start_point, end_point);

         start_point.X = topCentre.X - 3 * distw;
         start_point.Y = Y + 5 * disth;
         end_point.X = topCentre.X + 3 * distw;
         end_point.Y = Y + 5 * disth;

         Rendering.DrawLine(engine, start_point, end_point);
         double scaleFactor = 0.15;
         start_point.X = topCentre.X;
         start_point.Y = Y + 6.5 * disth;
         end_point.X = topCentre.X;
         // The spindle ends 15% of the height above the bottom, which is 0.225 inch at the default
         // size, above where the shaft line reaches.
         end_point.Y = end2.Y - height * scaleFactor;

         Rendering.DrawLine(engine, start_point, end_point);
      }

      #endregion

      protected override void OnAddToDiagram(Document document)
      {
         base.OnAddToDiagram(document);
      }

      protected override void OnSizePositionChanged(EventArgs e)
      {
         base.OnSizePositionChanged(e);
         // Only a Display unit type is changed; sizes in any other unit are left as they are.
         if (this.Size.GetUnitType() == MeasurementUnitType.Display)
         {
            this.Size.SetUnitType(MeasurementUnitType.Inch);
         }
      }
   }
}
