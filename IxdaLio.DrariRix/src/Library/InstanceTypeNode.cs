/*
 * Wraps a template instance type in a tree node, choosing its label and image from whether a type
 * was given and whether it has a friendly name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Library
{
	#region Class InstanceTypeNode definition
	/// <summary>
	/// Instance Type Node class.
	/// </summary>
	[Description("Instance Type Node class.")]
	internal class InstanceTypeNode : TreeNode
	{
        #region InstanceTypeNode class private member declarations
		/// <summary>
		/// The template instance type for the node.
		/// </summary>
		[Description("The template instance type for the node.")]
		private TemplateInstanceType instanceType;
		#endregion
		#region InstanceTypeNode class constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public InstanceTypeNode(TemplateInstanceType instanceType)
		{
			this.instanceType = instanceType;

			// A null type still yields a usable node, with placeholder text and image index 1;
			// both other branches use image index 3.
			if(this.instanceType==null)
			{
				this.Text = "- no instance type -";
				this.ImageIndex = 1;
				this.SelectedImageIndex = 1;
			}
			else if(this.instanceType.FriendlyName.Length!=0)
			{
				// A non-empty friendly name is preferred as the label; otherwise the type name is
				// shown.
				this.Text = this.instanceType.FriendlyName;
				this.ImageIndex = 3;
				this.SelectedImageIndex = 3;
			}
			else
			{
				this.Text = this.instanceType.TypeName;
				this.ImageIndex = 3;
				this.SelectedImageIndex = 3;
			}
		}
		#endregion
		#region InstanceTypeNode class public properties
		/// <summary>
		/// The TemplateInstanceType for this node.
		/// </summary>
		[Description("The TemplateInstanceType for this node.")]
		public TemplateInstanceType InstanceType
		{
			// Returns the type passed to the constructor, which is null for the placeholder node.
			get { return this.instanceType; }
		}
		#endregion
	}
	#endregion
}
