using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DesktopHost.Tools;
using IxdaLio.Rendering;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;
using Measurement = IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DesktopHost
{
	public partial class PageViewer : UserControl
	{
		public Point AdjustStartPoint(Point point)
		{
			if (Page != null)
			{
				// If we have a virtual glue point, then we set the starting point to the
				// virtual glue point's position (converted to client coordinates).
				if(Owner.CurrentToolInfo.UsesVirtualGluePoints && StartVirtualGluePoint != null)
				{	// Only do this when we actually have something to glue to, otherwise give the mouse the control
					// The mouse only jumps to the glue point when it has a real connection point
					// or glues dynamically, and when the glue can actually be committed.
					if (StartVirtualGluePoint.ConnectionPoint != null || StartVirtualGluePoint.IsDynamic)
					{
						if (StartVirtualGluePoint.CanCommit())
						{
							Point2D moveToPoint = StartVirtualGluePoint.Location;
							point = Point.Round((PageToControl(moveToPoint)).ToPointF(DpiX, DpiY));

							return point;
						}
					}
				}

				// If we are using virtual merge points, then we set the staring point to the virtual
				// merge point's position (converted to client coordinates).
				if(Owner.CurrentToolInfo.UsesVirtualMergePoints && StartVirtualMergePoint != null)
				{
					// Merge point locations are in their owner's container space, so they are
					// brought to page space before being mapped to the control.
					Point2D startPoint = CoordinateConverter.ContainerToPage(StartVirtualMergePoint.Owner, StartVirtualMergePoint.Location);
					point = Point.Round(PageToControl(startPoint).ToPointF(DpiX, DpiY));

					return point;
				}

				// If we're not using virtual mouse positions, then we just return the passed in starting point.
				if(UsingVirtualMousePosition() == false)
				{
					return point;
				}

				// The search allows grid points and both ruler tick kinds. Connection or plug points
				// are allowed further down, depending on the tool.
				SnappingOptions validSnapOptions = SnappingOptions.None 
					| SnappingOptions.Grid 
					| SnappingOptions.Ruler;

				// Virtual glue points and virtual merge points can't be combined.
				if(Owner.CurrentToolInfo.UsesVirtualGluePoints)
					validSnapOptions |= SnappingOptions.ConnectionPoint;
				// A tool that uses both kinds of virtual point would allow both kinds of point
				// here. Glue and merge are each checked, not chosen between.
				if(Owner.CurrentToolInfo.UsesVirtualMergePoints)
					validSnapOptions |= SnappingOptions.PlugPoint;

				Element		closest = null;
				// The closest element is only searched for when something other than grid points
				// may be snapped to. Grid snapping needs no element.
				if(((validSnapOptions & Page.SnapTo) & (~SnappingOptions.Grid)) != 0)
				{
					// The strongest allowed snap strength, measured in screen pixels, is converted
					// to page units. That way the search radius stays the same on screen at any
					// zoom.
					MeasurementUnit		snapBufferZone = UnitPixel.FromPixel((double)Page.SnappingStrength.GetMaxStrength(validSnapOptions & Page.SnapTo), MeasurementUnitType.Pixel);
					snapBufferZone = ControlToPage(snapBufferZone);
					
					closest = GetClosestElement(point, snapBufferZone);
				}				

				// Get the control-space, initial, snapping rect for the current point.
				SnappingOptions actualEvenToSnap;
				SnappingOptions allowedToSnap;
				// Both out values are required by the call signature but are not used here.
				point = AdjustPointForSnapping(point, null, closest, validSnapOptions, out actualEvenToSnap, out allowedToSnap);
			}

			return point;
		}

		protected virtual void AdjustZoomLevel()
		{
			// This guard stops the method from re-entering itself if something it calls asks for
			// another zoom adjustment before it has finished.
			if(AdjustingZoomLevel == false)
			{
				// The request flag is cleared before the work starts, so a request raised during
				// the adjustment is kept and not lost.
				NeedAdjustZoomLevel = false;
				adjustingZoomLevel = true;

				if(Page == null)
					adjustedZoomLevel = new ZoomLevel(PredefinedZoomValue.OneHundredPercent);
				else
				{
					PageZoomOption		option = Page.PageView.ZoomOption;

					// The first time through there is no earlier adjusted zoom to compare with, so
					// the page zoom stands in for it. That decides whether the ruler caches get
					// dropped.
					ZoomLevel oldZoom = adjustedZoomLevel == null ? Page.ZoomLevel : adjustedZoomLevel;
					adjustedZoomLevel = Page.PageView.ZoomLevel;
						
						// A zero zoom value would make the tick zero pixels wide, and the division
						// below would then be by zero.
						if(Page.PageView.ZoomLevel.Value != 0.0)
						{
							UnitPixel		endZoomedPixel;

							MeasurementUnit endOriginalAm = Page.VerticalRuler.GetMinorTickInterval(Page.PageView.ZoomLevel, Page.PageSize.Scale);
							endZoomedPixel = UnitPixel.ToPixel(Page.PageView.ZoomLevel.OriginalToZoomed(endOriginalAm), DpiY);

							double pixels = endZoomedPixel.Value;

							double pixelMultiplier = 1.0;

							// Ratio that would bring one ruler minor tick to a whole number of
							// pixels. For example, a tick of 7.6 px gives 8 / 7.6 ≈ 1.053. A tick
							// under half a pixel rounds to 0, so the multiplier is left at 1.
							if(Math.Round(pixels) != 0.0)
								pixelMultiplier = Math.Round(pixels) / pixels;

							// The zoom is only rescaled when the correction is more than 10%. With
							// a tick of 7.6 px the 5.3% change is ignored, while a tick of 2.4 px
							// (2 / 2.4 ≈ 0.833) gets rescaled.
							if(Math.Abs(pixelMultiplier - 1.0) > 0.1)
							{
								adjustedZoomLevel = new ZoomLevel(adjustedZoomLevel.Value * pixelMultiplier);
							}
						}
					
						// The rulers are drawn at the old zoom, so their cached images must be
						// thrown away once the zoom changes. Otherwise stale tick spacing would be
						// shown.
						if(oldZoom != adjustedZoomLevel)
						{
							UpdatePageRenderSize();

							// Force both of the cached ruler images to be disposed.
							if(imageHorzRuler != null)
							{
								imageHorzRuler.Dispose();
								imageHorzRuler = null;
							}

							if(imageVertRuler != null)
							{
								imageVertRuler.Dispose();
								imageVertRuler = null;
							}
						}				

						if(NeedNormalizePadArea)
						{
							NormalizePadArea();
						}					
				}

				adjustingZoomLevel = false;
			}
		}

		/// <summary>
		/// functions called to determine allow Redo Execution
		/// </summary>
		[System.ComponentModel.Description("Determines if the current redo execution should be allowed or not.")]
		public bool AllowRedoExecution()
		{
			if (CurrentTool == null)
				return true;

			bool allowRedo;
			// The tool's bounds are captured before the redo, because the call may replace the
			// tool. Both the old and the new area then have to be repainted.
			Rectangle rect = CurrentTool.BoundingRectangle;

			// This replaces the current tool with whatever the tool returns. A null result leaves
			// no tool active, and the old bounds are still invalidated.
			currentTool = CurrentTool.AllowRedoExecution(out allowRedo);

			if (currentTool != null)
			{
				Rectangle tempRect = currentTool.BoundingRectangle;

				if (!rect.Size.IsEmpty)
				{
					rect = Rectangle.Union(rect, tempRect);
				}
				else
				{
					rect = tempRect;
				}
			}

			if (!rect.Size.IsEmpty)
			{
				Invalidate(rect);

				// During a bulk update the invalidated area is not painted right away. Update()
				// would force a synchronous paint for every step.
				if (Page!=null && Page.BulkUpdate)
					return allowRedo;

				Update();
			}

			return allowRedo;
		}

		/// <summary>
		/// functions called to determine allow Undo Execution.
		/// </summary>
		[System.ComponentModel.Description("Determines if the current undo execution should be allowed or not.")]
		public bool AllowUndoExecution()
		{
			if (CurrentTool == null)
				return true;

			bool allowUndo;
			Rectangle rect = CurrentTool.BoundingRectangle;

			// This mirrors AllowRedoExecution. The old bounds are captured first, because the call
			// may hand back a different tool.
			currentTool = CurrentTool.AllowUndoExecution(out allowUndo);

			if (currentTool != null)
			{
				Rectangle tempRect = currentTool.BoundingRectangle;

				if (!rect.Size.IsEmpty)
				{
					rect = Rectangle.Union(rect, tempRect);
				}
				else
				{
					rect = tempRect;
				}
			}

			if (!rect.Size.IsEmpty)
			{
				Invalidate(rect);

				if (Page!=null && Page.BulkUpdate)
					return allowUndo;

				Update();
			}

			return allowUndo;
		}

		// Disconnects the elementPoint, whether it's glued to a connection point, or to a plug point
		// When breaking glue, clear the gluedTo so we don't respond to the connected element moving again.
		// Does not cause an update of existing routing lines.
		public void BreakGluedPoint(ElementPoint elementPoint)
		{
			if (elementPoint == null)
			{
				throw new ArgumentNullException("elementPoint");
			}

			// Only plug points hold a link to what they are glued to. A connection point passed in
			// here is left untouched.
			if (elementPoint is PlugPoint)
			{
				((PlugPoint)elementPoint).ConnectedTo = null;
			}
		}

		public void BreakGluedPoints(Element element, SimpleElementCollection elementsToExclude)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			if (elementsToExclude == null)
			{
				throw new ArgumentNullException("elementsToExclude");
			}

			// We're going to walk the elementsToExclude and 
			// remove all non element containers...

			SimpleElementCollection containers = new SimpleElementCollection();

			// Only containers are collected. An element nested anywhere inside an excluded
			// container also counts as excluded.
			foreach(Element excluded in elementsToExclude)
			{
				if (excluded is IElementContainer)
				{
					containers.Add(excluded);
				}
			}

			// Now we actually break the glue for all lists where:
			// 1) The glue point's owner is not in the elements to exclude list, AND
			// 2) The glue point's owner is not an ancestor of a container in elements to exclude list...

			foreach(PlugPoint elementPoint in element.PlugPoints)
			{
				if(elementPoint.ConnectedTo != null)
				{
					Element connectedTo = elementPoint.ConnectedTo.Owner;

					// Glue to an element that is itself in the exclusion list is kept, because
					// both ends are being handled together.
					bool shouldBreak = !elementsToExclude.Contains(connectedTo);

					// If the connectedTo element should be broken, then we want to check if its an
					// ancestor of any of the containers...

					if (shouldBreak && containers.Count > 0)
					{
						foreach(Element container in containers)
						{
							// This keeps glue whose target lies inside an excluded container, so
							// moving a group does not cut links inside that group.
							if(BaseObject.IsDescendantObject(container, connectedTo))
							{
								shouldBreak = false;
								break;
							}
						}
					}

					if(shouldBreak)
					{
						elementPoint.ConnectedTo = null;
					}
				}
			}
		}

		public Geometry2D.Size2D CalculatePageRenderSize()
		{
			if (Page == null)
			{
				return Geometry2D.Size2D.Empty;
			}

			Size  clientSize = ClientSize;

			Geometry2D.Size2D pageSizeMax = new Geometry2D.Size2D(clientSize, DpiX, DpiY, Page.PageUnitType);

			// The client size is treated as a zoomed extent under the page zoom and then mapped
			// back through the adjusted zoom. That way the render size follows the zoom that is
			// actually applied.
			pageSizeMax = Page.ZoomLevel.OriginalToZoomed(pageSizeMax);

			return AdjustedZoomLevel.ZoomedToOriginal(pageSizeMax);
		}

		/// <summary>
		/// Check this point to see if it should be allowed to glue to a VGP.  If this function returns true,
		/// then nothing prevents the VGP from being used to glue to this element.
		/// NOTE: This does do a type check to make sure the virtualGluePoint is a ConnectionPoint -- PlugPoints
		/// aren't designed to glue to eachother, so we don't want to mess with them.
		/// </summary>
		/// <param name="virtualGluePoint">The element point to check against.</param>
		/// <param name="start">Whether or not this is the start or end point of the virtual glue point.</param>
		/// <returns>True if this is a valid element to glue to, False otherwise.</returns>
		protected bool CanGlueToVirtualGluePoint(ElementPoint virtualGluePoint, bool start)
		{
			if(virtualGluePoint == null)
				return false;

			// An owner that refuses glue to this point rules it out, whatever its direction.
			if(virtualGluePoint.Owner.CanGlue(virtualGluePoint) == false)
				return false;

			if(virtualGluePoint is ConnectionPoint)
			{
				ConnectionPoint glueObject = (ConnectionPoint)virtualGluePoint;

				// If the start/end point connects to something else, we don't want to get all wacky.
				// Make sure that everything is kosher from a glue-in-out perspective.
				if(((int)glueObject.Type & (int)ConnectionPointType.OutGoing) != (int)ConnectionPointType.OutGoing
					&& start == true
					|| ((int)glueObject.Type & (int)ConnectionPointType.InComing) != (int)ConnectionPointType.InComing
					&& start == false)
				{
					return false;
				}
			}

			return true;
		}

		private bool CheckForConnectionPointsInContainer(IElementContainer container, Geometry2D.Rectangle2D testBounds, SimpleElementCollection elementsToExclude)
		{
			ICollection  elements = container.Elements;

			if(container is ElementContainer)
			{
				ElementContainer elemContainer = container as ElementContainer;
				// When a hit-testing grid exists, only the elements near the test bounds are
				// checked, not the whole container. Without a grid every element is scanned.
				if(elemContainer.HitTestingGrid != null)
				{
					elements = elemContainer.HitTestingGrid.GetElementsForHitTesting(testBounds);
				}
			}

			foreach(Element element in elements)
			{				
				if(element.IsVisible("Screen"))
				{					
					if(elementsToExclude.Contains(element) == false)
					{
						// An element that glues dynamically can accept glue anywhere, so its
						// points need no bounds test.
						if(element.CanGlueDynamically())
						{
							return true;
						}
						else
						{
							if(element.HasVisibleElementPoints(typeof(ConnectionPoint)))
							{
								foreach(ConnectionPoint connectionPoint in element.ConnectionPoints)
								{
									if(connectionPoint.Visible)
									{
										Geometry2D.Rectangle2D bounds = connectionPoint.Bounds;

										// Point bounds are in the element's own container space
										// and must be brought to page space before they are
										// compared with the test bounds.
										if(CoordinateConverter.ContainerToPage(element, bounds).Bounds.IntersectsWith(testBounds) == true)
										{
											return true;
										}
									}
								}
							}
						}

						// The search goes down into nested containers and uses the same exclusion
						// list at every depth.
						if(element is IElementContainer && CheckForConnectionPointsInContainer(element as IElementContainer, testBounds, elementsToExclude))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private bool CheckForPlugPointsInContainer(IElementContainer container, Geometry2D.Rectangle2D testBounds, SimpleElementCollection elementsToExclude)
		{
			ICollection  elements = container.Elements;

			if(container is ElementContainer)
			{
				ElementContainer elemContainer = container as ElementContainer;

				if(elemContainer.HitTestingGrid != null)
				{
					elements = elemContainer.HitTestingGrid.GetElementsForHitTesting(testBounds);
				}
			}

			foreach(Element element in elements)
			{				
				if(element.IsVisible("Screen"))
				{					
					if(elementsToExclude.Contains(element) == false)
					{
						if(element.HasVisibleElementPoints(typeof(PlugPoint), true)
							|| element.HasVisibleElementPoints(typeof(PlugPoint), false))
						{
							foreach(PlugPoint plugPoint in element.PlugPoints)
							{
								// Plug points that are already glued are skipped, because they
								// cannot take a merge.
								if(plugPoint.ConnectedTo == null)
								{
									Geometry2D.Rectangle2D bounds = plugPoint.Bounds;

									if(CoordinateConverter.ContainerToPage(element, bounds).Bounds.IntersectsWith(testBounds) == true)
									{
										return true;
									}
								}
							}
						}

						if(element is IElementContainer && CheckForPlugPointsInContainer(element as IElementContainer, testBounds, elementsToExclude))
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	
		public void CheckGluedPointIntegrity(ElementPoint elementPoint)
		{
			if (elementPoint == null)
			{
				throw new ArgumentNullException("elementPoint");
			}

			if (elementPoint is PlugPoint)
			{
				PlugPoint plugPoint = (PlugPoint)elementPoint;

				if (plugPoint.ConnectedTo != null)
				{
					Point2D plugPointLoc		= CoordinateConverter.ContainerToWorld(plugPoint.Owner, plugPoint.Location);
					Point2D plugPointLocConnected	= CoordinateConverter.ContainerToWorld(plugPoint.ConnectedTo.Owner, plugPoint.ConnectedTo.Location);

					// Both points are compared in world space. Any difference at all, however
					// small, breaks the glue, because there is no tolerance.
					if (plugPointLoc != plugPointLocConnected)
					{
						plugPoint.ConnectedTo = null;
					}
				}
			}
		}

		public void CheckGluedPointsIntegrity(Element element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			foreach (PlugPoint plugPoint in element.PlugPoints)
			{
				CheckGluedPointIntegrity(plugPoint);
			}
		}

		/// <summary>
		/// Clears the suspectGluePoints ArrayList (and removes any visual representation of the glue points on the screen)
		/// </summary>
		public void ClearSuspectGluePoints()
		{
			foreach(SuspectGluePoint gluePoint in suspectGluePoints)
			{
				// The hint area is repainted before the list is cleared, because the points are
				// needed to know what to erase.
				RedrawGlueHintArea(gluePoint, false);
			}

			suspectGluePoints.Clear();
		}

		public void CommitSuspectGluePoints()
		{
			for(int i = 0; i < suspectGluePoints.Count; i++)
			{
				((SuspectGluePoint)suspectGluePoints[i]).Commit();
			}
		}

		internal void CommitVirtualGluePoints(Element createdElement, PlugPoint start, PlugPoint end)
		{
			// First, we commit the virtual glue points...

			if (StartVirtualGluePoint != null)
			{
				// If the glue point isn't dynamic, and points isn't glued to anything, then we need
				//	to find the closest connection point...

				if (StartVirtualGluePoint.IsDynamic == false && 
					StartVirtualGluePoint.ConnectionPoint == null && EndVirtualGluePoint != null)
				{
					ConnectionPoint	startClosest = null;
					ConnectionPoint endClosest = null;

					// If the endpoint virtual glue point is connected...

					if (EndVirtualGluePoint.ConnectionPoint == null && (EndVirtualGluePoint.IsDynamic == false))
					{
						ElementFunctionality.GetClosestConnectionPoints(StartVirtualGluePoint.Element, EndVirtualGluePoint.Element, start, end, out startClosest, out endClosest);
					}
					else
					{
						Point2D closestTo = Point2D.Empty;

						if (EndVirtualGluePoint.IsDynamic)
						{
							closestTo = EndVirtualGluePoint.Location;
							closestTo = CoordinateConverter.PageToContainer(EndVirtualGluePoint.Element, closestTo);
						}
						else
						{
							closestTo = EndVirtualGluePoint.ConnectionPoint.Location;
						}

						// The other end's location is in its own container's space. When the
						// containers differ, it goes through world space into the start element's
						// container.
						if (StartVirtualGluePoint.Element.Container != EndVirtualGluePoint.Element.Container)
						{
							closestTo = CoordinateConverter.ContainerToWorld(EndVirtualGluePoint.Element, closestTo);
							closestTo = CoordinateConverter.WorldToContainer(StartVirtualGluePoint.Element, closestTo);
						}

						// A start end only takes an OutGoing point, which matches the direction
						// rule in CanGlueToVirtualGluePoint.
						startClosest = ElementFunctionality.GetClosestConnectionPoint(StartVirtualGluePoint.Element, ConnectionPointType.OutGoing, closestTo, start);
					}

					if (startClosest != null)
					{
						StartVirtualGluePoint.Element.Glue(start, startClosest);
					}
				}
				else
				{
					StartVirtualGluePoint.Commit(start);
				}
			}

			if (EndVirtualGluePoint != null)
			{
				// If the glue point isn't dynamic, and points isn't glued to anything, then we need
				//	to find the closest connection point...

				if (EndVirtualGluePoint.IsDynamic == false && 
					EndVirtualGluePoint.ConnectionPoint == null && StartVirtualGluePoint != null)
				{
					ConnectionPoint	startClosest = null;
					ConnectionPoint endClosest = null;

					// If the startpoint virtual glue point is connected...

					if (StartVirtualGluePoint.ConnectionPoint == null && (StartVirtualGluePoint.IsDynamic == false))
					{
						ElementFunctionality.GetClosestConnectionPoints(StartVirtualGluePoint.Element, EndVirtualGluePoint.Element, start, end, out startClosest, out endClosest);
					}
					else
					{
						Point2D closestTo = Point2D.Empty;

						if (StartVirtualGluePoint.IsDynamic)
						{
							closestTo = StartVirtualGluePoint.Location;
							closestTo = CoordinateConverter.PageToContainer(StartVirtualGluePoint.Element, closestTo);
						}
						else
						{
							closestTo = StartVirtualGluePoint.ConnectionPoint.Location;
						}

						if (StartVirtualGluePoint.Element.Container != EndVirtualGluePoint.Element.Container)
						{
							closestTo = CoordinateConverter.ContainerToWorld(StartVirtualGluePoint.Element, closestTo);
							closestTo = CoordinateConverter.WorldToContainer(EndVirtualGluePoint.Element, closestTo);
						}

						// An end only takes an InComing point.
						endClosest = ElementFunctionality.GetClosestConnectionPoint(EndVirtualGluePoint.Element, ConnectionPointType.InComing, closestTo, end);
					}

					if (endClosest != null)
					{
						EndVirtualGluePoint.Element.Glue(end, endClosest);
					}
				}
				else
				{
					EndVirtualGluePoint.Commit(end);
				}
			}

			// When both glued elements share a container, the new element is moved into that
			// container.
			if ((StartVirtualGluePoint != null) && 
				(StartVirtualGluePoint.Element != null)		&&
				(EndVirtualGluePoint != null)			&&
				(EndVirtualGluePoint.Element != null)		&&
				(StartVirtualGluePoint.Element.Container == EndVirtualGluePoint.Element.Container))
			{
				// So we set the container...

				createdElement.Container = StartVirtualGluePoint.Element.Container;

				// Now we set the z-order to one more than the maximum...

				if (StartVirtualGluePoint.Element != EndVirtualGluePoint.Element)
				{
					// Index 0 is the top of the z-order (MoveToTop moves there, DrawElements paints it
					// last), so the new element goes just beneath the lower of its two ends and is
					// drawn under both.
					int	maxZ = System.Math.Max(StartVirtualGluePoint.Element.GetZOrder(createdElement.Container), EndVirtualGluePoint.Element.GetZOrder(createdElement.Container));

					createdElement.Container.Elements.Move(createdElement, maxZ + 1);
				}
			}

			// It's going to move, so we reroute it...

			if ((StartVirtualGluePoint != null)		&&
				(EndVirtualGluePoint != null)		&&
				(createdElement is ElementRoutingLine) && 
				((ElementRoutingLine)createdElement).RerouteAutomatically)
			{
				((ElementRoutingLine)createdElement).Reroute(false);
			}

			// Both virtual glue points are cleared, so a later line does not reuse them.
			StartVirtualGluePoint = null;
			EndVirtualGluePoint = null;
		}

		internal Element CommitVirtualMergePoints(Element createdElement)
		{
			if (createdElement == null)
			{
				throw new ArgumentNullException("createdElement");
			}

			Element		startElement = (StartVirtualMergePoint != null ? StartVirtualMergePoint.Owner : null);
			Element		endElement = (EndVirtualMergePoint != null ? EndVirtualMergePoint.Owner : null);

			// The merge points are cleared before merging. Their owners have already been saved,
			// and the merge may replace those elements.
			StartVirtualMergePoint = null;
			EndVirtualMergePoint = null;

			Element		mergedElement = createdElement;

			if(startElement != null)
			{
				if(startElement.CanMerge(mergedElement) || mergedElement.CanMerge(startElement))
				{
					mergedElement = PrimitiveElementFunctionality.Merge(startElement, mergedElement, true);
				}
			}

			// When both ends are on the same element, it is merged only once.
			if(endElement != null && endElement != startElement)
			{
				if(mergedElement.CanMerge(endElement) || endElement.CanMerge(mergedElement))
				{
					mergedElement = PrimitiveElementFunctionality.Merge(mergedElement, endElement, true);
				}
			}

			LastBuiltElement = mergedElement;

			return mergedElement;
		}

		public Geometry2D.Point2D ControlToPage(Geometry2D.Point2D client)
		{
			if(Page == null)
				return client;

			Geometry2D.Point2D		point = AdjustedZoomLevel.ZoomedToOriginal(client);
			// The zoom is undone first and then the view origin is added. For example, at 200%
			// with the view starting at (10,10), a client point of (40,40) maps to (30,30).
			point.Offset(Page.PageView.ViewRectangle.Location);
			return point;
		}

		public Geometry2D.Rectangle2D ControlToPage(Geometry2D.Rectangle2D client)
		{
			// Only the location is shifted by the view origin; the size is scaled alone.
			return new Geometry2D.Rectangle2D(ControlToPage(client.Location), ControlToPage(client.Size));
		}
	
		public Geometry2D.Size2D ControlToPage(Geometry2D.Size2D client)
		{
			if(Page == null)
				return client;

			return AdjustedZoomLevel.ZoomedToOriginal(client);
		}

		public Measurement.MeasurementUnit ControlToPage(Measurement.MeasurementUnit client)
		{
			if(Page == null)
				return client;

			return AdjustedZoomLevel.ZoomedToOriginal(client);
		}

		public Geometry2D.Point2D ControlToWorld(Geometry2D.Point2D client)
		{
			if(Page == null)
				return client;

			return Page.PageToWorld(ControlToPage(client));
		}

		public Geometry2D.Rectangle2D ControlToWorld(Geometry2D.Rectangle2D client)
		{
			return new Geometry2D.Rectangle2D(ControlToWorld(client.Location), ControlToWorld(client.Size));
		}

		public Geometry2D.Size2D ControlToWorld(Geometry2D.Size2D client)
		{
			if(Page == null)
				return client;

			return Page.PageToWorld(ControlToPage(client));
		}

		protected virtual void DrawBackground(IRenderEngine engine, Rectangle2D viewRect)
		{
			if (engine == null)
			{
				throw new ArgumentNullException("engine");
			}

			if (Page != null)
			{
				Measurement.MeasurementUnit width = viewRect.Width;

				// Nothing is drawn when either side of the view is empty.
				if(width.IsEmpty == false)
				{
					Measurement.MeasurementUnit height = viewRect.Height;
				
					if(height.IsEmpty == false)
					{
						var unitType = engine.Graphics.UnitType;

						using(Background background = new Background(true))
						{
							background.Fill.Color = this.BackColor;
							background.Render(engine, viewRect);
						}

						// The order matters: the control back colour first, then the document,
						// then the page background, then gridlines on top.
						Page.Document.DrawBackground(engine);
						Page.DrawBackground(engine);
						Page.DrawGridlines(engine);
					}
				}
			}
		}

		protected virtual SimpleElementCollection DrawContents(IRenderEngine engine, Geometry2D.Rectangle2D viewRect)
		{
			if (engine == null)
			{
				throw new ArgumentNullException("engine");
			}

			if (Page == null)
			{
				return new SimpleElementCollection();
			}

			Measurement.MeasurementUnit width = viewRect.Width;

			if(width.IsEmpty)
			{
				return new SimpleElementCollection();
			}
				
			Measurement.MeasurementUnit height = viewRect.Height;

			if(height.IsEmpty == true)
			{
				return new SimpleElementCollection();
			}

			// Guides are drawn before the contents, so elements paint over them.
			Page.DrawGuides(engine);
			return Page.DrawContents(engine);
		}

		protected virtual void DrawCurrentTool(IRenderEngine engine, Geometry2D.Rectangle2D viewRect)
		{
			if (engine == null)
			{
				throw new ArgumentNullException("engine");
			}

			if (CurrentTool != null)
			{
				// Tools paint with raw GDI+, so only a GDI+ engine shows the tool.
				if(engine.Graphics is Rendering.GdiPlus.GdiGraphics)
				{
					Graphics graphics = engine.Graphics.Graphics;

					GraphicsState state = graphics.Save();
					// The engine's page transform is reset so the tool draws in plain control
					// pixels. It is restored afterwards, so later drawing keeps the engine's
					// state.
					graphics.RenderingOrigin = System.Drawing.Point.Empty;
					graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
					graphics.PageScale = 1.0F;
					graphics.ResetTransform();

					CurrentTool.Draw(graphics);

					graphics.Restore(state);
				}
			}
		}

		protected void DrawGlueHint(SuspectGluePoint gluePoint, IRenderGraphics graphics)
		{
			ElementPoint			glueElement;
			Geometry2D.Size2D		offset;

			if(gluePoint.IsDynamic)
			{
				glueElement = gluePoint.PlugPoint;
				offset = gluePoint.InteractiveOffset;
			}
			else
			{
				// We want to use the connection point that is "closest" to the plug point,
				// since we are trying to only use the plug point for glueing dynamically.
				glueElement = (gluePoint.PlugPoint.Owner == gluePoint.StaticElement ? (ElementPoint)gluePoint.PlugPoint : (ElementPoint)gluePoint.ConnectionPoint);
				offset = Geometry2D.Size2D.Empty;
			}

			DrawGlueHint(glueElement, offset, gluePoint.IsDynamic, gluePoint.CanCommit(), graphics);
		}
	}
}
