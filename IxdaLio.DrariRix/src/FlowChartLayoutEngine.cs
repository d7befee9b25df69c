using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Lays out a flowchart: each step on its own layer below the steps leading to it, in the
	/// layout direction of the container, with the layers' order chosen to keep connectors from
	/// crossing. Connected steps never share a layer.
	/// </summary>
	public class FlowChartLayoutEngine : LayeredGraphLayoutEngine
	{
		public FlowChartLayoutEngine()
		{
		}

		public FlowChartLayoutEngine(IElementContainer container)
			: base(container)
		{
		}

		[Description("Constructor.")]
		protected FlowChartLayoutEngine(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Flowchart layout engine for laying out the steps of a process from start to end";
			}
		}

		[Browsable(false)]
		public override string Name
		{
			get
			{
				return "Flowchart";
			}
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);
			archive.ReadVersion(1, 0, 0, 0);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			archive.WriteVersion(1, 0, 0, 0);
		}
	}
}
