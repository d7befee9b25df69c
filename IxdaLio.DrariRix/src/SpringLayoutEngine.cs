//*****************************************************************************
//
//  File        :   SpringLayoutEngine.cs
//  Namespace   :   IxdaLio.CycadDOM.
//  Classes     :   SpringLayoutEngine
//  Description :   The class provides Spring layout features for the a graph. Node repositioning algorithm are based on the 
//                  free physics simulation approach.
//  
//*****************************************************************************
using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	#region Definition of the class SpringLayoutEngine.
	/// <summary>
	/// The class provides Spring layout features for the a graph. Node repositioning algorithm are based 
	/// on the free physics simulation approach.
	/// </summary>
	public class SpringLayoutEngine : ForceDirectedLayoutEngineBase
	{
		#region SpringLayoutData class definition.
		/// <summary>
		/// The class encapsulates data used in the Spring layout calculation.
		/// </summary>
		protected sealed class SpringLayoutData
		{
			#region Class members.
			// Distance between elements.
			private SizeF										distance = SizeF.Empty;
			// Distance between bounds.
			private SizeF										distanceBetweenBounds = SizeF.Empty;
			private float										length;
			private float										lengthBetweenBounds;
			private PointF										attractionForce = PointF.Empty;
			private PointF										repulsionForce = PointF.Empty;
			#endregion
			
			#region Public properties.
			/// <summary>
			/// Gets or sets the attraction force value.
			/// </summary>
			public PointF AttractionForce
			{
				get { return attractionForce; }
				set { attractionForce = value; }
			}
			/// <summary>
			/// Gets or sets the distance vector.
			/// </summary>
			public SizeF Distance
			{
				get { return distance; }
				set { distance = value; }
			}
			/// <summary>
			/// Gets or sets the distance between bounds.
			/// </summary>
			public SizeF DistanceBetweenBounds
			{
				get { return distanceBetweenBounds; }
				set { distanceBetweenBounds = value; }
			}
			/// <summary>
			/// Gets or sets the length value.
			/// </summary>
			public float Length
			{
				get { return length; }
				set { length = value; }
			}
			/// <summary>
			/// Gets or sets the length between bounds.
			/// </summary>
			public float LengthBetweenBounds
			{
				get { return lengthBetweenBounds; }
				set { lengthBetweenBounds = value; }
			}
			/// <summary>
			/// Gets or sets the repulsion force value.
			/// </summary>
			public PointF RepulsionForce
			{
				get { return repulsionForce; }
				set { repulsionForce = value; }
			}
			#endregion
		}
		#endregion
		
		#region Class members.
		private float										stiffness = 1;
		private float										repulsion = 1;
		private MaxLimit									iterationsLimit = MaxLimit.NoLimit;
		private Hashtable									nodesRepulsion = new Hashtable();
		private Hashtable									edgesStiffness = new Hashtable();
		#endregion

		#region Events declaration.
		/// <summary>
		/// The event is fired, when the layout engine is going to check, wheather it 
		/// should continue its work or not.
		/// </summary>
		/// <remarks>The event is raised each time then layout calculations need to decide 
		/// whether to start new algorithm iteration or not. Initiallly the Continue
		/// property contains the default value indicating whether the layout should be continued or not.
		/// The handler can override this value. Allows to stop or continue layout algorithm.</remarks>
		[Description("The Continue event, raised before commencing calculation of the forces on graph nodes.")]
		public event ContinueSpringLayoutEventHandler Continue;

		/// <summary>
		/// The event is fired after the layout engine has built the graph and initialized
		/// the nodes' locations.
		/// </summary>
		/// <remarks>The event is raised just before the iterative node relocation process
		/// is initiated. It could be used to adjust (customize) initial location of gaph 
		/// nodes.</remarks>
		[Description("The InitializeLayout event, raised before commencing calculation of the location for graph nodes.")]
		public event InitializeSpringLayoutEventHandler InitializeLayout;

		#endregion
		
		#region Class constructors and destructor.
		/// <summary>
		/// Constructor.
		/// </summary>
		public SpringLayoutEngine() 
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SpringLayoutEngine(IElementContainer container) : base(container)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected SpringLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		#endregion

		#region Private and protected methods.
		/// <summary>
		/// The method calculates attraction force value for the given edge.
		/// </summary>
		/// <param name="node">Node to calculate force for.</param>
		/// <param name="edge">Edge, attraction force works on, for the given node.</param>
		/// <param name="stiffness">Stiffness value.</param>
		/// <param name="distance">Distance vector between nodes.</param>
		/// <param name="distanceBetweenBounds">Distance between nodes' bounds.</param>
		/// <param name="lengthBetweenBounds">Length between nodes bounds.</param>
		/// <param name="desiredLengthBetweenBounds">Desired distance between nodes' bounds.</param>
		/// <param name="unitType">Type of the units the distances are calculated in.</param>
		/// <returns>Returns the calculated attraction force.</returns>
		protected virtual PointF CalculateAttractionForce(GraphNode node, GraphEdge edge, float stiffness, SizeF distance, SizeF distanceBetweenBounds, float lengthBetweenBounds, float desiredLengthBetweenBounds, MeasurementUnitType unitType)
		{
			if ( stiffness == 0 )
				return PointF.Empty;

			// A zero or negative gap means the bounds touch or overlap, and the later divisions by
			// this length need a positive value.
			if ( lengthBetweenBounds <= 0f )
				return PointF.Empty;

			// Connected nodes that are already at or inside the desired gap get no pull; only
			// repulsion then acts on them.
			if ( desiredLengthBetweenBounds >= lengthBetweenBounds )
				return PointF.Empty;

			// Force grows with the stretch past the desired gap relative to the current gap.
			// Example: stiffness 1, gap 20, desired 10 gives (10^2)/(20^2) = 0.25.
			float	force = (float)(stiffness * ((Math.Pow(lengthBetweenBounds - desiredLengthBetweenBounds, 2)) / (Math.Pow(lengthBetweenBounds, 2))));
			PointF	attractionForce = new PointF(force, force);
			
			// Splits the scalar force into X and Y by the share of each axis in the gap between
			// bounds.
			attractionForce.X *= distanceBetweenBounds.Width / lengthBetweenBounds;
			attractionForce.Y *= distanceBetweenBounds.Height / lengthBetweenBounds;
	
			// Distance is location1 minus location2, so a positive component means node1 lies
			// beyond node2 and the pull must point back toward it.
			if ( distance.Width > 0 )
				attractionForce.X *= -1;

			if ( distance.Height > 0 )
				attractionForce.Y *= -1;
			
			return attractionForce;
		}
		/// <summary>
		/// The method creates and fills instance of <see cref="SpringLayoutEngine.SpringLayoutData"/> structure.
		/// </summary>
		/// <param name="node1">First graph node.</param>
		/// <param name="node2">Second graph node.</param>
		/// <param name="location1">First node location.</param>
		/// <param name="location2">Second node location.</param>
		/// <param name="desiredDistance">Desired distance between elements.</param>
		/// <param name="unitType">Type of the units the distances are calculated in.</param>
		/// <returns>Returns an instance of <see cref="SpringLayoutEngine.SpringLayoutData"/> struct.</returns>
		private SpringLayoutEngine.SpringLayoutData CalculateLayoutData(GraphNode node1, GraphNode node2, PointF location1, PointF location2, 
			SizeF desiredDistance, MeasurementUnitType unitType)
		{
			SpringLayoutEngine.SpringLayoutData		layoutData = new SpringLayoutEngine.SpringLayoutData();
			
			// Calculate the distance between the nodes and the length of it.
			SizeF	distance = new SizeF(location1.X - location2.X, location1.Y - location2.Y);
			
			// Calculate sizes around elements. Elements are considered as circles, the size around the element is the diameter of the
			// smallest circle which covers the element and the around element. 
			SizeF	aroundSize1 = (node1.Element == null) ? (SizeF.Empty) : (GetNodeSize(node1).ToSizeF(unitType));
			SizeF	aroundSize2 = (node2.Element == null) ? (SizeF.Empty) : (GetNodeSize(node2).ToSizeF(unitType));
			SizeF	distanceBetweenBounds = SizeF.Empty;
			
			// Calculate the bounds distance.
			if ( distance.Width < 0 )
				distanceBetweenBounds.Width = -distance.Width - (aroundSize1.Width + aroundSize2.Width)/2;
			else
				distanceBetweenBounds.Width = distance.Width - (aroundSize1.Width + aroundSize2.Width)/2;

			if ( distance.Height < 0 )
				distanceBetweenBounds.Height = -distance.Height - (aroundSize1.Height + aroundSize2.Height)/2;
			else
				distanceBetweenBounds.Height = distance.Height - (aroundSize1.Height + aroundSize2.Height)/2;

			// Calculate the desired distance.
			float	desiredLengthBetweenBounds = (desiredDistance.Width > desiredDistance.Height) ? (desiredDistance.Width) : (desiredDistance.Height);

			// Calculate the length between bounds.
			float	lengthBetweenBounds = 0;

			// When the bounds only overlap on one axis, the gap is measured along the other axis
			// alone, and the overlapping axis carries no force.
			if ( distanceBetweenBounds.Width <= 0 && distanceBetweenBounds.Height > 0 )
			{
				lengthBetweenBounds = distanceBetweenBounds.Height;
				distanceBetweenBounds.Width = 0;
			}
			else if ( distanceBetweenBounds.Height <= 0 && distanceBetweenBounds.Width > 0 )
			{
				lengthBetweenBounds = distanceBetweenBounds.Width;
				distanceBetweenBounds.Height = 0;
			}
			else
			{
				lengthBetweenBounds = (float)(Math.Sqrt(distanceBetweenBounds.Width * distanceBetweenBounds.Width + distanceBetweenBounds.Height * distanceBetweenBounds.Height));

				// When the bounds overlap on both axes, the length is made negative and the
				// direction is set to zero. Repulsion reads this negative length as the depth of
				// the overlap.
				if ( distanceBetweenBounds.Width < 0 && distanceBetweenBounds.Height < 0 )
				{
					lengthBetweenBounds = -lengthBetweenBounds;
					distanceBetweenBounds.Width = 0;
					distanceBetweenBounds.Height = 0;
				}
			}
			
			// Store the distance information into the layoutData.
			layoutData.Distance = distance;
			layoutData.DistanceBetweenBounds = distanceBetweenBounds;
			layoutData.LengthBetweenBounds = lengthBetweenBounds;
			
			// Repulsion.
			float	repulsion1 = Repulsion;

			// A node's repulsion is read from its element once per layout run and cached by node
			// ID. If the property value fails to convert, the engine value is kept.
			if ( !(nodesRepulsion.Contains(node1.ID)) )
			{
				if (	node1.Element != null && 
						node1.Element.ExtendedProperties.HasPropertyValue("Repulsion") )
				{
					try 
					{
						repulsion1 = (float)Convert.ToDouble(node1.Element.ExtendedProperties["Repulsion"]);
					}
					catch {}
				}
			
				nodesRepulsion[node1.ID] = repulsion1;
			}
			else
				repulsion1 = (float)nodesRepulsion[node1.ID];
			
			float	repulsion2 = Repulsion;
			
			if ( !(nodesRepulsion.Contains(node2.ID)) )
			{
				if (	node2.Element != null && 
						node2.Element.ExtendedProperties.HasPropertyValue("Repulsion") )
				{
					try 
					{
						repulsion2 = (float)Convert.ToDouble(node2.Element.ExtendedProperties["Repulsion"]);
					}
					catch {}
				}
			
				nodesRepulsion[node2.ID] = repulsion2;
			}
			else
				repulsion2 = (float)nodesRepulsion[node2.ID];

			// A pair uses the mean of the two nodes' repulsion values, so the force between two
			// nodes is the same whichever node is seen first.
			float			repl = (repulsion1 + repulsion2) / 2;
			
			// Calculate the repulsion force by the calling virtual method.
			PointF			repulsionForce = CalculateRepulsionForce(node1, node2, repl, distance, distanceBetweenBounds, lengthBetweenBounds, desiredLengthBetweenBounds, unitType);
			
			// Store the repulsion force into the layoutData.
			layoutData.RepulsionForce = repulsionForce;
			
			// Find the edge between Node1 and Node2.
			Graph			graph = node1.Graph;
			GraphEdge		edge = null;
			
			// The edge is looked up in both directions, so a link attracts its nodes whatever its
			// direction.
			if ( graph.HasEdge(node1, node2) )
				edge = graph.GetEdge(node1, node2);
			else if ( graph.HasEdge(node2, node1) )
				edge = graph.GetEdge(node2, node1);

			// If the edges exist.
			if ( edge != null )
			{
				// Take the stiffness.
				float	stif = Stiffness;
				
				// Edge stiffness is cached by edge ID in the same way as node repulsion. The
				// caches are cleared before each run so that property edits take effect.
				if ( !(edgesStiffness.Contains(edge.ID)) )
				{
					if (	edge.Element != null && 
							edge.Element.ExtendedProperties.HasPropertyValue("Stiffness") )
					{
						try 
						{
							stif = (float)Convert.ToDouble(edge.Element.ExtendedProperties["Stiffness"]);
						}
						catch {}
					}
			
					edgesStiffness[edge.ID] = stif;
				}
				else
					stif = (float)edgesStiffness[edge.ID];
				
				// Calculate the attraction force.
				PointF		attractionForce = CalculateAttractionForce(node1, edge, stif, 
					distance, distanceBetweenBounds, lengthBetweenBounds, desiredLengthBetweenBounds, unitType);
				
				// Store the attraction force into the layoutData.
				layoutData.AttractionForce = attractionForce;
			}
			
			// Return the calculated values.
			return layoutData;
		}
		/// <summary>
		/// The method calculates repulsion force value for the given nodes' pair.
		/// </summary>
		/// <param name="node1">First node.</param>
		/// <param name="node2">Second node.</param>
		/// <param name="repulsion">Repulsion value.</param>
		/// <param name="distance">Distance vector between nodes.</param>
		/// <param name="distanceBetweenBounds">Distance between nodes' bounds.</param>
		/// <param name="lengthBetweenBounds">Length between nodes bounds.</param>
		/// <param name="desiredLengthBetweenBounds">Desired distance between nodes' bounds.</param>
		/// <param name="unitType">Type of the units the distances are calculated in.</param>
		/// <returns>Returns the calculated repulsion force.</returns>
		protected virtual PointF CalculateRepulsionForce(GraphNode node1, GraphNode node2, float repulsion, 
			SizeF distance, SizeF distanceBetweenBounds, float lengthBetweenBounds, float desiredLengthBetweenBounds, 
			MeasurementUnitType unitType)
		{
			if ( repulsion == 0 )
				return PointF.Empty;

			// A negative length marks overlapping bounds. The overlap is added to the desired gap
			// and the length is set to zero, so overlap gives the strongest push.
			if ( lengthBetweenBounds < 0f )
			{
				desiredLengthBetweenBounds -= lengthBetweenBounds;
				lengthBetweenBounds = 0;
			}

			if ( desiredLengthBetweenBounds <= 0f )
				return PointF.Empty;

			float	repulsionValue = repulsion;
			
			// The two branches meet at the desired gap: at length equal to desired, both give 0.25
			// times repulsion. At zero length the push is the full repulsion value, and beyond the
			// desired gap it falls with the square.
			if ( lengthBetweenBounds >= desiredLengthBetweenBounds )
				repulsionValue *= (float)(0.25f * ( Math.Pow(desiredLengthBetweenBounds, 2) / Math.Pow(lengthBetweenBounds, 2) ));
			else
				repulsionValue *= (float)(1 - 0.75f * ( Math.Pow(lengthBetweenBounds, 2) / Math.Pow(desiredLengthBetweenBounds, 2) ));

			PointF	repulsionForce = new PointF(repulsionValue, repulsionValue);

			// At zero length there is no direction to scale by, so the raw value is used on both
			// axes.
			if ( lengthBetweenBounds != 0 )
			{
				repulsionForce.X *= distanceBetweenBounds.Width / lengthBetweenBounds;
				repulsionForce.Y *= distanceBetweenBounds.Height / lengthBetweenBounds;
			}
		
			// Repulsion keeps the sign of the distance, so it pushes node1 away from node2.
			// Attraction has the opposite sign rule.
			if ( distance.Width < 0 )
				repulsionForce.X *= -1;

			if ( distance.Height < 0 )
				repulsionForce.Y *= -1;
			
			return repulsionForce;
		}
		/// <summary>
		/// Clones internal data of the instance. Should be overriden in child classes for the purpose 
		/// of cloning instance specific information.
		/// </summary>
		/// <param name="shallowCopy">Reference on a shallow copy of the original object.</param>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			base.CloneInternals(shallowCopy);

			if ( shallowCopy is SpringLayoutEngine )
			{
				SpringLayoutEngine	layoutEngine = shallowCopy as SpringLayoutEngine;
				
				// Only the engine settings are copied. The per-run caches and event subscribers
				// are not carried over to the copy.
				layoutEngine.Stiffness = Stiffness;
				layoutEngine.Repulsion = Repulsion;
				layoutEngine.IterationsLimit = IterationsLimit;				
			}
		}
		/// <summary>
		/// Deserializes the object.
		/// </summary>
		/// <param name="archive">The DeserializationArchive instance.</param>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// Read the raw data.
			base.Deserialize(archive);

			// Read version.
			int		version = archive.ReadVersion(1, 0, 0, 1);
			
			// Read data.
			stiffness = archive.ReadSingle();
			repulsion = archive.ReadSingle();
			
			// Archives written before this version hold one more single after repulsion. It is
			// read and dropped so that the reads that follow stay in step.
			if ( version < DottedVersion.BuildVersion(1, 0, 0, 1) )
				archive.ReadSingle();
			
			iterationsLimit = DomSerializationHelper.ReadMaxLimit(archive);
		}
		/// <summary>
		/// Raises the <see cref="SpringLayoutEngine.Continue"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ContinueSpringLayoutEventArgs"/> that contains the event data.</param>
		protected virtual void OnContinue(ContinueSpringLayoutEventArgs e)
		{ 
			// Warning: This code is not thread safe. Can be corrected with usage of lock statements
			// or by using a critical section object. 
			
			//If there are any subscribed event listeners
			if ( Continue != null )
			{ 
				//Call the event method of each listener
				Continue(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="SpringLayoutEngine.InitializeLayout"/> event.
		/// </summary>
		/// <param name="e">An <see cref="InitializeSpringLayoutEventArgs"/> that contains the event data.</param>
		protected virtual void OnInitializeLayout(InitializeSpringLayoutEventArgs e)
		{ 
			// Warning: This code is not thread safe. Can be corrected with usage of lock statements
			// or by using a critical section object. 
			
			//If there are any subscribed event listeners
			if ( InitializeLayout != null )
			{ 
				//Call the event method of each listener
				InitializeLayout(this, e);
			}
		}			
		/// <summary>
		/// The method does layout of graph nodes.
		/// </summary>
		/// <param name="graph">The graph for layout.</param>
		protected override void OnLayoutGraph(Graph graph)
		{
			// Layout does work only if there are more than 1 node.
			if ( graph.Count <= 1 )
				return;

			// Get measurement units for the conversion purpose.
			MeasurementUnitType unitType = (Container is Page) ? 
				((Container as Page).PageUnitType) : 
				((Container is Element) ? 
					((Container as Element).UnitType) : 
					(MeasurementUnitType.Millimeter));
			
			// Take the recommended distance.
			SizeF			recommendedDistance = RecommendedDistance.ToSizeF(unitType);
			
			// Initialize the nodes' locations.
			Hashtable		nodesLocation = new Hashtable();
			
			// Iterate through the graph nodes.
			foreach ( GraphNode node in graph )
			{
				if ( node.Element != null )
				{
					// Extract the element's location.
					Point2D		point = GetNodeLocation(node);
				
					// Add the element's location to the locations collection.
					nodesLocation[node.ID] = point;
				}
				else
					nodesLocation[node.ID] = Point2D.Empty;
			}
			
			// Check, whether graph nodes are located among just one point.
			bool			locatedAmongOnePoint = true;
			// If every node sits at the same point, all distances are zero and the forces would
			// have no direction, so the nodes are first spread into a grid.
			PointF			reference = ((Point2D)nodesLocation[graph[0].ID]).ToPointF(unitType);
			
			// Iterate through the nodes.
			for ( int i = 1; i < graph.Count; i++ )
			{
				Point2D		nextLocation = (Point2D)nodesLocation[graph[i].ID];
				
				if ( reference != nextLocation.ToPointF(unitType) )
				{
					locatedAmongOnePoint = false;
					break;
				}
			}
			
			// If nodes have to be placed just into one point.
			if ( locatedAmongOnePoint )
			{
				// Calculate squared side of the bounds rectangle.
				int			squaredSide = (int)Math.Sqrt(graph.Count);
				// Example: 10 nodes give squaredSide 3, maxInLine 3 and maxRect 0, so side is 3.
				// Rows hold squaredSide nodes each.
				int			maxInLine = graph.Count / squaredSide;
				int			maxRect = (graph.Count % squaredSide != 0) ? 0 : 1;
				
				// Calculate the needed side of bounds rectangle.
				int			side = maxInLine + maxRect;

				// Calculate the locations.
				reference = PointF.Empty;
				
				for ( int i = 0; i < graph.Count; i++ )
				{
					// Take a node and its size.
					GraphNode	node = graph[i];
					SizeF		nodeSize = ((node.Element == null) ? (SizeF.Empty) : (GetNodeSize(node).ToSizeF(unitType)));
					
					// Calculate and set the node's location.
					nodesLocation[node.ID] = new Point2D(new PointF(reference.X + nodeSize.Width/2, reference.Y + nodeSize.Height/2), unitType);
					
					int			iPlusOneModSide = (i + 1) % squaredSide;
					int			iPlusOneDivSide = (i + 1) / squaredSide;
					
					if ( iPlusOneModSide != 0 )
					{
						// Within a row, each step adds a small growing offset to X and Y, so the
						// grid is a little skewed and no two nodes lie exactly in line.
						reference.X += (recommendedDistance.Width + nodeSize.Width) + recommendedDistance.Width * iPlusOneModSide / squaredSide;
						reference.Y += recommendedDistance.Height * iPlusOneModSide / squaredSide;
					}
					else
					{
						// At the end of a row, the next row starts below the first node of the
						// finished row, allowing for that node's height.
						GraphNode	previous = graph[i - squaredSide + 1];
						SizeF		previousSize = ((previous.Element == null) ? (SizeF.Empty) : (GetNodeSize(previous).ToSizeF(unitType)));

						reference.X = recommendedDistance.Width * iPlusOneDivSide / side;
						
						Point2D		previousLocation = (Point2D)nodesLocation[previous.ID];
						
						reference.Y = previousLocation.ToPointF(unitType).Y + previousSize.Height/2 + recommendedDistance.Height + recommendedDistance.Height * iPlusOneDivSide / side;
					}
				}
			}

			{
				// Call this method when layout is going 
				// to be initialized.
				RaiseInitializeLayoutEvent(graph, nodesLocation);
				
				// Create the nodes' forces collection.
				Hashtable				nodesForces = new Hashtable();
				PointF					overallForces = PointF.Empty;
				PointF					forces = overallForces;
				
				// Clear nodes' stiffness and repulsion.
				nodesRepulsion.Clear();
				edgesStiffness.Clear();
				
				// Calculated the maximum number of iterations.
				int						iterationCount = 0;
				int						iterations = 0;

				// Calculate the maximum number of iterations.
				if ( IterationsLimit.IsInfinite )
					iterations = int.MaxValue;
				else
					iterations = IterationsLimit.Value;

				// Calculate the coefficient values for nodes forces.
				SizeF					coefficient = new SizeF(0.001f * (graph.Count + graph.EdgeCount), 0.001f * (graph.Count + graph.EdgeCount));
				// The step scale starts at the recommended distance, with 1 used when a side is
				// zero or negative, so moves never start at zero.
				SizeF					coefficientRecommendedDistance = new SizeF(((recommendedDistance.Width > 0) ? (recommendedDistance.Width) : (1)), ((recommendedDistance.Height > 0) ? (recommendedDistance.Height) : (1)));

				bool					continueLayout;

				// Keep the loop until the termination conditions are not valid.	
				do
				{
					// Increment the iteration counter.
					iterationCount++;

					// Create the layout data collection.
					Hashtable		layoutsData = new Hashtable();
					
					// Initialize the overall forces.
					forces = overallForces;
					overallForces = PointF.Empty;

					// Iterate through all OriginalNodes and calculate their forces.
					foreach ( GraphNode node1 in graph )
					{
						// Node location.
						Point2D		nodeLocation = (Point2D)nodesLocation[node1.ID];
						PointF		location1 = nodeLocation.ToPointF(unitType);
						PointF		nodeForces = PointF.Empty;
							
						// Takes into account only not fixed nodes.
						if ( node1.Element != null && !(IsFixedElement(node1.Element)) )
						{
							// Iterate through all nodes.
							for ( int j = 0; j < graph.Count; j++ )
							{
								GraphNode	node2 = graph[j];
								
								// If nodes are different.
								if ( !((object)node1 == (object)node2) )
								{
									// Pairs are keyed in a fixed order (lower ID hash first), so
									// the data for a pair is calculated once per round and reused,
									// mirrored, when the pair is met from the other node's side.
									bool		reverse = node1.ID.GetHashCode() > node2.ID.GetHashCode();
									// For the same two nodes, both branches give the same key, so
									// both visits to a pair find one cache entry.
									double		hashCode = (reverse) ? (Graph.GetEdgeID(node2, node1)) : (Graph.GetEdgeID(node1, node2));
									
									// Try to take layout information, describing the force between this two nodes.
									SpringLayoutData	layoutData = layoutsData[hashCode] as SpringLayoutData;
	
									// If such a information does not exist.
									if ( layoutData == null )
									{
										// Get the second node location.
										PointF				location2 = ((Point2D)nodesLocation[node2.ID]).ToPointF(unitType);
										
										// Calculate the layout data between this two nodes.
										layoutData = CalculateLayoutData(node1, node2, location1, location2, recommendedDistance, unitType);
																				
										// If nodes' order should not be revesed.
										if ( !reverse )
											layoutsData[hashCode] = layoutData;
										// Otherwise.
										else
											layoutsData[hashCode] = ReverseLayoutData(layoutData);
									}
									// Otherwise, if nodes' order is reversed and the layout data is already 
									// described for original order.
									else if ( reverse )
										// Reverse the layout data to make it consistanst with the forces order.
										layoutData = ReverseLayoutData(layoutData);

									// Calculate the sum of all forces working on the node.
									nodeForces.X += layoutData.AttractionForce.X + layoutData.RepulsionForce.X;
									nodeForces.Y += layoutData.AttractionForce.Y + layoutData.RepulsionForce.Y;
								}
							}
						}
						
						// Every node gets an entry, even a zero one, because the relocate loop
						// reads each node's force without checking.
						nodesForces[node1.ID] = nodeForces;
						
						// Update the overall forces.
						overallForces.X += Math.Abs(nodeForces.X);
						overallForces.Y += Math.Abs(nodeForces.Y);						
					}
					
					// Adjust the Coefficient if the overallForces increased (they should decrease).
					if (	iterationCount > 1 )
					{
						// If the overall width force is greater then for the previous interation.
						if ( overallForces.X > forces.X )
						{
							// Adjust the coefficient for the width force.
							coefficientRecommendedDistance.Width = ( (((recommendedDistance.Width > 0) ? (recommendedDistance.Width) : (1)) * forces.X) / (overallForces.X) );
							coefficientRecommendedDistance.Width *= 2 / (Stiffness + Repulsion);
						}
						
						// If the overall height force is greater then for the previous interation.
						if ( overallForces.Y > forces.Y )
						{
							// Adjust the coefficient for the height force.
							coefficientRecommendedDistance.Height = ( (((recommendedDistance.Height > 0) ? (recommendedDistance.Height) : (1)) * forces.Y) / (overallForces.Y) );
							coefficientRecommendedDistance.Height *= 2 / (Stiffness + Repulsion);
						}
					}
					
					// Re-locate the nodes.
					foreach ( GraphNode node in graph )
					{
						Point2D	p = (Point2D)nodesLocation[node.ID];
						PointF	np = p.ToPointF(unitType);
						PointF	force = (PointF)nodesForces[node.ID];
						
						// Re-Locate the node.
						if ( !(force.IsEmpty) )
						{
							// Each move is the node's share of the total force times the step
							// scale. The divisor is at least 1, so small totals do not blow up the
							// step.
							np.X += coefficientRecommendedDistance.Width * force.X / ((overallForces.X > 1) ? (overallForces.X) : (1));
							np.Y += coefficientRecommendedDistance.Height * force.Y / ((overallForces.Y > 1) ? (overallForces.Y) : (1));

							nodesLocation[node.ID] = new Point2D(np, unitType);
						}
					}
					
					// Check for termination conditions.
					continueLayout = true;
				
					// If the number of iterations reached maximum.
					if ( iterationCount > iterations )
						continueLayout = false;
					
					// If forces are small enough.
					if ( continueLayout && overallForces.X < coefficient.Width && overallForces.Y < coefficient.Height )
						continueLayout = false;
					
					// If forces stuck to some range.
					if ( continueLayout )
					{
						// If one axis has already shrunk to a zero step, the layout stops once the
						// other axis is small enough.
						if ( (coefficientRecommendedDistance.Width == 0 && overallForces.Y < coefficient.Height) ||
								(coefficientRecommendedDistance.Height == 0 && overallForces.X < coefficient.Width) )
							continueLayout = false;
					}

					// Also stops when the totals are low compared with graph size and barely
					// change from one round to the next.
					if ( continueLayout &&
							overallForces.X < coefficient.Width * graph.Count/2 &&
							overallForces.Y < coefficient.Height * graph.Count/2 &&
							Math.Abs(overallForces.X - forces.X) < coefficient.Width &&
							Math.Abs(overallForces.Y - forces.Y) < coefficient.Height )
						continueLayout = false;
				}
				// Keep the loop while raise event returns true.
				while ( RaiseContinueEvent(graph, nodesLocation, overallForces, nodesForces, iterationCount, continueLayout) );
				
				// Call the event handler before finalizing layout.
				RaiseFinalizeLayoutEvent(graph, nodesLocation);
				
				foreach ( GraphNode node in graph )
				{
					// If it is not a fixed node.
					if (	node.Element != null && 
							nodesLocation.Contains(node.ID) && 
							!(IsFixedElement(node.Element)) )
					{
						// Store the node's initial value.
						Point2D		initial = GetNodeLocation(node);
						
						// Get the node's current location.
						Point2D		nodeLocation = (Point2D)nodesLocation[node.ID];
						PointF		point = nodeLocation.ToPointF(unitType);

						// Elements are moved by the difference from where they stand now, not
						// placed at an absolute point.
						Point2D		moveVector = nodeLocation - initial;
						
						// If moving is needed.
						if ( !(moveVector.IsEmpty) )
						{
							// If the element is placed in another container.
							if ( node.Element.Container != Container )
							{
								// Correct the move vector.
								moveVector = Container.ContainerToWorld(moveVector);
								
								moveVector = CoordinateConverter.WorldToContainer(node.Element, moveVector);
							}

							// Move the node to its destination location.
							node.Element.Move(moveVector.X, moveVector.Y);
						}
					}
				}

				if ( NeedToValidateConnections )
				{
					foreach ( GraphNode node in graph )
					{
						foreach ( GraphNode connection in node.OutgoingConnections )
						{
							// Connections are always checked for edges with no element. Edges that
							// have an element are only checked when ValidateConnections is on.
							if ( ValidateConnections || graph.GetEdge(node, connection).Element == null )
								ValidateAndFixConnection(node, connection);
						}
					}
				}
			}
		}
		/// <summary>
		/// The method raises the <see cref="SpringLayoutEngine.Continue"/> event. The event is raised 
		/// each time then layout calculations needs to decide whether to start new algorithm 
		/// iteration or not. Initiallly the Continue property contains the default value indicating
		/// whether the layout should be continued or not.
		/// </summary>
		/// <param name="graph">Graph being under layout at the moment.</param>
		/// <param name="nodesLocation">The nodes locations.</param>
		/// <param name="overallForces">Overall nodes forces.</param>
		/// <param name="nodesForces">The nodes forces.</param>
		/// <param name="iterationCount">A total number of iterations performed so far.</param>
		/// <param name="defaultContinueMode">Default layout contiuation mode. True if continue, 
		/// False otherwise</param>
		/// <returns>Returns an action layout should take. True to continue layout and false
		/// to break the layout and accept the result.</returns>
		protected bool RaiseContinueEvent(Graph graph, Hashtable nodesLocation, PointF overallForces, Hashtable nodesForces, int iterationCount, bool defaultContinueMode)
		{
			// The handler receives the live location and force tables, so changes made to them
			// affect the following rounds.
			ContinueSpringLayoutEventArgs	e = new ContinueSpringLayoutEventArgs(graph, nodesLocation, overallForces, nodesForces, iterationCount, defaultContinueMode);

			OnContinue(e);

			return e.Continue;
		}
		/// <summary>
		/// The method raises the <see cref="SpringLayoutEngine.InitializeLayout"/> event.
		/// </summary>
		/// <param name="graph">Graph being under layout.</param>
		/// <param name="nodesLocation">The graph nodes' initial location.</param>
		protected void RaiseInitializeLayoutEvent(Graph graph, Hashtable nodesLocation)
		{
			// Raised after any grid spreading and before the first round. Handlers may edit the
			// location table in place.
			InitializeSpringLayoutEventArgs		e = new InitializeSpringLayoutEventArgs(graph, nodesLocation);
			
			OnInitializeLayout(e);
		}
		/// <summary>
		/// Resets the <see cref="IterationsLimit"/> to its default value.
		/// </summary>
		public void ResetIterationsLimit()
		{
			IterationsLimit = MaxLimit.NoLimit;
		}
		/// <summary>
		/// The method reverses order of the items in the layout data structure.
		/// </summary>
		/// <param name="layoutData">Layout data to reverse.</param>
		/// <returns>Reversed layout data structure.</returns>
		private SpringLayoutData ReverseLayoutData(SpringLayoutData layoutData)
		{
			// Every signed value is negated so the data reads as seen from the other node. The
			// forces become equal and opposite.
			SpringLayoutData	reversedLayoutData = new SpringLayoutData();
			
			// Reverse distance order.
			reversedLayoutData.Distance = new SizeF(-layoutData.Distance.Width, -layoutData.Distance.Height);
			
			// Reverse distance between bounds.
			reversedLayoutData.DistanceBetweenBounds = new SizeF(-layoutData.DistanceBetweenBounds.Width, -layoutData.DistanceBetweenBounds.Height);
			
			// Reverse length distance.
			reversedLayoutData.Length = -layoutData.Length;
			
			// Reverse length between bounds.
			reversedLayoutData.LengthBetweenBounds = -layoutData.LengthBetweenBounds;
			
			// Reverse attration force.
			reversedLayoutData.AttractionForce = new PointF(-layoutData.AttractionForce.X, -layoutData.AttractionForce.Y);
			
			// Reverse repulsion force.
			reversedLayoutData.RepulsionForce = new PointF(-layoutData.RepulsionForce.X, -layoutData.RepulsionForce.Y);
			
			// Return reversed layout data.
			return reversedLayoutData;
		}
		/// <summary>
		/// Serializes the object.
		/// </summary>
		/// <param name="archive">The SerializationArchive instance.</param>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// Serialize data.
			base.Serialize(archive);

			// Write version.
			archive.WriteVersion(1, 0, 0, 1);
		
			// Write data.
			archive.Write(stiffness);
			// The write order must match the read order in Deserialize.
			archive.Write(repulsion);
	
			DomSerializationHelper.WriteMaxLimit(archive, iterationsLimit);
		}
		#endregion
			
		#region Public properties.
		/// <summary>
		/// Gets the string description of the layout engine.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get { return "Spring layout engine"; }
		}
		/// <summary>
		/// Gets or sets the maximum number of iterations.
		/// </summary>
		/// <remarks>The value defines the maximum number of iterations layout engine may perform.
		/// The amount of iterations could be unlimited (use MaxLimit.NoLimit value). Otherwise 
		/// it should be a value grater than zero.</remarks>
		[Recordable(true), Description("The maximum number of iterations that layout algorithm should execute. In the case with large number of nodes the Spring Layout calculation may take significant number of iterations to finish its work. This property can be used to control the maximum number of iterations.")]
		[Category("Behavior")]
		public MaxLimit IterationsLimit
		{
			get { return iterationsLimit; }
			set 
			{
				if ( iterationsLimit != value ) 
				{
					// Check the value.
					if ( !(value.IsInfinite) && value.Value <= 0 )
						throw new ArgumentException("Iterations limit cannot be set to zero or negative value.", "value");

					// Raise event notification.
					RaisePropertyChangingEvent("IterationsLimit");

					// Change the value.
					iterationsLimit = value;
					// Changing this setting marks connections for checking after the next layout
					// run.
					NeedToValidateConnections = true;

					// Raise event notification.
					RaisePropertyChangedEvent("IterationsLimit");
				}
			}
		}
		/// <summary>
		/// Gets the human readable name of the layout engine. This name could be shown in user 
		/// interface, so it is recommended to make it readable.
		/// </summary>
		[Browsable(false)]
		public override string Name
		{
			get { return "Spring"; }
		}
		/// <summary>
		/// Gets or sets the electrical repulsion factor value which increases strength with which two 
		/// nodes repel each other. The larger this value is the bigger the node charge. Which in turn
		/// leads to the larger tendency for placing the nodes futher from each other.
		/// </summary>
		/// <exception cref="ArgumentException">Value cannot be negative.</exception>
		[Recordable(true), DefaultValue(1d)]
		[Description("The electrical repulsion factor which affects the strength with which two nodes repel each other. The larger this value the bigger tendency for placing the nodes further from each other.")]
		public float Repulsion
		{
			get { return repulsion; }
			set 
			{
				if ( repulsion != value ) 
				{
					// Check the value.
					if ( value < 0f )
						throw new ArgumentException("Electrical repulsion cannot be set to negative value.", "value");

					// Raise event notification.
					RaisePropertyChangingEvent("Repulsion");

					// Change the value.
					repulsion = value;
					NeedToValidateConnections = true;

					// Raise event notification.
					RaisePropertyChangedEvent("Repulsion");
				}
			}
		}
		/// <summary>
		/// Gets or sets the string stiffness value which increases strength with which two connected
		/// nodes attract to each other. The larger this value the bigger tendency for 
		/// connected nodes to be placed at the Spacing.BetweenElements distance from each other.
		/// </summary>
		/// <exception cref="ArgumentException">The value cannot be negative.</exception>
		[Recordable(true), DefaultValue(1d)]
		[Description("The string stiffness value which affects the strength with which two connected nodes are attracted to each other. The larger this value the bigger tendency for connected nodes to be placed at the Spacing.BetweenElements distance from each other.")]
		public float Stiffness
		{
			get { return stiffness; }
			set 
			{
				if ( stiffness != value ) 
				{
					// Check the value.
					if ( value < 0f )
						throw new ArgumentException("Spring stiffness cannot be set to negative value.", "value");

					// Raise event notification.
					RaisePropertyChangingEvent("Stiffness");

					// Change the value.
					stiffness = value;
					NeedToValidateConnections = true;

					// Raise event notification.
					RaisePropertyChangedEvent("Stiffness");
				}
			}
		}
		#endregion
	}
	#endregion
}
