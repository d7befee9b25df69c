using System;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix {
   /// <summary>
   /// Event arguments for transferring between the tree builder and the caller information of a continue condition.
   /// </summary>
   public class ContinueTreeLayoutEventArgs: System.EventArgs {
      /// <summary>
      /// A flag that signals the tree builder to continue or cancel the operation.
      /// </summary>
      public bool Continue;

      /// <summary>
      /// The visited node of the tree builder when the event was generated.
      /// </summary>
      public readonly Generator.TreeNode Node;

      /// <summary>
      /// Constructor.
      /// </summary>
      private ContinueTreeLayoutEventArgs() {
         // The private constructor stops creation without a node, so the public constructor's
         // non-null guarantee for Node holds.
         this.Node = null;
         this.Continue = false;
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="node">The visited node of the tree builder when the event was generated.</param>
      /// <param name="defaultContinueMode">Initial value of the continue flag.</param>
      /// <exception cref="T:System.ArgumentNullException">node cannot be null.</exception>
      public ContinueTreeLayoutEventArgs(Generator.TreeNode node, bool defaultContinueMode) {
         // Node is readonly and checked here, so handlers can use it without a null test.
         if (node==null) throw new ArgumentNullException("node");
         this.Node = node;
         // Handlers change Continue to steer the builder; its initial value comes from the caller.
         this.Continue = defaultContinueMode;
      }
   }
}
