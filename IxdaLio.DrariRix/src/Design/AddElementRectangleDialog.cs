/*
 * Supplies the rectangle variant of the primitive-element add dialog. GetPrimaryProperties fills
 * four MeasurementUnit fields (X, Y, Width and Height) from the base class's bounding rectangle.
 * SetPrimaryProperties reads the same four keys back to build an ElementRectangle, so both methods
 * must use identical key names.
 */
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design 
{
	internal class AddElementRectangleDialog : AddPrimitiveElementDialog 
	{
		public AddElementRectangleDialog(ContainerElementCollection collection) : base(collection) 
		{
		}

		internal protected override ElementPrimaryProperties GetPrimaryProperties() 
		{
		    // The names given here must match the keys used by the indexer writes below and by the
		    // reads in SetPrimaryProperties.
		    ElementPrimaryProperties tmpProperties = new ElementPrimaryProperties("X", "Y", "Width", "Height");
		    
		    Rectangle2D tmpBounding = GenerateBoundingRectangle();
		    
		    tmpProperties["X", typeof(MeasurementUnit)] = tmpBounding.X;
		    tmpProperties["Y", typeof(MeasurementUnit)] = tmpBounding.Y;
		    tmpProperties["Width", typeof(MeasurementUnit)] = tmpBounding.Width;
		    tmpProperties["Height", typeof(MeasurementUnit)] = tmpBounding.Height;
		    
		    return tmpProperties;		    
		}

		internal protected override Element SetPrimaryProperties(AddPrimitiveElementDialog.ElementPrimaryProperties primaryProperties) 
		{	       
            // Each cast requires the stored value to be a MeasurementUnit; a value of any other
            // type makes the cast throw.
            MeasurementUnit unitX = (MeasurementUnit) primaryProperties["X", typeof(MeasurementUnit)];
            MeasurementUnit unitY = (MeasurementUnit) primaryProperties["Y", typeof(MeasurementUnit)];
            MeasurementUnit unitWidth = (MeasurementUnit) primaryProperties["Width", typeof(MeasurementUnit)];
            MeasurementUnit unitHeight = (MeasurementUnit) primaryProperties["Height", typeof(MeasurementUnit)];     
	        
	        return new ElementRectangle(new Rectangle2D(unitX, unitY, unitWidth, unitHeight));           	    
	    }	   
	}
}
