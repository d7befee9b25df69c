using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
  /// <summary>
  /// Provides a strongly typed collections of 2D geometry points.
  /// </summary>
  [Editor(typeof(ElementGeometryPoints.ElementGeometryPointsEditor), typeof(UITypeEditor))]
  [TypeConverter(typeof(Point2DCollectionConverter))]
  public class ElementGeometryPoints: IList 
  {
    private IExposeGeometryPoints element;
    /// <summary>
    /// One flag controls both IsFixedSize and IsReadOnly, but the mutating methods shown do not
    /// check it.
    /// </summary>
    private bool fixedSize;    

    /// <summary>
    /// Constructor.
    /// </summary>
    private ElementGeometryPoints()
    {
      element = null;
      fixedSize = false;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ElementGeometryPoints(IExposeGeometryPoints element)
    {
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }
      this.element = element;
      fixedSize = false;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ElementGeometryPoints(IExposeGeometryPoints element, bool fixedSize)
    {
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }
      this.element = element;
      this.fixedSize = fixedSize;
    }

    #region IList implementation
    bool IList.IsFixedSize
    {            
      get { return fixedSize; }
    }

    /// <summary>
    /// Gets a value indicating whether the IList is read-only. 
    /// </summary>
    bool IList.IsReadOnly
    {            
      get { return fixedSize; }
    }
    
    /// <summary>
    /// Gets or sets the value for the point at the given index.
    /// </summary>
    object IList.this[int index] 
    {
      get 
      {
        return this.Element.GetPoint(index);
      }
      set 
      {
        // An index equal to the count is accepted and adds a point at the end, so the setter can
        // also grow the list.
        if (index < 0 || index > this.Element.PointsCount){
          throw new ArgumentOutOfRangeException("index");
        }
        if (value == null || ! (value is Point2D)){
          throw new ArgumentException("This collection can accept only Point2D values", "value");
        }
        if (index == this.Element.PointsCount){
          this.List.Add(value);
        }else{
          // cast value and call a validation method 
          Point2D pt = (Point2D)value;
          this.OnValidate(pt);

          // fetch a Point2D at a given index, perform
          // set processing
          Point2D item = this[index];
          // The Set hooks get the old point; if OnSetComplete throws, the old point is put back
          // before the exception goes on.
          this.OnSet(index, item, pt);
          this.Element.SetPoint(index, pt);
          try{
            OnSetComplete(index, item, pt);
          }catch(Exception){
            this.Element.SetPoint(index, item);
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Gets an IEnumerator for this list
    /// </summary>
    /// <returns>The IEnumerator, to enumerate each point of the list.</returns>
    public IEnumerator GetEnumerator()
    {
      return this.Element.GetPointsEnumerator();
    }

    /// <summary>
    /// Copies points of the list to the given array at the given position.
    /// All points are simply Objects.
    /// </summary>
    /// <param name="array">The array that is the destination of the values copied from List.</param>
    /// <param name="index">The index in the array where copying begins.</param>
    void ICollection.CopyTo(Array array, int index)
    {
      // A Point2D array is filled by the element; any other array type gets the points one by one.
      Point2D[] points = array as Point2D[];
      if (points != null)
      {
        this.Element.CopyPointsTo(points, index);
      }
      else
      {
        int count = Count;
        for (int i = 0; i < count; i++)
        {
          array.SetValue(this.Element.GetPoint(i), index + i);
        }
      }
    }

    /// <summary>
    /// Adds a value to the end of the IList. 
    /// </summary>
    /// <param name="value">The Object to be added to the end of the IList.</param>
    /// <returns>The IList index at which the value has been added.</returns>
    int IList.Add(object value)
    {
      if (value == null || ! (value is Point2D))
      {
        throw new ArgumentException("This collection can accept only Point2D values", "value");
      }
      Point2D pt = (Point2D)value;
      OnValidate(pt);
      // The insert hook gets the expected end index; the completion hook gets the index that
      // AddPoint actually returned.
      OnInsert(this.Element.PointsCount, pt);
      int index = this.Element.AddPoint(pt);
      try
      {
        OnInsertComplete(index, pt);
      }
      catch (Exception)
      {
        // The added point is taken out again so that a failing hook leaves the element's points
        // unchanged.
        this.Element.RemovePoint(index);
        throw;
      }
      return index;
    }

    /// <summary>
    /// The method determines whether the IList contains a specific value.
    /// </summary>
    /// <param name="value">The Object to locate in the IList.</param>
    /// <returns>true if the Object is found in the IList; otherwise, false.</returns>
    bool IList.Contains(object value)
    {
      return (bool) (this.List.IndexOf(value) >= 0);
    }
    
    /// <summary>
    /// Returns the zero-based index of the first occurrence of a value in the IList.
    /// </summary>
    /// <param name="value">
    /// The Object to locate in the IList. The value can be null.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of value within the entire IList, 
    /// if found; otherwise, -1.
    /// </returns>
    int IList.IndexOf(object value)
    {
      // The cast throws for a null or non-Point2D value instead of returning -1.
      Point2D item = (Point2D)value;
      int count = Count;
      for (int ctr = 0; ctr < count; ctr ++) 
      {
        Point2D point = this[ctr];
        if (point == (Point2D)value) 
        {
          return ctr;
        }
      }
      return -1;
    }

    /// <summary>
    /// This Insert method his the expected signature.
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted.</param>
    /// <param name="value">The Object to insert. The value can be null.</param>
    void IList.Insert(int index, object value)
    {
      if (index < 0 || index > this.Element.PointsCount)
      {
        throw new ArgumentOutOfRangeException("index");
      }
      if (value == null || ! (value is Point2D))
      {
        throw new ArgumentException("This collection can accept only Point2D values", "value");
      }            
      // value is known to be non-null
      Point2D pt = (Point2D) value;
      this.OnValidate (pt);
      this.OnInsert (index, pt);
      this.Element.InsertPoint (index, pt);
      try
      {
        OnInsertComplete(index, pt);
      }
      catch (Exception)
      {
        this.Element.RemovePoint (index);
        throw;
      }
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the IList.
    /// </summary>
    /// <param name="value">The Object to remove from the IList</param>
    void IList.Remove(object value)
    {
      int index = this.List.IndexOf(value);
      if (index < 0)
      {
        throw new ArgumentException("Value is not found in the collection", "value");
      }
      Point2D pt = (Point2D) value;
      OnRemove(index, pt);
      // The index is looked up again after OnRemove, because the hook may have changed the points.
      index = this.List.IndexOf(value);
      this.Element.RemovePoint(index);
      OnRemoveComplete (index, pt);
    }
    #endregion
    
    #region Helpers
    /// <summary>
    /// Adds the given point to the collection.
    /// </summary>
    public int Add(Point2D value)
    {
      // Goes through the IList implementation so that the validation and the insert hooks run.
      return this.List.Add (value);
    }
    
    /// <summary>
    /// Clears the contents of the list.
    /// </summary>
    public void Clear()
    {
      OnClear();
      // The clear hooks get no points, and nothing is restored if OnClearComplete throws.
      this.Element.ClearPoints();
      OnClearComplete();
    }

    /// <summary>
    /// Inserts the given point in this collection at the given index.
    /// </summary>
    public void Insert(int index, Point2D value)
    {
      this.List.Insert(index, value);
    }

    /// <summary>
    /// Performs additional custom processes before clearing the contents
    /// of the ElementGeometryPoints.
    /// </summary>
    protected virtual void OnClear() 
    {
    }

    /// <summary>
    /// Performs additional custom processes after clearing the contents
    /// of the ElementGeometryPoints.
    /// </summary>
    protected virtual void OnClearComplete() 
    {
    }

    /// <summary>
    /// Performs additional custom processes before inserting a new point
    /// into this collection.
    /// </summary>
    protected virtual void OnInsert(int index, Point2D item) 
    {
    }

    /// <summary>
    /// Performs additional custom processes after inserting a new point
    /// into this collection.
    /// </summary>
    protected virtual void OnInsertComplete(int index, Point2D item) 
    {
    }

    /// <summary>
    /// Performs additional custom processes when Removing a
    /// Point2D from this collection.
    /// </summary>
    protected virtual void OnRemove(int index, Point2D item) 
    {
    }

    /// <summary>
    /// Performs additional custom processes when Removing a
    /// Point2D from this collection.
    /// </summary>
    protected virtual void OnRemoveComplete(int index, Point2D item) 
    {
    }

    /// <summary>
    /// Performs additional custom processes when setting
    /// a Point2D in this collection.
    /// </summary>
    protected virtual void OnSet(int index, Point2D oldItem, Point2D newItem) 
    {
    }

    /// <summary>
    /// Performs additional custom processes when setting a 
    /// Point2D in this collection.
    /// </summary>
    protected virtual void OnSetComplete(int index, Point2D oldItem, Point2D newItem) 
    {
    }

    /// <summary>
    /// Performs additional custom processes when validating a Point2D.
    /// </summary>
    protected virtual void OnValidate(Point2D point) 
    {
    }

    /// <summary>
    /// Removes the given point in this collection at the given index.
    /// </summary>
    public void RemoveAt(int index)
    {
      // Checks only the index range; the element's own GetPoint decides what happens at an index
      // equal to the count.
      if (index < 0 || index > this.Element.PointsCount)
      {
        throw new ArgumentOutOfRangeException("index");
      }
      // fetch a Point2D at a given index, perform
      // remove processing, then remove it
      Point2D item = this.Element.GetPoint(index);
      this.OnRemove(index, item);
      this.Element.RemovePoint(index);
      this.OnRemoveComplete(index, item);
    }
    #endregion
    
    #region Public properties
    /// <summary>
    /// Gets a ElementGeometryPoints element for a given index.
    /// </summary>
    public Point2D this[int index] 
    {
      get
      {
        return (Point2D) this.List[index];
      }

      set
      {
        this.List[index] = value;
      }
    }

    /// <summary>
    /// Gets the IList that this ElementGeometryPoints is representing.
    /// Useful for manipulating this elements list.
    /// </summary>
    protected IList List
    {
      get
      {
        // The list is this object, so calls through List run the explicit IList members and their
        // hooks.
        return this;
      }
    }

    /// <summary>
    /// Gets the number of elements contained in this list.
    /// </summary>
    public int Count
    {
      get
      {
        return this.Element.PointsCount;
      }
    }

    /// <summary>
    /// Gets the source element.
    /// </summary>
    protected IExposeGeometryPoints Element
    {
      get
      {
        return element;
      }
    }

    /// <summary>
    /// Gets a value indicating if access to the collection is
    /// synchronized (thread-safe).
    /// </summary>
    public bool IsSynchronized
    {
      get
      {
        return this.Element.PointsSynchronized;
      }
    }

    /// <summary>
    /// Gets an object that can be used to synchronize
    /// access to the collection.
    /// </summary>
    public object SyncRoot
    {
      get
      {
        return this.Element.PointsSyncRoot;
      }
    }
    #endregion

    /// <summary>
    /// Represents editor for element geometry points collection.
    /// </summary>
    public class ElementGeometryPointsEditor: Design.Point2DCollectionEditor
    {
      /// <summary>
      /// Constructor.
      /// </summary>
      public ElementGeometryPointsEditor(Type type): base(type)
      {
      }

      /// <summary>
      /// Gets the minimum number of points for the given edit value point collection.
      /// </summary>
      protected override int GetMinNumberOfPointsForEditedValue(object editValue)
      {
        if(editValue!=null && editValue is ElementGeometryPoints){
          // The minimum point count comes from the wrapped element; other edit values use the base
          // editor's rule.
          return ((ElementGeometryPoints)editValue).Element.MinNumberOfPointsInEditor;
        }else{
          return base.GetMinNumberOfPointsForEditedValue(editValue);
        }
      }
    }
  }
}
