/*
 * Loads an element-only library template onto a page for editing and writes the edited elements
 * back into a template. BuildFromTemplate checks the template's clipping, measures the elements'
 * combined render area to size the page, pastes the elements at the page centre, keeps its own
 * clone of the template and clears the document's dirty flag. SaveToTemplate copies the page's
 * current elements into a new clipping and installs it, with the stored clone's editor info, on
 * the target template. Both rely on the page's Document being a TemplateEditorDocument, and
 * SaveToTemplate needs BuildFromTemplate to have run first, since only that sets this.Template.
 */
using System;
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Page used to edit a library template.
	/// </summary>
	public class TemplateEditorPage : Page
	{
		#region private fields		
		/// <summary>
		/// Clone made by BuildFromTemplate; the page owns it and disposes it in ExecuteDispose.
		/// </summary>
		[Description("The currently loaded template.")]
		private Template template;
		#endregion
		#region Public development methods
		/// <summary>
		/// Build the page based on the supplied template
		/// </summary>
		/// <param name="template"></param>
		/// <param name="includeMargin"></param>
		public void BuildFromTemplate(Template template, bool includeMargin)
		{
			if (template.DocumentClipping.Type != IxdaLio.DrariRix.Clipboard.DocumentClippingType.Element)
				throw new Exception("No support for non-element templates");

			IxdaLio.DrariRix.Clipboard.ElementClipping clipping 
				= template.DocumentClipping as IxdaLio.DrariRix.Clipboard.ElementClipping;
			if (clipping == null)
				throw new Exception("Could not get the template's element clipping");
			if (clipping.Elements.Count == 0)
				throw new Exception("Malformed template clipping, no elements?");

			Rectangle2D templateBounds = Rectangle2D.Empty;
			foreach(ElementClippingData elementData in clipping.Elements)
			{
				if(elementData.Element == null)
					throw new Exception("Invalid element clipping data, no element present");
				// Cached values are dropped first so the render area is computed again from the
				// element's current state.
				elementData.Element.Cache.Clear();
				templateBounds.Union(elementData.Element.GetRenderArea());
			}

			// With no measurable area the page falls back to a 2 by 2 inch template area.
			if (templateBounds.IsEmpty)
				templateBounds = new Rectangle2D(Point2D.Empty, new Size2D(2,2, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Inch));
			else
			{
				// A zero-thickness template, such as a straight line, borrows its other side so
				// the page is not zero in one direction.
				if (templateBounds.Width.IsEmpty)
					templateBounds.Width = templateBounds.Height;
				else
					if (templateBounds.Height.IsEmpty)
						templateBounds.Height = templateBounds.Width;
			}

			Size2D pageSize;
			// Template 4 by 2 gives an 8 by 4 page with the margin, or 5 by 2.5 without: half the
			// template size on each side versus one eighth.
			if(includeMargin)
				pageSize = new Size2D(templateBounds.Width * 2, templateBounds.Height * 2);
			else
				pageSize = new Size2D(templateBounds.Width * 5 / 4, templateBounds.Height * 5 / 4);
			this.PageSize = new PageSize(new PageDisplaySize(pageSize), pageSize);

			Point2D topLeft = templateBounds.Location;
			if (includeMargin)
				topLeft.Offset(new Point2D(-templateBounds.Width / 2, -templateBounds.Height / 2));
			else
				topLeft.Offset(new Point2D(-templateBounds.Width / 8, -templateBounds.Height / 8));
			topLeft.X = -topLeft.X;
			topLeft.Y = -topLeft.Y;

			int   batchStamp = 0;
			Rectangle2D pageBounds = new Rectangle2D(Point2D.Empty, pageSize);
			clipping.PasteToPage(this, ref batchStamp, pageBounds.Center);
			// A clone, so the caller's template is not held or disposed by this page.
			this.template = template.SerializationClone();
			(this.Document as TemplateEditorDocument).PageSerializationComplete();
			// The visitor walks the whole document after the paste and the dirty flag is cleared.
			new PostDeserializationVisitor().VisitGraph(this.Document);
		}
		
		#endregion


		#region ExecuteDispose method
		/// <summary>
		/// Disposes resources.
		/// </summary>
		override protected void ExecuteDispose()
		{
			if(template != null)
			{
				template.Dispose();
				template = null;
			}
			
			base.ExecuteDispose();
		}
		#endregion

		#region Public instance methods
		/// <summary>
		/// Gets a Boolean value that indicates whether a specified diagram feature is enabled
		/// for use with the current license.
		/// </summary>
		/// <param name="featureName">String that specifies the diagram feature for which to determine if it is enabled.</param>
		/// <returns>A Boolean value that indicates whether the diagram feature is permitted.</returns>
		public override bool FeatureEnabled(string featureName)
		{
			return FeatureEnabled("Diagram", FunctionalSubUnitName, featureName);	 
		}


		public void SaveToTemplate(Template template)
		{
			if (template.DocumentClipping.Type != IxdaLio.DrariRix.Clipboard.DocumentClippingType.Element)
				throw new Exception("No support for non-element templates");

			IxdaLio.DrariRix.Clipboard.ElementClipping clipping 
				= template.DocumentClipping as IxdaLio.DrariRix.Clipboard.ElementClipping;
			if (clipping == null)
				throw new Exception("Could not get the template's element clipping");
			if (clipping.Elements.Count == 0)
				throw new Exception("Malformed template clipping, no elements?");
			// An empty page cannot be written back, because the template would be left with no
			// elements.
			if (this.Elements.Count == 0)
				throw new Exception("There are no elements left in the template");
			
			// Elements are taken from a clone so the ones copied out are not the ones still shown
			// on this page.
			Page clipPage = this.Clone() as Page;

			ElementClippingData firstData = clipping.Elements[0];
			SimpleElementCollection elementsToCopy = new SimpleElementCollection();
			foreach(Element element in clipPage.Elements)
			{
				elementsToCopy.Add(element);
			}
			// Fails before the target template is touched, so a refused copy leaves it unchanged.
			if (!IxdaLio.DrariRix.Clipboard.ElementClipping.CanCopyElements(elementsToCopy))
				throw new Exception("Cannot copy the elements");
			IxdaLio.DrariRix.Clipboard.ElementClipping elementClipping = new IxdaLio.DrariRix.Clipboard.ElementClipping();
			elementClipping.CopyElements(elementsToCopy);
			// The editor info and the new clipping are applied inside one batch edit.
			template.BatchEditInProgress = true;
			this.Template.CopyEditorInfoTo(template);
			template.DocumentClipping = elementClipping;
			template.BatchEditInProgress = false;
			(this.Document as TemplateEditorDocument).PageSerializationComplete();
		}
		#endregion
		#region Public instance properties
		/// <summary>
		/// The currently loaded template.
		/// </summary>
		[Description("The currently loaded template.")]
		public Template Template{get{return template;}}
		#endregion
	}
}
