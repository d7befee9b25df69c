using System;
using System.Collections;


namespace IxdaLio.DrariRix
{
    /// <summary>A shape frame.</summary>
#pragma warning restore 1591
    public class ShapeFrame
    {
        /// <summary>The shape primitive array.</summary>
#pragma warning restore 1591
        ArrayList framePrimitives;

        /// <summary>Whether the frame is visible.</summary>
#pragma warning restore 1591
        Boolean frameVisible;


        /// <summary>Constructor.</summary>
#pragma warning restore 1591
        protected ShapeFrame()
        {
            this.framePrimitives = new ArrayList();

            // Defaults.
            //
            this.frameVisible = true;
        }

        /// <summary>Constructor.</summary>
        /// 
        /// <param name="visible"> The visible flag.</param>
#pragma warning restore 1591
        public ShapeFrame(Boolean visible)
        {
            this.framePrimitives = new ArrayList();

            // Set the visible.
            //
            this.frameVisible = visible;
        }

        /// <summary>Initializes the frame.</summary>
        /// 
        /// <param name="shape">  The shape the frame uses.</param>
        /// <param name="prefix"> The name prefix of the frame primitives.</param>
#pragma warning restore 1591
        public Int32 Init(Shape shape,
                          String prefix)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape");
            }

            // Clear the current array.
            //
            this.framePrimitives.Clear();

            // Add the primitives whose names start with the prefix.
            //
            foreach (ShapePrimitive primitive in shape.Primitives)
            {
                // Check the name.
                //
                if (primitive.Name.StartsWith(prefix))
                {
                    // Only primitives whose name starts with the prefix are kept; an empty prefix
                    // matches every primitive.
                    this.framePrimitives.Add(primitive);

                    // Set the visible.
                    //
                    primitive.Visible = this.Visible;
                }
            }

            // Get the count.
            //
            return this.framePrimitives.Count;
        }
        /// <summary>Whether the frame is visible.</summary>
#pragma warning restore 1591
        public Boolean Visible
        {
            get
            {
                return this.frameVisible;
            }

            set
            {
                // Go through the primitives.
                //
                if (this.frameVisible != value)
                {
                    foreach (ShapePrimitive primitive in this.framePrimitives)
                    {
                        // Set the visible.
                        //
                        primitive.Visible = value;
                    }

                    // The flag is stored after the loop, so a primitive that throws leaves the
                    // frame reporting its old state.
                    this.frameVisible = value;
                }
            }
        }
    }
}
