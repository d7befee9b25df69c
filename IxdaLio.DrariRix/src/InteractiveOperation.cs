/*
 * Values for IDiagramHost.CurrentInteractiveOperation: move, resize, rotate and control-point
 * drags, each with a copying variant, plus undo and redo. Custom is -1.
 */
namespace IxdaLio.DrariRix {
    /// <summary>
    /// Specifies the current interactive operation.
    /// </summary>
    public enum InteractiveOperation {

        Custom              = -1,

        None		        = 0, 

        Move			    = 1,

        Resize			    = 2, 

        Rotate			    = 3,

        MoveControlPoint    = 4, 

        MoveAndCopy		    = 5,

        ResizeAndCopy	    = 6,

        RotateAndCopy       = 7,

        Undo                = 8,

        Redo                = 9,

    }
}
