/*
 * Defines three types. CustomPropBagItem has only private fields and an empty constructor.
 * CustomPropertyBag extends PropertyBag and, when mapping old hash codes for fixed-size bags,
 * checks a table shared by all instances before falling back to the base mapping.
 * ContinueSpringLayoutEventArgs carries the state of one spring layout iteration, and its Continue
 * field is the one value a handler can change.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
    public class CustomPropBagItem
    {
        
        private string domModelObjName;
        private string propertyName;
        private object objectReference;

        private Document currDocument;


        public CustomPropBagItem()
        {
        }

    }

    /// <summary>
    /// Provides the mechanism to support customized property values on the 
    /// DOM model.
    /// </summary>
    public class CustomPropertyBag : PropertyBag, System.ICloneable
    {
        #region Construction

        // Maps old property hash codes to their current values.
        private static Hashtable propertyHashMapping;

        [Description("Constructor.")]
        static CustomPropertyBag()
        {
            propertyHashMapping = new Hashtable();

            lock (propertyHashMapping)
            {
            }
        }

        public CustomPropertyBag() : base(true) {}

        [Description("Constructor.")]
        protected CustomPropertyBag(StructuredDeserializationArchive archive) : base(archive) { }

        /// <summary>
        /// The lookup runs under a lock on the static table because every bag instance shares it.
        /// </summary>
        [Description("Attempts to map a hash code from an old value to a new value for fixed size property bags.")]
        protected override int MapFixedSizeHashCode(int hashCode)
        {
            

            lock (propertyHashMapping)
            {
                //First see if there's a custom mapping
                if (propertyHashMapping.ContainsKey(hashCode))
                {
                    // Entries must use boxed int keys and values: a key of another numeric type
                    // never matches, and any other value type fails this cast.
                    return (int)propertyHashMapping[hashCode];
                }
                    
            }
            //Else use base mapping
            return base.MapFixedSizeHashCode(hashCode);
        }


        

        #endregion
    }


    /// <summary>
    /// Every field except Continue is read-only, so handlers receive the graph, node locations,
    /// forces and iteration count as given and answer through Continue.
    /// </summary>
    public class ContinueSpringLayoutEventArgs : System.EventArgs
    {
        public readonly Generator.Graph Graph;

        public readonly Hashtable NodesLocation;

        public readonly PointF OverallForces;

        public readonly Hashtable NodesForces;

        public readonly int IterationCount;

        public bool Continue;

        private ContinueSpringLayoutEventArgs()
        {
            Graph = null;
            NodesLocation = null;
            OverallForces = PointF.Empty;
            NodesForces = null;
            IterationCount = 0;
            Continue = false;
        }

        /// <summary>
        /// The graph and both tables must be non-null. OverallForces is a value and IterationCount
        /// is stored as given, so neither is checked.
        /// </summary>
        public ContinueSpringLayoutEventArgs(Generator.Graph graph, Hashtable nodesLocation, PointF overallForces, Hashtable nodesForces, int iterationCount, bool defaultContinueMode) 
        {
            if (graph == null)
            {
                throw new System.ArgumentNullException("graph");
            }
            if (nodesLocation == null)
            {
                throw new System.ArgumentNullException("nodesLocation");
            }
            if (nodesForces == null)
            {
                throw new System.ArgumentNullException("nodesForces");
            }

            Graph = graph;
            NodesLocation = nodesLocation;
            OverallForces = overallForces;
            NodesForces = nodesForces;
            IterationCount = iterationCount;
            // Continue starts from the caller's default, so it is kept unless a handler changes
            // it.
            Continue = defaultContinueMode;
        }
    }
}
