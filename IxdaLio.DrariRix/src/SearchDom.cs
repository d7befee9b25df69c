/*
 * Searches the object model for elements. Each method combines the caller's SearchExpression with
 * a SearchForType for Element that includes derived types. It then runs the combined expression on
 * a single root, or on each root in a list. The Count methods run the matching Find and return its
 * size, so each count costs a full search.
 */
using System;
using System.Collections;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix
{
	namespace Searching
	{
		/// <summary>
		/// Provides functionality to search the Object Model.
		/// </summary>
		public class SearchDom
		{
			public static int CountElements(BaseObject searchRoot, SearchExpression searchExpression)
			{
				return FindElements(searchRoot, searchExpression).Count;
			}

			public static int CountElements(ArrayList searchRoot, SearchExpression searchExpression)
			{
				return FindElements(searchRoot, searchExpression).Count;
			}

			public static ArrayList FindElements(BaseObject searchRoot, SearchExpression searchExpression)
			{
				if (searchRoot == null)
				{
					throw new ArgumentNullException("searchRoot");
				}
				// The caller's expression is combined with And and a type test, so only Element
				// instances or subclass instances are returned. A null searchExpression throws a
				// NullReferenceException here, because And is called on it.
				SearchExpression searchExpressionWithCondition = searchExpression.And(new SearchForType(typeof(Element), true));
				return searchRoot.Find(searchExpressionWithCondition);
			}

			public static ArrayList FindElements(ArrayList searchRoot, SearchExpression searchExpression)
			{
				if (searchRoot == null)
				{
					throw new ArgumentNullException("searchRoot");
				}

				SearchExpression searchExpressionWithCondition = searchExpression.And(new SearchForType(typeof(Element), true));
				ArrayList searchResults = new ArrayList();

				// Every list entry must be a BaseObject or the foreach cast throws; results from
				// each root are appended in list order without removing duplicates.
				foreach (BaseObject baseObject in searchRoot)
				{
					ArrayList result = baseObject.Find(searchExpressionWithCondition);
					searchResults.AddRange(result);
				}

				return searchResults;
			}

			public static Element FindSingleElement(BaseObject searchRoot, SearchExpression searchExpression)
			{
				if (searchRoot == null)
				{
					throw new ArgumentNullException("searchRoot");
				}

				SearchExpression searchExpressionWithCondition = searchExpression.And(new SearchForType(typeof(Element), true));
				// The as cast returns null when nothing matching is found or the result is not an
				// Element.
				return searchRoot.FindSingleObject(searchExpressionWithCondition) as Element;
			}

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the DrariRix.Searching.SearchDom class.
			/// </summary>
			public SearchDom()
			{

			}
			#endregion Constructors
		}
	}
}
