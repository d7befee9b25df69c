using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Collections;
using System.Windows.Forms;

using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region TemplateInstanceTypeCollection class
	/// <summary>
	/// Template Instance Type Collection class
	/// </summary>
	[Description("Template Instance Type Collection class")]
	public sealed class TemplateInstanceTypeCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Add a instance type
		/// </summary>
		[Description("Add a instance type")]
		public int Add(TemplateInstanceType instanceType)
		{
			// No type checks are made, so any object, including null, can be stored through the
			// untyped list interface.
			return List.Add(instanceType);
		}

		/// <summary>
		/// Check for a instance type
		/// </summary>
		[Description("Check for a instance type")]
		public bool Contains(TemplateInstanceType instanceType)
		{
			return List.Contains(instanceType);
		}

		/// <summary>
		/// Return index of a instance type
		/// </summary>
		[Description("Return index of a instance type")]
		public int IndexOf(TemplateInstanceType instanceType)
		{
			return List.IndexOf(instanceType);
		}

		/// <summary>
		/// Insert a instance type
		/// </summary>
		[Description("Insert a instance type")]
		public void Insert(int index, TemplateInstanceType instanceType)
		{
			List.Insert(index, instanceType);
		}

		/// <summary>
		/// Remove a instance type
		/// </summary>
		[Description("Remove a instance type")]
		public void Remove(TemplateInstanceType instanceType)
		{
			List.Remove(instanceType);
		}

		#region Indexor
		/// <summary>
		/// The TemplateInstanceType at a specified index
		/// </summary>
		[Description("The TemplateInstanceType at a specified index")]
		public TemplateInstanceType this[int index]
		{
			// The cast with as yields null instead of throwing if a non-template value sits at
			// that slot.
			get { return List[index] as TemplateInstanceType; }
			set { List[index] = value; }
		}
		#endregion // Indexor
	}
	#endregion // TemplateInstanceTypeCollection class
}
