using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The Library page's containing document.  This allows editing properties of the
	/// selected template.
	/// </summary>
	public class TemplateEditorDocument : Document
	{
		#region private fields
		private Template template;
		#endregion
		#region public constructors
		/// <summary>
		/// The template passed here is only stored. The constructor does not copy or validate it.
		/// </summary>
		public TemplateEditorDocument(Template template)
		{
			this.template = template;
		}

		public TemplateEditorDocument()
		{

		}
		#endregion

		#region FeatureEnabler methods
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
		#endregion
		#region Public methods
		/// <summary>
		/// Called by TemplateEditorPage after doing all the associated actions.
		/// </summary>
		[Description("Called when page serialization is completed.")]
		public void PageSerializationComplete()
		{
			// The document is marked clean after a template is loaded or saved.
			this.IsDirty = false;
		}
		#endregion
		#region Public properties
		/// <summary>
		/// The Template object for the document.
		/// </summary>
		[Description("The Template object for the document.")]
		public Template Template{get{return template;}}
		#endregion
	}
}
