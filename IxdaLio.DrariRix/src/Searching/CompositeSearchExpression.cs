namespace IxdaLio.DrariRix.Searching
{
    using System;
    using System.ComponentModel;
    using IxdaLio.Serialization;

    /// <summary>
    /// Represents composite search expression - expression that combines both logical and comparison operator expressions.
    /// </summary>
    /// <remarks>
    /// If a class implements search expression interface it also must have default constructor (can have other constructors).
    /// </remarks>
    public sealed class CompositeSearchExpression : SearchExpression, ICloneable
    {
        /// <summary>
        /// Represents logical operator for this expression.
        /// </summary>
        private LogicalOperator logicalOperator;

        /// <summary>
        /// Represents 1st operand of logical operator combining the operands.
        /// </summary>
        private SearchExpression operand1;

        /// <summary>
        /// Represents 2nd operand of logical operator combining the operands.
        /// </summary>
        /// <remarks>
        /// This operand is null if logical operator is unary.
        /// </remarks>
        private SearchExpression operand2;
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSearchExpression"/> class.
        /// </summary>
        public CompositeSearchExpression()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private CompositeSearchExpression(StructuredDeserializationArchive archive)
            : base(archive)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSearchExpression"/> class with passed operand and unary logical operator.
        /// </summary>
        /// <param name="operand">The operand.</param>
        /// <param name="unaryOperator">The unary operator.</param>
        public CompositeSearchExpression(SearchExpression operand, LogicalOperator unaryOperator)
        {
            if (operand == null)
            {
                throw new ArgumentNullException("operand");
            }
            // Only Not is accepted as unary; operand2 stays null for it.
            if (unaryOperator != LogicalOperator.Not)
            {
                throw new NotSupportedException("Unknown unary logical operator. Only 'Not' operator is supported");
            }

            this.operand1 = operand;
            this.logicalOperator = unaryOperator;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSearchExpression"/> class with two passed operands and binary logical operator.
        /// </summary>
        /// <param name="operand1">The operand1.</param>
        /// <param name="operand2">The operand2.</param>
        /// <param name="binaryOperator">The binary operator.</param>
        public CompositeSearchExpression(SearchExpression operand1, SearchExpression operand2, LogicalOperator binaryOperator)
        {
            // The operator is checked before the operands, so passing Not fails even when both
            // operands are given.
            if (binaryOperator == LogicalOperator.Not)
            {
                throw new ArgumentException("Specified LogicalOperator.Not operator is unary logical operator, binary operator is required");
            }
            if (operand1 == null)
            {
                throw new ArgumentNullException("operand1");
            }
            if (operand2 == null)
            {
                throw new ArgumentNullException("operand2");
            }

            // For binary operators both operands are always non-null after construction.
            this.operand1 = operand1;
            this.operand2 = operand2;
            this.logicalOperator = binaryOperator;
        }

        /// <summary>
        /// Determines whether this instance [can apply to type] the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// <c>true</c> if this instance [can apply to type] the specified type; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This function is used for example by ScalarAcessor object to determine whether query is
        /// compatible with the scalar whose value we are testing. If the query cannot be applied to the
        /// value type then we do not need to evaluate this query on the specific listener.
        /// </remarks>
        public override bool CanApplyToType(Type type)
        {
            // A Not expression is checked only on its single operand. A binary one applies to a
            // type only when both operands do.
            if (this.logicalOperator == LogicalOperator.Not)
            {
                return this.operand1.CanApplyToType(type);
            }
            else
            {
                return (this.operand1.CanApplyToType(type) && this.operand2.CanApplyToType(type));
            }
        }

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override object Clone()
        {
            // Copies are built through the public constructors, so the operator and operand rules
            // are checked again on the copy.
            if (this.logicalOperator == LogicalOperator.Not)
            {
                return new CompositeSearchExpression((SearchExpression)this.operand1.Clone(), this.logicalOperator);
            }
            else
            {
                return new CompositeSearchExpression((SearchExpression)this.operand1.Clone(), (SearchExpression)this.operand2.Clone(), this.logicalOperator);
            }
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            // Field order must match Serialize: base data, version, operator as Int32, operand1,
            // operand2.
            base.Deserialize(archive);
            archive.ReadVersion(1, 0, 0, 0);
            // The operator is stored by its numeric value, so changing the LogicalOperator
            // numbering changes the meaning of saved archives.
            this.logicalOperator = (LogicalOperator)archive.ReadInt32();
            this.operand1 = archive.ReadObject() as SearchExpression;
            // For Not, a null operand2 is written, so it is read back as null as well.
            this.operand2 = archive.ReadObject() as SearchExpression;
        }

        /// <summary>
        /// Verifies whether specified object matches this expression's properties and values.
        /// </summary>
        /// <param name="obj">Object to match against this expression.</param>
        /// <returns>
        /// True if specified object matches this expression properties and values.
        /// </returns>
        public override bool Match(BaseObject obj)
        {
            // Not looks only at operand1. And and Or skip operand2 once operand1 decides the
            // result, while Xor always evaluates both.
            switch (this.logicalOperator)
            {
                case LogicalOperator.Not:
                    return (!operand1.Match(obj));

                case LogicalOperator.And:
                    if (!operand1.Match(obj))
                    {
                        return false;
                    }
                    return operand2.Match(obj);

                case LogicalOperator.Or:
                    return (operand1.Match(obj) || operand2.Match(obj));

                case LogicalOperator.Xor:
                    return (operand1.Match(obj) ^ operand2.Match(obj));

                default:
                    // Reached for any other operator value, e.g. an unknown integer read by
                    // Deserialize.
                    throw new ArgumentException("Unknown logical operator");
            }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Serializes the object using the given archive.")]
        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write((int)this.logicalOperator);
            archive.WriteObject(this.operand1);
            archive.WriteObject(this.operand2);
        }

    }
}
