using System.Windows.Forms;

using IxdaLio.ToolBox;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Dialog to add a <see cref="ElementLines"/> to the graph.
   /// </summary>
   internal class AddElementLinesDialog: AddPrimitiveElementDialog {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="collection">Collection of elements to add the <see cref="ElementLines"/> to.</param>
      public AddElementLinesDialog(ContainerElementCollection collection):base(collection) {
      }
      
      #region GetPrimaryProperties()
      /// <summary>
      /// Gets the primary properties to initialize the shape element with
      /// </summary>
      /// <returns>
      /// The set of primary properties.
      /// </returns>
      protected internal override ElementPrimaryProperties GetPrimaryProperties() {
         ElementPrimaryProperties primaryProperties = new ElementPrimaryProperties ();
         // The default line runs from the top-left to the bottom-right corner of the generated
         // rectangle. For a 0,0 to 100,50 box, the points are (0,0) and (100,50).
         Rectangle2D r = GenerateBoundingRectangle();
         Lines lines = new Lines ();
         lines.Add(new Point2D (r.Left,r.Top));
         lines.Add(new Point2D (r.Right, r.Bottom));
         // The key and type here must match the read in SetPrimaryProperties, or the lookup there
         // fails.
         primaryProperties["Lines", typeof(Lines)]  = lines;
         return primaryProperties;
      }
      #endregion

      #region SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
      /// <summary>
      /// Sets the primary properties, returning the element created
      /// </summary>
      /// <param name="primaryProperties">
      /// The primary properties.
      /// </param>
      /// <returns>
      /// The primitive element created from the primary properties.
      /// </returns>
      protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties) {
         // The entry written by GetPrimaryProperties, or by the user's edit of it, is read back
         // under the same name and type.
         Lines lines = (Lines)primaryProperties["Lines", typeof(Lines)];
         ElementLines element = new ElementLines ();
         // The Lines object is assigned directly as given, not rebuilt.
         element.InternalLines = lines;
         return element;
      }
      #endregion
   }
}
