using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	namespace Searching
	{
		/// <summary>Expression representing a search condition in a DOM tree for objects of a given type.</summary>
		public class SearchForType : SearchExpression, ICloneable
		{
#region Member Fields
			/// <summary>The flag indicating whether to search for similar types.</summary>
			private bool includeDerivedType;

			/// <summary>The type we are searching for in the DOM tree.</summary>
			private System.Type type;

#endregion Member Fields

#region Constructors
			/// <summary>Constructor.</summary>
			public SearchForType()
			{
			}

			/// <summary>Deserialization constructor.</summary>
			/// <param name="archive">The object's deserialization archive.</param>
			[Description("Constructor.")]
			protected SearchForType(StructuredDeserializationArchive archive) : base(archive)
			{
			}

			/// <summary>
			/// Initializes a new instance of the DrariRix.Searching.SearchForType class with the type to search for.
			/// </summary>
			/// <param name="type">The type to search for.</param>
			public SearchForType(Type type) 
			{
				// The Type setter rejects null, so a null type throws here.
				this.Type = type;
				this.IncludeDerivedType = false;
			}

			/// <summary>
			/// Initializes a new instance of the DrariRix.Searching.SearchForType class with the type to search for.
			/// </summary>
			/// <param name="type">The type to search for.</param>
			public SearchForType(Type type, bool includeDerivedType)
			{
				this.Type = type;
				this.IncludeDerivedType = includeDerivedType;
			}

#endregion Constructors

#region Methods
			/// <summary>
			/// This condition can be tested on any object type, so it never limits where it
			/// applies.
			/// </summary>
			public override bool CanApplyToType(Type type)
			{
				return true;
			}

			/// <summary>Makes a copy of the object.</summary>
			/// <returns>A SearchForType object which is a deep copy of the original.</returns>
			public override object Clone()
			{
				return new SearchForType(Type, IncludeDerivedType);
			}

			/// <summary>Deserializes the object using the given archive.</summary>
			/// <param name="archive" cref="StructuredDeserializationArchive">The archive used to
			/// deserialize the object.</param>
			[Description("Deserializes the object using the given archive.")]
			public override void Deserialize(StructuredDeserializationArchive archive)
			{
				base.Deserialize(archive);
				// The version is read before the fields, matching the order that Serialize writes
				// them.
				archive.ReadVersion(1, 0, 0, 0);
				this.type = archive.ReadType();
				this.includeDerivedType = archive.ReadBoolean();
			}
	
			
			/// <summary>Checks if a DrariRix.BaseObject instance meets the specified condition.</summary>
			/// <param name="obj">The DrariRix.BaseObject instance to evaluate 
			/// the condition.</param>
			/// <returns>A bool that if true indicates that the DrariRix.BaseObject instance meets 
			/// the condition, false otherwise.</returns>
			public override bool Match(BaseObject obj)
			{
				if (obj == null)
				{
					throw new ArgumentNullException("obj");
				}

				Type objType = obj.GetType();

				// An exact type match always counts; a subclass counts only when
				// IncludeDerivedType is set. An interface type can match only through
				// IsAssignableFrom, because GetType never returns one.
				return this.Type.Equals(objType) || (this.IncludeDerivedType && this.Type.IsAssignableFrom(objType));
			}

			/// <summary>Serializes the object using the given archive.</summary>
			/// <param name="archive" cref="StructuredSerializationArchive">The archive used to serialize
			/// the object.</param>
			[Description("Serializes the object using the given archive.")]
			public override void Serialize(StructuredSerializationArchive archive)
			{
				base.Serialize(archive);
				// The version and fields must be written in this order, because Deserialize reads
				// them back the same way.
				archive.WriteVersion(1, 0, 0, 0);
				archive.Write(type);
				archive.Write(includeDerivedType);
			}

#endregion Methods

#region Properties
			public virtual bool IncludeDerivedType
			{
				get
				{ 
					return this.includeDerivedType;
				}
				set
				{
					this.includeDerivedType = value;
				}
			}

			/// <summary>Type we are searching for in the DOM tree.</summary>
			public virtual System.Type Type
			{
				get
				{ 
					return this.type;
				}
				set
				{
					if (value == null)
					{
						throw new System.ArgumentNullException("value");
					}

					this.type = value;
				}
			}

#endregion Properties
		}
	}
}
