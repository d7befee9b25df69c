using System;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DesktopHost.Tools;

namespace IxdaLio.DesktopHost
{
   /// <summary>
   /// Represents the user control on which pages are displayed. Provides a built-in mode of operation for common actions such as 
   /// moving, sizing, rotating and linking <see cref="IxdaLio.CycadDOM.Element"/> objects.
   /// </summary>
   /// <remarks >
   /// <para>
   /// Provides a built in modes of operation for common actions such as: moving, sizing, rotatting and linking <see cref="IxdaLio.CycadDOM.Element"/> objects.
   /// </para>
   /// </remarks>
   /// <design>
   /// <para>
   /// <img src="PageViewer_and_PageView.gif"/>
   /// </para>
   /// <para>
   /// <see cref="PageViewer"/> is an abstract visualization of a <see cref="IxdaLio.CycadDOM.Page"/>.<br/>
   /// It is used to display the content of a <see cref="IxdaLio.CycadDOM.Page"/> and it handles all types of interactivity.<br/>
   /// It can be associated with a <see cref="DesktopHost"/> to provide automatic interactivity tools but it can be used without this association.<br/>
   /// <see cref="DesktopHost"/> has one or more <see cref="PageViewer"/><br/> associated with it, and the associated <see cref="PageViewer"/> instances 
   /// are stored in a <see cref="PageViewerCollection"/> instance referenced by the <see cref="DesktopHost.PageViewers"/> property. the <see cref="DesktopHost"/> 
   /// and the <see cref="PageViewer"/> share the following objects:
   /// </para>
   /// <list type="bullet">
   ///  <item>
   ///   <term><see cref="DesktopHost.History"/></term>
   /// </item>
   ///  <item>
   ///   <term><see cref="DesktopHost.Layers"/></term>
   ///  </item>
   ///  <item>
   ///   <term><see cref="DesktopHost.Page"/></term>
   ///  </item>
   ///  <item>
   ///   <term><see cref="DesktopHost.PageViewers"/></term>
   ///  </item>
   ///  <item>
   ///   <term><see cref="DesktopHost.ToolboxViewers"/></term>
   ///  </item>
   ///  <item>
   ///   <term><see cref="DesktopHost.View"/></term>.
   ///  </item>
   /// </list>
   /// </design>
   public partial class PageViewer : UserControl
   {
      #region Method region.


      /// <summary>
      /// The control point is converted to page space: pixels are turned into page units with the
      /// viewer's DPI, and then ControlToPage maps the result into the page. It returns null when
      /// no page is shown.
      /// </summary>
      public Element GetTargetElement(Point testPoint, IMeasurementUnit padWidth, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         // The point is converted from pixels to the page's unit type before ControlToPage, which
         // expects page units.
         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (this.GetTargetElement(testPointInPage, padWidth, elementsToExclude));
      }



      /// <summary>
      /// Return the highest element at the specified coordinates and search in the <paramref name="container"/>.
      /// </summary>
      /// <param name="container">The container to search in.</param>
      /// <param name="testPoint">test point coordinates in page units.</param>
      /// <param name="elementsToExclude">The objects which will not be tested.</param>
      /// <param name="padWidth">The pad width to use as the matching threshold when testing <paramref name="testPoint"/>.</param>
      private Element GetTargetElementInContainer(IElementContainer container, Point2D testPoint, IMeasurementUnit padWidth, SimpleElementCollection elementsToExclude)
      {
         if (container == null)
         {
            throw new System.ArgumentNullException("container");
         }

         Element result = null;
         System.Collections.ICollection elements = null;

         // Candidate elements come from the hit-testing grid when there is one, which narrows the
         // set to those near testPoint widened by padWidth. Without a grid, a page falls back to
         // this viewer's VisibleElements and any other container to all of its Elements.
         if (container is Page)
         {
            if ((container as Page).HitTestingGrid != null)
            {
               elements = (container as Page).HitTestingGrid.GetElementsForHitTesting(testPoint, padWidth);
            }
            else
            {
               elements = this.VisibleElements;
            }
         }
         else
         {
            if (container is ElementContainer && (container as ElementContainer).HitTestingGrid != null)
            {
               elements = (container as ElementContainer).HitTestingGrid.GetElementsForHitTesting(testPoint, padWidth);
            }
            else
            {
               elements = container.Elements;
            }
         }

         // The first element in enumeration order that passes the filters and the hit test wins,
         // and no later element is tried. The order of the grid result or of VisibleElements
         // therefore decides which of two overlapping elements is returned.
         foreach (Element element in elements)
         {
            // Detached elements (Page null), excluded ones and those hidden for the "Screen"
            // target are skipped. elementsToExclude must not be null, because Contains is called
            // on it for every candidate; pass an empty collection to exclude nothing.
            if (element.Page != null && !elementsToExclude.Contains(element) && element.IsVisible("Screen"))
            {
               if (element.HitTest(testPoint, padWidth))
               {
                  result = element;

                  // Once an element is hit, the search drills into containers so the deepest hit
                  // child is returned rather than the group that holds it. The outer test uses
                  // ElementContainer, while the loop accepts any IElementContainer that the
                  // recursion returns.
                  if (result is ElementContainer)
                  {
                     while (result is IElementContainer)
                     {
                        IElementContainer resultAsElementContainer = result as IElementContainer;

                        if (resultAsElementContainer is ElementContainer)
                        {
                           // A locked container is returned as a whole, so its children can never
                           // be picked through it. This keeps a locked group acting as one element
                           // for clicks and tools.
                           if ((resultAsElementContainer as ElementContainer).Locked)
                           {
                              // This container is locked -- do not try to break down to
                              // children elements
                              break;
                           }
                        }
                        // The hit test was a success and it works in the container => breakdown to children elements
                        result = GetTargetElementInContainer(resultAsElementContainer, testPoint, padWidth, elementsToExclude);
                        // A null result means the point lies inside the container's hit area but
                        // on none of its children. The container itself is then the target, so a
                        // hit on a group's empty space still selects the group.
                        if (result == null)
                        {
                           result = resultAsElementContainer as Element;
                           break;
                        }
                     }
                  }
               }

               if (result != null)
               {
                  return (result);
               }
            }
         }

         return (result);
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(IxdaLio.CycadDOM.Geometry2D.Point2D)"/> if needed).</remarks>
      /// <param name="testPoint">Test point coordinates in the coordinate space of this view (<see cref="System.Drawing.Pen.ScaleTransform"/> to convert from screen coordinates to unit type based coordinates).</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         // These overloads only fill in defaults: ElementPoint as the type and an empty exclusion
         // collection. The overloads that take a Point convert from control to page space first.
         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPoint,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Point2D, bool, bool)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this <see cref="PageViewer"/> (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="testPoint">Test point coordinates in the coordinate space of this <see cref="PageViewer"/>.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPointInPage,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      public ElementPoint GetTargetElementPoint(Point2D testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPoint,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, IMeasurementUnit, bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="testPoint">Test point coordinates in the coordinate space of this view (<see cref="System.Drawing.Pen.ScaleTransform"/> to convert from screen coordinates to unit type based coordinates).</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPoint,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      public ElementPoint GetTargetElementPoint(Point testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPointInPage,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Point2D, bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="testPoint">Test point coordinates in the coordinate space of this view (<see cref="System.Drawing.Pen.ScaleTransform"/> to convert from screen coordinates to unit type based coordinates).</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPointInPage,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point, bool, bool, SimpleElementCollection)"/> but with a <see cref="SimpleElementCollection"/> instance as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="type"><see cref="Type"/> of <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Coordinates of the test point in the page space.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Type type, Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPoint,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, bool, bool)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <param name="type"><see cref="Type"/> of <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Coordinates of the test point in the view control space.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Type type, Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPointInPage,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, IMeasurementUnit, bool, bool, SimpleElementCollection)"/> but with a <see cref="IxdaLio.CycadDOM.Geometry2D.Point2D"/> and <see cref="SimpleElementCollection"/> instance instead of a <see cref="System.Drawing.Point"/>.
      /// </summary>
      /// <param name="testPoint">Coordinates of the test point in the view control space.</param>
      /// <param name="padWidth">Pad width to use as test threshold.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Point2D testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPoint,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(IxdaLio.CycadDOM.Geometry2D.Point2D ,IMeasurementUnit , bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/> instead of a <see cref="IxdaLio.CycadDOM.Geometry2D.Point2D"/> and <see cref="SimpleElementCollection"/> instance instead of a <see cref="System.Drawing.Point"/>.
      /// </summary>
      /// <param name="testPoint">coordinates of the test point in the view control space.</param>
      /// <param name="padWidth">pad width to use as test threshold.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      public ElementPoint GetTargetElementPoint(Point testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              typeof(ElementPoint),
                                              testPointInPage,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, bool, bool, SimpleElementCollection)"/> but with a <see cref="SimpleElementCollection"/> instance.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="type"><see cref="Type"/> of <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Coordinates of the test point in the page space.</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Type type, Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         // This overload uses the viewer's default pad size from GetPadSizeForHitTesting rather
         // than a caller-supplied threshold.
         return (this.GetTargetElementPointInContainer
                  (
                  Page,
                  type,
                  testPoint,
                  this.GetPadSizeForHitTesting(),
                  testOnlySelectedElements,
                  testOnlyVisibleElementPoints,
                  elementsToExclude
                  ));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/>
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="type"><see cref="Type"/> of <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Test point coordinates in the coordinate space of this view (<see cref="System.Drawing.Pen.ScaleTransform"/> to convert from screen coordinates to unit type based coordinates).</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Type type, System.Drawing.Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPointInPage,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, Point2D, IMeasurementUnit, bool, bool, SimpleElementCollection)"/> but with a <see cref="System.Drawing.Point"/> as input.
      /// </summary>
      /// <remarks>The coordinates need to be in the coordinate space of this view (call <see cref="PageToControl(Point2D)"/> if needed).</remarks>
      /// <param name="type"><see cref="Type"/> of <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Coordinates of the test point in the view control space.</param>
      /// <param name="padWidth">Pad width to use as test threshold.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <returns>The <see cref="ElementPoint"/>.</returns>
      public ElementPoint GetTargetElementPoint(Type type, Point2D testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPoint,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, System.Drawing.Point, bool, bool, SimpleElementCollection)"/> but with a <see cref="SimpleElementCollection"/> instance and a <see cref="IxdaLio.CycadDOM.Geometry2D.Point2D"/> instead of a <see cref="System.Drawing.Point"/>.
      /// </summary>
      public ElementPoint GetTargetElementPoint(Type type, Point2D testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         return (this.GetTargetElementPointInContainer(
                                                           Page,
                                                           type,
                                                           testPoint,
                                                           padWidth,
                                                           testOnlySelectedElements,
                                                           testOnlyVisibleElementPoints,
                                                           elementsToExclude));
      }



      /// <summary>
      /// Same as <see cref="GetTargetElementPoint(Type, System.Drawing.Point, bool, bool, SimpleElementCollection)"/> but with a <see cref="SimpleElementCollection"/> instance and a <see cref="IMeasurementUnit"/> as input.
      /// </summary>
      public ElementPoint GetTargetElementPoint(Type type, System.Drawing.Point testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPointInPage,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              new SimpleElementCollection()));
      }



      public ElementPoint GetTargetElementPoint(Type type, System.Drawing.Point testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         if (Page == null)
         {
            return (null);
         }

         Point2D testPointInPage = new Point2D(testPoint, this.DpiX, this.DpiY, Page.PageUnitType);

         testPointInPage = this.ControlToPage(testPointInPage);

         return (
                this.GetTargetElementPoint(
                                              type,
                                              testPointInPage,
                                              padWidth,
                                              testOnlySelectedElements,
                                              testOnlyVisibleElementPoints,
                                              elementsToExclude));
      }



      /// <summary>
      /// Return the highest <see cref="ElementPoint"/> of type <paramref name="type"/> at the specified coordinates and <paramref name="container"/>.
      /// </summary>
      /// <param name="container">The <see cref="IElementContainer"/>to search in.</param>
      /// <param name="type">The <see cref="Type"/> of the <see cref="ElementPoint"/> to search.</param>
      /// <param name="testPoint">Hit test point.</param>
      /// <param name="padWidth">Pad width of <paramref name="testPoint"/> to use for hit test.</param>
      /// <param name="testOnlySelectedElements">Whether the search should be done only on the selected elements and their content or for all elements including their content also.</param>
      /// <param name="testOnlyVisibleElementPoints">Whether the search should be done only on the visible elementspoints or on all elementpooints.</param>
      /// <param name="elementsToExclude">The <see cref="Element"/>s to exclude during hit test.</param>
      private ElementPoint GetTargetElementPointInContainer(IElementContainer container, Type type, Point2D testPoint, IMeasurementUnit padWidth, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
      {
         // type and container are required. The public overloads always pass Page, and they return
         // null before this point when there is no page.
         if (type == null)
         {
            throw new System.ArgumentNullException("type");
         }

         if (container == null)
         {
            throw new System.ArgumentNullException("container");
         }

         ElementPoint result = null;
         System.Collections.ICollection elements = null;

         if (container is Page)
         {
            if ((container as Page).HitTestingGrid != null)
            {
               elements = ((container as Page).HitTestingGrid.GetElementsForHitTesting(testPoint, padWidth));
            }
            else
            {
               elements = this.VisibleElements;
            }
         }
         else
         {
            if (container is ElementContainer && (container as ElementContainer).HitTestingGrid != null)
            {
               elements = (container as ElementContainer).HitTestingGrid.GetElementsForHitTesting(testPoint, padWidth);
            }
            else
            {
               elements = container.Elements;
            }
         }

         foreach (Element element in elements)
         {
            if (element.Page != null && !elementsToExclude.Contains(element) && element.IsVisible("Screen"))
            {
               // With testOnlySelectedElements set, an unselected container still qualifies when
               // it holds a selected element, so points of selected children inside unselected
               // groups stay reachable.
               if (testOnlySelectedElements == false || element.Selected || element is ElementContainer && ((element as ElementContainer).HasSelectedElement() == true))
               {
                  result = element.HitTestElementPoint(type, testPoint, padWidth, testOnlyVisibleElementPoints);

                  // The search descends into a container only when the container's own points
                  // miss, so a point on the container wins over one on a child at the same spot.
                  if (result == null && element is IElementContainer)
                  {
                     // The points' bounds are in the container's coordinate space and must be
                     // converted to page space before they are compared with testPoint, which is
                     // in page units. The check lets the search skip containers whose points all
                     // lie away from the test point.
                     Rectangle2D boundingBoxInContainerCoordinateSpace = element.GetElementPointsBounds(type, testOnlyVisibleElementPoints);
                     Rectangle2D boundingBoxInPageCoordinateSpace = CoordinateConverter.ContainerToPage(element, boundingBoxInContainerCoordinateSpace).Bounds;

                     if (boundingBoxInPageCoordinateSpace.Contains(testPoint, padWidth))
                     {
                        result = GetTargetElementPointInContainer(element as IElementContainer, type, testPoint, padWidth, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
                     }
                  }

                  // A hit returns at once. A miss leaves result null and the loop goes on, so the
                  // method returns null only when no candidate matched.
                  if (result != null)
                  {
                     return (result);
                  }
               }
            }
         }

         return (result);
      }




      /// <summary>
      /// Return the tooltip text of the specified <see cref="Element"/>
      /// </summary>
      protected virtual string GetTooltipText()
      {
         // An element point under the mouse takes precedence over any element. Otherwise the
         // search walks up the containers to the first non-empty tooltip, and it returns an empty
         // string, never null, when none is found.
         string result = string.Empty;

         if (mouseOverElementPoint != null)
         {
            return (mouseOverElementPoint.Description);
         }

         if (this.mouseOverElement != null)
         {
            Element element = mouseOverElement;

            while (element != null)
            {
               if (element.Tooltip != null && element.Tooltip.Length > 0)
               {
                  return (element.Tooltip);
               }

               element = element.Container as Element;
            }
         }

         return (result);
      }



      /// <summary>
      /// Each call adds another handler, so calling this twice makes every owner property change
      /// arrive twice.
      /// </summary>
      public void HookOwnerEvents()
      {
         if (this.Owner != null)
         {
            this.Owner.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnOwnerPropertyChanged);
         }
      }



      /// <summary>
      /// Hook page events.
      /// </summary>
      public void HookPageEvents()
      {
         // Every call subscribes again, so calling this twice doubles each notification. The page
         // must be unhooked before it is replaced, or the old page keeps calling this viewer.
         if (Page != null)
         {
            Page.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPagePropertyChanged);
            Page.Elements.CollectionChanging += new System.ComponentModel.CollectionChangeEventHandler(this.OnPageElementsCollectionChanging);
            Page.Elements.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.OnPageElementsCollectionChanged);
            Page.Layers.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.OnPageLayersCollectionChanged);
            Page.PageView.PropertyChanging += new System.ComponentModel.PropertyChangedEventHandler(this.OnPageViewPropertyChanging);
            Page.PageView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPageViewPropertyChanged);
         }
      }



      /// <summary>
      /// Arrow keys are treated as input keys instead of focus navigation, so the control receives
      /// them in its key events. The bit test also matches them when Shift, Control or Alt is
      /// added, because the modifiers are high bits.
      /// </summary>
      protected override bool IsInputKey(Keys keyData)
      {
         return
             ((keyData & Keys.Left) == Keys.Left || (keyData & Keys.Up) == Keys.Up || (keyData & Keys.Right) == Keys.Right || (keyData & Keys.Down) == Keys.Down) ||
              base.IsInputKey(keyData);
      }



      /// <summary>
      /// The flag is cleared first. The page bounding rectangle is then recalculated and replaces
      /// the old one before the page view normalizes its pad area, so the view works from the
      /// current bounds.
      /// </summary>
      protected void NormalizePadArea()
      {
         if (Page != null)
         {
            this.NeedNormalizePadArea = false;
            Page.UpdatePageBoundingRectangle(Page.CalculatePageBoundingRectangle(), System.Drawing.Drawing2D.CombineMode.Replace);
            Page.PageView.NormalizePadArea();
         }
      }



      protected override void OnClick(EventArgs e)
      {
         // ContextMenu is null while base.OnClick raises the Click event, so Click handlers read
         // no menu here. It is restored right after, so the right-click menu still works for later
         // input.
         ContextMenu contextMenu = this.ContextMenu;

         this.ContextMenu = null;

         base.OnClick(e);

         this.ContextMenu = contextMenu;

         this.Focus();

         if (Page != null)
         {
            Point controlPoint = this.PointToClient(Control.MousePosition);

            // With no active tool, the owner's current tool info decides whether elements get
            // mouse notifications, so Owner must be set in that case. With an active tool, the
            // tool's own setting decides.
            if ((currentTool == null && this.Owner.CurrentToolInfo.NotifyElementMouseEvents ||
                 currentTool != null && currentTool.NotifyElementMouseEvents))
            {
               // Click gives no mouse arguments, so the button is taken from buttonForClickEvent
               // and the position is the current cursor position converted to client coordinates.
               MouseEventArgs args = new MouseEventArgs(this.buttonForClickEvent, 0, controlPoint.X, controlPoint.Y, 0);
               Point2D pagePoint = ControlToPage(new Point2D(controlPoint, this.DpiX, this.DpiY, Page.PageUnitType));
               DiagramMouseEventArgs pageArgs = new DiagramMouseEventArgs(args, pagePoint);

               if (this.MouseOverElement != null)
               {
                  //The mouse is over an element
                  Element element = this.MouseOverElement;

                  // The click goes to the outermost element that holds the one under the mouse,
                  // not to the inner child. After it, the element point and then the page get the
                  // same arguments, in that order.
                  while (element.Container is Element)
                  {
                     element = element.Container as Element;
                  }
                  element.RaiseClickEvent(pageArgs);
               }
               if (MouseOverElementPoint != null)
               {
                  //The mouse is over an element point
                  MouseOverElementPoint.RaiseClickEvent(pageArgs);
               }
               Page.RaiseClickEvent(pageArgs);
            }
         }
      }



      protected override void OnDoubleClick(EventArgs e)
      {
         base.OnDoubleClick(e);

         this.Focus();

         if (Page != null)
         {
            Point point = this.PointToClient(Control.MousePosition);
            MouseEventArgs args = new MouseEventArgs(this.buttonForClickEvent, 0, point.X, point.Y, 0);
            Point2D pagePoint = ControlToPage(new Point2D(point, this.DpiX, this.DpiY, Page.PageUnitType));
            DiagramMouseEventArgs pageArgs = new DiagramMouseEventArgs(args, pagePoint);

            if (this.currentTool == null && this.Owner.CurrentToolInfo.NotifyElementMouseEvents ||
                   this.currentTool != null && this.currentTool.NotifyElementMouseEvents)
            {
               if (this.MouseOverElement != null)
               {
                  ////The mouse is over an element
                  Element element = this.MouseOverElement;

                  while (element.Container is Element)
                  {
                     element = element.Container as Element;
                  }
                  element.RaiseDoubleClickEvent(pageArgs);
               }
               if (this.MouseOverElementPoint != null)
               {
                  ////The mouse is over an element point
                  this.MouseOverElementPoint.RaiseDoubleClickEvent(pageArgs);
               }
               Page.RaiseDoubleClickEvent(pageArgs);
            }

            // The tool's bounds are captured before OnDoubleClick so that both the old and the new
            // tool area are repainted. When the old bounds are empty, only the new bounds are
            // used.
            if (this.currentTool != null)
            {
               //Update the tool according to the mouse position
               Rectangle bounds = this.currentTool.BoundingRectangle;
               Point mousePosition = GetMousePositionForCurrentToolMouseEvent(args);

               // The tool returns the tool to continue with, or null to end. A null result
               // releases the tool, and the mouse-over element and point are refreshed from the
               // current position.
               this.currentTool = this.currentTool.OnDoubleClick(mousePosition, MouseButtons);
               if (this.currentTool != null)
               {
                  Rectangle newBounds = this.currentTool.BoundingRectangle;

                  if (!bounds.Size.IsEmpty)
                  {
                     bounds = System.Drawing.Rectangle.Union(bounds, newBounds);
                  }
                  else
                  {
                     bounds = newBounds;
                  }
               }
               else
               {
                  //Release the tool capture!
                  this.UpdateMouseOverObjects(pageArgs);
               }
               if (!bounds.Size.IsEmpty)
               {
                  this.Invalidate(bounds);
                  // The immediate Update is skipped during a bulk update. The area is only
                  // invalidated then, so repeated changes do not each force a repaint.
                  if (Page == null || Page.BulkUpdate == false)
                  {
                     this.Update();
                  }
               }
            }
            else
            {
               //Create the tool
               this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
               if (this.currentTool != null)
               {
                  this.currentTool.Initialize(this.Owner, this);

                  // The bounds start empty, so only the area of the new tool is repainted.
                  Rectangle bounds = System.Drawing.Rectangle.Empty;
                  Point mousePosition = GetMousePositionForCurrentToolMouseEvent(args);

                  this.currentTool = this.currentTool.OnDoubleClick(mousePosition, MouseButtons);
                  if (this.currentTool != null)
                  {
                     Rectangle newBounds = this.currentTool.BoundingRectangle;

                     if (!bounds.Size.IsEmpty)
                     {
                        bounds = System.Drawing.Rectangle.Union(bounds, newBounds);
                     }
                     else
                     {
                        bounds = newBounds;
                     }
                  }
                  else
                  {
                     //Release the tool capture!
                     this.UpdateMouseOverObjects(pageArgs);
                  }
                  if (!bounds.Size.IsEmpty)
                  {
                     this.Invalidate(bounds);
                     if (Page == null || Page.BulkUpdate == false)
                     {
                        this.Update();
                     }
                  }
               }
            }
         }
      }



      protected override void OnDragDrop(DragEventArgs e)
      {
         if (Page != null)
         {
            Point controlPoint = this.PointToClient(new Point(e.X, e.Y));
            // DragEventArgs carries screen coordinates, so they are converted to client
            // coordinates first. Each axis is then turned into page units with its own DPI, since
            // DpiX and DpiY may differ.
            Point2D pagePoint = ControlToPage(new Point2D(UnitPixel.FromPixel(controlPoint.X, this.DpiX, Page.PageUnitType),
                                                              UnitPixel.FromPixel(controlPoint.Y, this.DpiY, Page.PageUnitType)));
            DiagramDragEventArgs pageArgs = new DiagramDragEventArgs(e, pagePoint);

            if (this.DragOverElement != null)
            {
               this.DragOverElement.RaiseDragDropEvent(pageArgs);
               // The drag-over target is cleared after the drop, so the next drag starts with no
               // target.
               this.dragOverElement = null;
            }

            // The page handles the drop after the target element and sets the final Effect.
            // Because base.OnDragDrop runs afterwards, DragDrop subscribers of the control see
            // that effect.
            Page.RaiseDragDropEvent(pageArgs);
            e.Effect = pageArgs.Effect;
         }

         base.OnDragDrop(e);

         if (this.Page != null)
         {
            // DropTargetContainer is reset after the drop, so no later drag starts with a stale
            // target container.
            this.Page.DropTargetContainer = null;
         }
      }



      protected override void OnDragEnter(DragEventArgs e)
      {
         base.OnDragEnter(e);

         if (Page != null)
         {
            Point controlPoint = this.PointToClient(new Point(e.X, e.Y));
            Point2D pagePoint = ControlToPage(new Point2D(UnitPixel.FromPixel(controlPoint.X, this.DpiX, Page.PageUnitType),
                                                              UnitPixel.FromPixel(controlPoint.Y, this.DpiY, Page.PageUnitType)));
            DiagramDragEventArgs pageArgs = new DiagramDragEventArgs(e, pagePoint);
            // The drag target is lifted to its outermost element in the same way as for clicks, so
            // drag events go to the top-level element.
            Element element = GetMouseTargetElement();

            if (element != null)
            {
               while (element.Container is Element)
               {
                  element = element.Container as Element;
               }
            }
            SetDragOverElement(element, pageArgs);
            // The page's effect becomes the effect of the drag-enter event.
            Page.RaiseDragEnterEvent(pageArgs);
            e.Effect = pageArgs.Effect;
         }
      }



      protected override void OnDragLeave(EventArgs e)
      {
         base.OnDragLeave(e);

         if (Page != null)
         {
            Point point = this.PointToClient(Control.MousePosition);
            // The key state is built in the layout that DragEventArgs.KeyState uses: left 1, right
            // 2, Shift 4, Ctrl 8, middle 16, Alt 32. For example, the left button held with Ctrl
            // gives 1 | 8 = 9.
            int effectiveMouseButtons = ((MouseButtons & MouseButtons.Left) == MouseButtons.Left ? 1 : 0) |
                                            ((MouseButtons & MouseButtons.Right) == MouseButtons.Right ? 2 : 0) |
                                            ((MouseButtons & MouseButtons.Middle) == MouseButtons.Middle ? 16 : 0) |
                                            ((ModifierKeys & Keys.Shift) == Keys.Shift ? 4 : 0) |
                                            ((ModifierKeys & Keys.Control) == Keys.Control ? 8 : 0) |
                                            ((ModifierKeys & Keys.Alt) == Keys.Alt ? 32 : 0);
            // The leave event carries no data and no position, so the arguments are made up with
            // null data, all effects allowed and Move as the effect.
            DragEventArgs dragArgs = new System.Windows.Forms.DragEventArgs(null, effectiveMouseButtons, point.X, point.Y,
                                                                   System.Windows.Forms.DragDropEffects.All,
                                                                   System.Windows.Forms.DragDropEffects.Move);
            Point2D pagePoint = this.ControlToPage(new Point2D(point, this.DpiX, this.DpiY, Page.PageUnitType));
            DiagramDragEventArgs pageArgs = new DiagramDragEventArgs(dragArgs, pagePoint);

            // The drag-over target is cleared before the page hears of the leave, so the target
            // element is released first.
            this.SetDragOverElement(null, pageArgs);

            Page.RaiseDragLeaveEvent(pageArgs);

            Page.DropTargetContainer = null;
         }
      }



      protected override void OnDragOver(DragEventArgs e)
      {
         base.OnDragOver(e);

         if (Page != null)
         {
            Point controlPoint = this.PointToClient(new Point(e.X, e.Y));
            Point2D pointInPageCoordinates = ControlToPage(new Point2D(UnitPixel.FromPixel(controlPoint.X, this.DpiX, Page.PageUnitType),
                                                              UnitPixel.FromPixel(controlPoint.Y, this.DpiY, Page.PageUnitType)));
            DiagramDragEventArgs pageArgs = new DiagramDragEventArgs(e, pointInPageCoordinates);
            Element element = GetMouseTargetElement();

            if (element != null)
            {
               while (element.Container is Element)
               {
                  element = element.Container as Element;
               }
            }

            SetDragOverElement(element, pageArgs);

            // The element under the cursor gets DragOver before the page. The page runs last, so
            // its Effect is the one passed back to Windows Forms.
            if (this.DragOverElement != null)
            {
               this.DragOverElement.RaiseDragOverEvent(pageArgs);
            }

            Page.RaiseDragOverEvent(pageArgs);

            e.Effect = pageArgs.Effect;
         }
      }



      protected virtual void OnEndInteractiveEdit(System.EventArgs e)
      {
         // This raises the end-of-interactive-edit handler, if any, with empty arguments whatever
         // e holds.
         if (this.EndInteractiveEditDelegate != null)
         {
            this.EndInteractiveEditDelegate(this, EventArgs.Empty);
         }
      }



      /// <summary>
      /// Handle the enter event.
      /// </summary>
      /// <param name="e"></param>
      [System.ComponentModel.Description("Handles the Enter event for this control.")]
      protected override void OnEnter(System.EventArgs e)
      {
         base.OnEnter(e);

         // The virtual mouse position is refreshed when the control gains focus, so
         // keyboard-driven tools start from the current position.
         this.UpdateVirtualMousePosition();
      }

      #endregion //Method region.





   }
}
