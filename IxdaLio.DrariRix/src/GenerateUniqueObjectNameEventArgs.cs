/*
 * Event data that holds a name and target and parent objects in readonly fields, set once by the
 * public constructor, which takes target before parent; the parameterless constructor is private.
 */
using System;

namespace IxdaLio.DrariRix {
    /// <summary>
    /// Summary description for GenerateUniqueObjectNameEventArgs.
    /// </summary>
    public class GenerateUniqueObjectNameEventArgs : EventArgs {
        public readonly string Name;
        public readonly BaseObject Parent;
        public readonly BaseObject Target;

        private GenerateUniqueObjectNameEventArgs() {}

        public GenerateUniqueObjectNameEventArgs( string name, BaseObject target, BaseObject parent ) {
            Name = name;
            Target = target;
            Parent = parent;
        }
    }
}
