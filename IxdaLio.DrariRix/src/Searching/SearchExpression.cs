namespace IxdaLio.DrariRix.Searching
{
    #region Namespace imports
    using System;
    using System.ComponentModel;

    using IxdaLio.Serialization;
    #endregion

    /// <summary>
    /// A condition that diagram objects are matched against when the object model is searched.
    /// </summary>
    public abstract class SearchExpression : ICloneable, IInlineSerialization {
        private bool deserializing;

        /// <summary>Constructs a search expression.</summary>
        protected SearchExpression() { }

        /// <summary>Constructor.</summary>
        [ Description("Constructor.") ]
        protected SearchExpression(StructuredDeserializationArchive archive) { }

        /// <summary>An expression that matches objects matching both this and the given expression.</summary>
        public SearchExpression And(SearchExpression operand) {
            return new CompositeSearchExpression(this, operand, LogicalOperator.And);
        }

        /// <summary>Returns whether the search can be applied to objects of the given type.</summary>
        public abstract bool CanApplyToType(Type type);

        /// <summary>Clones the object.</summary>
        public abstract object Clone();

        /// <summary>Returns whether the object matches the expression.</summary>
        public abstract bool Match(BaseObject obj);

        /// <summary>Deserializes the object using the given archive.</summary>
        [ Description("Deserializes the object using the given archive.") ]
        public virtual void Deserialize(StructuredDeserializationArchive archive) {
            archive.ReadVersion(1, 0, 0, 0);
        }

        /// <summary>Serializes the object using the given archive.</summary>
        [ Description("Serializes the object using the given archive.") ]
        public virtual void Serialize(StructuredSerializationArchive archive) {
            archive.WriteVersion(1, 0, 0, 0);
        }

        /// <summary>The deserializing flag for the object.</summary>
        [ Browsable(false) ]
        public bool Deserializing {
            get { return deserializing; }
            set { deserializing = value; }
        }
    }
}
