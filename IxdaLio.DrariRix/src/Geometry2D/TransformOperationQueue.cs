using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Maintains a queue of transform operations.
	/// </summary>
	public sealed class TransformOperationQueue : Queue, IList, ICloneable, IDisposable, IInlineSerialization
	{
		/// <summary>The deserializing flag for deserialization.</summary>
		[Description("The deserializing flag for deserialization.")]
		private bool					deserializing=false;

		/// <summary>IDisposable flag.</summary>
		private bool					disposed=false;

		/// <summary>Last queued operation.</summary>
		private ITransformOperation		lastQueuedOperation;

		/// <summary>Current composite matrix.</summary>
		private Matrix					matrix;

        /// <summary>Unit type of the current matrix.</summary>
		private MeasurementUnitType		unitType;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformOperationQueue()
		{
			// Millimetre is the unit used when none is given.
			matrix=new Matrix();
            unitType = MeasurementUnitType.Millimeter;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformOperationQueue(MeasurementUnitType defaultUnitType)
		{
			matrix=new Matrix();
			this.unitType = defaultUnitType;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private TransformOperationQueue(StructuredDeserializationArchive archive)
		{
			// The unit type is left at its default here; Deserialize reads it from the archive.
			matrix=new Matrix();
		}

	#region Base functionalities

		/// <summary>
		/// Clears the queue and resets the current composite matrix to its default.
		/// </summary>
		public override void Clear()
		{
			if (Count>0)
			{
				// One Refresh pair is raised for the whole clear instead of one Remove per
				// operation.
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,null);
				foreach(ITransformOperation operation in this)
					UnhookTransformOperation(operation);
				base.Clear();
				lastQueuedOperation=null;
				if (matrix!=null)
					matrix.Dispose();
				matrix=new Matrix();
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,null);
			}
		}

		/// <summary>
		/// Clones the object using the copy constructor.
		/// </summary>
		public override object Clone()
		{
			TransformOperationQueue queue=new TransformOperationQueue(this.unitType);
			foreach(ITransformOperation operation in this)
				queue.Enqueue((ITransformOperation)operation.Clone());
			if (queue.matrix!=null)
				queue.matrix.Dispose();
			// The copied matrix replaces the one built by the Enqueue calls above so both queues
			// hold the same composite values.
			queue.matrix=matrix.Clone();
			// The cloned queue's own tail becomes its merge target, so later Enqueue calls merge
			// into the copies, never into this queue's operations.
			queue.lastQueuedOperation=(queue.Count==0) ? null : queue.ToArray()[queue.Count-1];
			return queue;
		}

		/// <summary>
		/// Copies the entire contents of this queue to a compatible one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional transform operation array that is the destination of the transform operations copied from this queue.</param>
		/// <param name="index">The zero-based index of the destination array which marks the starting point for the copy.</param>
		public void CopyTo(ITransformOperation[] array, int index)
		{
			base.CopyTo(array,index);
		}

		/// <summary>
		/// Removes and returns the object at the beginning of this queue.
		/// </summary>
		public override object Dequeue()
		{
			ITransformOperation operation=Peek();
			UnhookTransformOperation(operation);
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove,operation);
			base.Dequeue();
			// Removing the first step changes every later product, so the matrix is rebuilt from
			// the remaining steps instead of being updated in place.
			RebuildCompositeMatrix();
			if (Count==0)
				lastQueuedOperation=null;
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove,operation);
			return operation;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1,0,0,0);
			unitType=(MeasurementUnitType)archive.ReadInt32();
			int count=archive.ReadInt32();
			// Clear runs after the unit type is read, so operations restored below are applied in
			// the saved unit.
			Clear();
			for (int index=0;index<count;index++)
				Enqueue(archive.ReadObject() as ITransformOperation);
			// Enqueue can merge adjacent compatible operations, so Count may be lower than the
			// number of objects read.
			if (Count>0)
			{
				lastQueuedOperation=ToArray()[Count-1];
				RebuildCompositeMatrix();
			}
			else
			{
				lastQueuedOperation=null;
				if (matrix!=null)
					matrix.Dispose();
				matrix=new Matrix();
			}
		}

		/// <summary>
		/// Disposes the object and frees resources for the Garbage Collector.
		/// </summary>
		public void Dispose()
		{
			if (!disposed)
			{
				foreach(ITransformOperation operation in this)
					UnhookTransformOperation(operation);
				if (matrix!=null)
				{
					matrix.Dispose();
					matrix=null;
				}
			}
			// Later calls do nothing, because the flag is checked before any unhooking or
			// disposal.
			disposed=true;
		}

		/// <summary>
		/// Adds an object to the end of this queue.
		/// </summary>
		/// <param name="operation">The object to add to this queue.</param>
		public void Enqueue(ITransformOperation operation)
		{
			// A compatible operation is folded into the last queued one instead of being added; if
			// the merge cancels it out, the now empty operation is removed so no no-op step stays
			// at the tail.
			if (lastQueuedOperation!=null && lastQueuedOperation.CanMerge(operation))
			{
				// The composite matrix is not rebuilt here; it is brought back in line only when
				// the merged operation raises PropertyChanged, which calls RebuildCompositeMatrix.
				lastQueuedOperation.Merge(operation);
				FlushEmptyLastOperation();
				return;
			}
			RaiseCollectionChangingEvent(CollectionChangeAction.Add,operation);
			base.Enqueue(operation);
			lastQueuedOperation=operation;
			// The new step is applied to the existing composite matrix rather than rebuilding it,
			// so the matrix stays equal to all queued steps applied in queue order.
			operation.Apply(matrix,unitType);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add,operation);
			HookTransformOperation(operation);
		}

		/// <summary>
		/// Adds an object to the end of this queue.
		/// </summary>
		/// <param name="obj">The object to add to this queue.</param>
		/// <remarks><see cref="IxdaLio.DrariRix.Geometry2D.TransformOperationQueue"/>
		/// accepts only objects that implement the <see cref="IxdaLio.DrariRix.Geometry2D.ITransformOperation"/> interface.
		/// If <paramref name="obj"/> does not implement <see cref="IxdaLio.DrariRix.Geometry2D.ITransformOperation"/>,
		/// an exception is thrown.</remarks>
		public override void Enqueue(object obj)
		{
			Enqueue((ITransformOperation)obj);
		}

		/// <summary>
		/// Ensures that empty operations are not enqueued at the end of the queue.
		/// </summary>
		private void FlushEmptyLastOperation()
		{
			if (lastQueuedOperation!=null)
			{
				if (lastQueuedOperation.IsEmpty)
				{
					// With a single element Dequeue handles unhooking, matrix rebuild, events and
					// resetting the last operation.
					if (Count==1)
						Dequeue();
					else
					{
						RaiseCollectionChangingEvent(CollectionChangeAction.Remove,lastQueuedOperation);
						// Queue has no way to drop its tail, so the queue is emptied and refilled
						// with every element except the last.
						ITransformOperation[] operations=ToArray();
						foreach(ITransformOperation operation in this)
							UnhookTransformOperation(operation);
						base.Clear();
						for (int index=0;index<operations.Length-1;index++)
						{
							base.Enqueue(operations[index]);
							HookTransformOperation(operations[index]);
						}
						RaiseCollectionChangedEvent(CollectionChangeAction.Remove,lastQueuedOperation);
						// The new tail becomes the last merge target.
						lastQueuedOperation=(operations.Length>1) ? operations[operations.Length-2] : null;
					}
				}
			}
		}

		/// <summary>
		/// Gets the current composite matrix in the given measurement unit type.
		/// </summary>
		/// <param name="unitType">Measurement unit type of the requested matrix.</param>
		public Matrix GetCompositeMatrix(MeasurementUnitType unitType)
		{
			// Asking for a different unit switches the queue's unit and rebuilds the matrix, so
			// callers share one matrix and the last requested unit wins for every later transform.
			if (this.unitType!=unitType)
			{
				this.unitType=unitType;
				RebuildCompositeMatrix();
			}
			// The returned Matrix is the live instance; it is disposed and replaced on the next
			// rebuild or Clear.
			return matrix;
		}

		/// <summary>
		/// Attaches the events of a transform operation.
		/// </summary>
		private void HookTransformOperation(ITransformOperation operation)
		{
			operation.PropertyChanging+=new PropertyChangedEventHandler(operation_PropertyChanging);
			operation.PropertyChanged+=new PropertyChangedEventHandler(operation_PropertyChanged);
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to the given point.
		/// </summary>
		/// <param name="point">Point to transform.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		public Point2D InvertPoint(Point2D point,out bool isInvertible)
		{
			Point2D[] points={point};
			InvertPoints(points,out isInvertible);
			return points[0];
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to an array of points.
		/// </summary>
		/// <param name="points">Array of points to transform.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		public void InvertPoints(Point2D[] points,out bool isInvertible)
		{
			InvertPoints(points,0,out isInvertible);
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to an array of points.
		/// </summary>
		/// <param name="points">Array of points to transform.</param>
		/// <param name="index">Index of the first element to consider.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		/// <remarks>This method operates like <see cref="InvertPoints(Point2D[],out bool)"/>
		/// except that it starts from a given point index.
		/// </remarks>
		public void InvertPoints(Point2D[] points,int index,out bool isInvertible)
		{
			// After Dispose the matrix is null; points are then left unchanged and reported as
			// invertible.
			if (matrix==null)
			{
				isInvertible=true;
				return;
			}
			isInvertible=matrix.IsInvertible;
			if (isInvertible)
			{
				int numberOfPoints=points.GetLength(0);
				// Here an index equal to the array length throws, so an empty array always throws;
				// the vector and forward variants accept it and do nothing.
				if (numberOfPoints<=index)
					throw new ArgumentOutOfRangeException("index");
				if (numberOfPoints!=0)
				{
					// Only elements from index onward are converted, all into the queue's unit,
					// because the matrix holds translations in that unit.
					System.Drawing.PointF[] input=new System.Drawing.PointF[numberOfPoints-index];
					for (int counter=index;counter<numberOfPoints;counter++)
						input[counter-index]=points[counter].ToPointF(this.unitType);
					// A clone is inverted so the stored composite matrix keeps its forward values.
					Matrix inverse=matrix.Clone();
					using(inverse)
					{
						inverse.Invert();
						inverse.TransformPoints(input);
					}
					for (int counter=index;counter<numberOfPoints;counter++)
					{
						IMeasurementUnit oldX=points[counter].X;
						IMeasurementUnit oldY=points[counter].Y;
						// Each result is converted back to the unit each coordinate had, so
						// callers keep their own units; for example a millimetre matrix applied to
						// inch points converts in, transforms, then converts out.
						points[counter]=new Point2D(new MeasurementUnit(MeasurementUnit.ConvertValue(input[counter-index].X,this.unitType,oldX.UnitType),oldX.UnitType),new MeasurementUnit(MeasurementUnit.ConvertValue(input[counter-index].Y,this.unitType,oldY.UnitType),oldY.UnitType));
					}
				}
			}
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to the given vector.
		/// </summary>
		/// <param name="point">Vector to transform.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		public Point2D InvertVector(Point2D point,out bool isInvertible)
		{
			Point2D[] points={point};
			InvertVectors(points,out isInvertible);
			return points[0];
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to an array of vectors.
		/// </summary>
		/// <param name="points">Array of vectors to transform.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		public void InvertVectors(Point2D[] points,out bool isInvertible)
		{
			InvertVectors(points,0,out isInvertible);
		}

		/// <summary>
		/// Applies the inverse of the current composite matrix to an array of vectors.
		/// </summary>
		/// <param name="points">Array of vectors to transform.</param>
		/// <param name="index">Index of the first element to consider.</param>
		/// <param name="isInvertible"><b>True</b> if inversion succeded; <b>false</b> otherwise.</param>
		/// <remarks>This method operates like <see cref="InvertVectors(Point2D[],out bool)"/>
		/// except that it starts from a given vector index.
		/// </remarks>
		public void InvertVectors(Point2D[] points,int index,out bool isInvertible)
		{
			if (matrix==null)
			{
				isInvertible=true;
				return;
			}
			isInvertible=matrix.IsInvertible;
			if (isInvertible)
			{
				int numberOfPoints=points.GetLength(0);
				if (numberOfPoints<index)
					throw new ArgumentOutOfRangeException("index");
				if (numberOfPoints!=0)
				{
					System.Drawing.PointF[] input=new System.Drawing.PointF[numberOfPoints-index];
					for (int counter=index;counter<numberOfPoints;counter++)
						input[counter-index]=points[counter].ToPointF(this.unitType);
					Matrix inverse=matrix.Clone();
					using(inverse)
					{
						inverse.Invert();
						// TransformVectors ignores the translation part, so only rotation, scale
						// and shear are undone.
						inverse.TransformVectors(input);
					}
					for (int counter=index;counter<numberOfPoints;counter++)
					{
						IMeasurementUnit oldX=points[counter].X;
						IMeasurementUnit oldY=points[counter].Y;
						points[counter]=new Point2D(new MeasurementUnit(MeasurementUnit.ConvertValue(input[counter-index].X,this.unitType,oldX.UnitType),oldX.UnitType),new MeasurementUnit(MeasurementUnit.ConvertValue(input[counter-index].Y,this.unitType,oldY.UnitType),oldY.UnitType));
					}
				}
			}
		}

		/// <summary>
		/// Any change inside an operation invalidates the composite product, so it is rebuilt
		/// before listeners are told.
		/// </summary>
		private void operation_PropertyChanged(object sender,PropertyChangedEventArgs e)
		{
			RebuildCompositeMatrix();
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,sender as ITransformOperation);
		}

		private void operation_PropertyChanging(object sender,PropertyChangedEventArgs e)
		{
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,sender as ITransformOperation);
		}

		/// <summary>
		/// Returns the object at the beginning of the queue without removing it.
		/// </summary>
		public ITransformOperation Peek()
		{
			return (ITransformOperation)base.Peek();
		}

		/// <summary>The CollectionChanged event, raised when a new transform operation is added to the queue or when any transform operation property value is changed.</summary>
		public event CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event if the control has been initialized.
		/// </summary>
		private void RaiseCollectionChangedEvent(CollectionChangeAction action,ITransformOperation operation)
		{
			// Events are held back while the Deserializing flag is set, so restoring a queue does
			// not notify listeners per element.
			if (!Deserializing && CollectionChanged!=null)
			{
				CollectionChangeEventArgs args=new CollectionChangeEventArgs(action,operation);
				CollectionChanged(this,args);
			}
		}

		/// <summary>The CollectionChanging event, raised when a transform operation property value is about to be changed.</summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event CollectionChangeEventHandler CollectionChanging;

		/// <summary>
		/// Raises the <see cref="CollectionChanging"/> event if the control has been initialized.
		/// </summary>
		private void RaiseCollectionChangingEvent(CollectionChangeAction action,ITransformOperation operation)
		{
			if (!Deserializing && CollectionChanging!=null)
			{
				CollectionChangeEventArgs args=new CollectionChangeEventArgs(action,operation);
				CollectionChanging(this,args);
			}
		}

		/// <summary>
		/// Rebuilds the composite matrix from scratch.
		/// </summary>
		private void RebuildCompositeMatrix()
		{
			// The old matrix is disposed before replacement because GDI+ matrices hold native
			// resources.
			if (matrix!=null)
				matrix.Dispose();
			matrix=new Matrix();
			foreach(ITransformOperation operation in this)
				operation.Apply(matrix,unitType);
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			// The unit type is written before the operations so they can be reapplied in the same
			// unit when read back.
			archive.WriteVersion(1,0,0,0);
			archive.Write((int)unitType);
			archive.Write(Count);
			foreach(ITransformOperation operation in this)
				archive.WriteObject(operation);
		}

		/// <summary>
		/// Copies the transform operations of this queue to a new array.
		/// </summary>
		public new ITransformOperation[] ToArray()
		{
			ITransformOperation[] operations=new ITransformOperation[Count];
			base.ToArray().CopyTo(operations,0);
			return operations;
		}

		/// <summary>
		/// Detaches the events of a transform operation.
		/// </summary>
		private void UnhookTransformOperation(ITransformOperation operation)
		{
			operation.PropertyChanging-=new PropertyChangedEventHandler(operation_PropertyChanging);
			operation.PropertyChanged-=new PropertyChangedEventHandler(operation_PropertyChanged);
		}

	#endregion

	#region IList implementation

		int IList.Add(object value)
		{
			// Enqueue may merge the value into the tail, in which case Count-1 is the index of
			// that merged operation, not of a new element.
			Enqueue(value);
			return this.Count-1;
		}

		int IList.IndexOf(object value)
		{
			int index=0;
			foreach(ITransformOperation operation in this)
			{
				// Matching is by reference, so an equal but distinct operation is not found.
				if (operation==value)
					return index;
				index++;
			}
			return -1;
		}

		void IList.Insert(int index,object value)
		{
			if (index<0 || index>this.Count)
				throw new ArgumentOutOfRangeException("index");
			if (value==null || !(value is ITransformOperation))
				throw new ArgumentException("This queue can accept only ITransformOperation objects","value");
			// Inserting at the end goes through Enqueue and may merge; inserting elsewhere never
			// merges.
			if (index==this.Count)
				Enqueue(value);
			else
			{
				RaiseCollectionChangingEvent(CollectionChangeAction.Add,value as ITransformOperation);
				// This isn't optimized... :(
				ITransformOperation[] operations=new ITransformOperation[this.Count];
				this.CopyTo(operations,0);
				// The queue is rebuilt with the value placed before the element currently at
				// index.
				base.Clear();
				for (int counter=0;counter<operations.Length;counter++)
				{
					if (counter==index)
						base.Enqueue(value);
					base.Enqueue(operations[counter]);
				}
				// An insert ahead of other steps changes the product, so the matrix is rebuilt
				// instead of applying the new step.
				RebuildCompositeMatrix();
				RaiseCollectionChangedEvent(CollectionChangeAction.Add,value as ITransformOperation);
				HookTransformOperation(value as ITransformOperation);
			}
		}

		void IList.Remove(object value)
		{
			int index=((IList)this).IndexOf(value);
			if (index==-1)
				throw new ArgumentException("object not found in collection","value");
			((IList)this).RemoveAt(index);
		}

		void IList.RemoveAt(int index)
		{
			if (index<0 || index>=this.Count)
				throw new ArgumentOutOfRangeException("index");
			// Removing the head goes through Dequeue, which already unhooks, rebuilds and raises
			// events.
			if (index==0)
				Dequeue();
			else
			{
				ITransformOperation operationToRemove=((IList)this)[index] as ITransformOperation;
				UnhookTransformOperation(operationToRemove);
				RaiseCollectionChangingEvent(CollectionChangeAction.Remove,operationToRemove);
				// This isn't optimized... :(
				ITransformOperation[] operations=new ITransformOperation[this.Count];
				this.CopyTo(operations,0);
				base.Clear();
				for (int counter=0;counter<operations.Length;counter++)
				{
					if (counter!=index)
						base.Enqueue(operations[counter]);
				}
				// If the tail was removed, the new tail becomes the merge target.
				if (operationToRemove==lastQueuedOperation)
				{
					if (this.Count==0)
						lastQueuedOperation=null;
					else
						lastQueuedOperation=((IList)this)[this.Count-1] as ITransformOperation;
				}
				RebuildCompositeMatrix();
				RaiseCollectionChangedEvent(CollectionChangeAction.Remove,operationToRemove);
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		object IList.this[int index]
		{
			get
			{
				if (index<0 || index>=this.Count)
					throw new ArgumentOutOfRangeException("index");
				int counter=0;
				foreach(object operation in this)
				{
					if (counter==index)
						return operation;
					counter++;
				}
				throw new ArgumentOutOfRangeException("index");
			}
			set
			{
				if (index<0 || index>this.Count)
					throw new ArgumentOutOfRangeException("index");
				if (value==null || !(value is ITransformOperation))
					throw new ArgumentException("This queue can accept only ITransformOperation objects","value");
				if (index==this.Count)
					Enqueue(value);
				else
				{
					ITransformOperation operationToRemove=((IList)this)[index] as ITransformOperation;
					// Assigning the same instance already at index is ignored and raises no
					// events.
					if (operationToRemove!=(ITransformOperation)value)
					{
						RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,operationToRemove);
						ITransformOperation[] operations=new ITransformOperation[this.Count];
						this.CopyTo(operations,0);
						base.Clear();
						foreach(ITransformOperation operation in operations)
						{
							// Replacement is by reference, so if the same instance appears more
							// than once every occurrence is replaced.
							if (operation==operationToRemove)
							{
								UnhookTransformOperation(operation);
								base.Enqueue(value);
								HookTransformOperation(value as ITransformOperation);
							}
							else
								base.Enqueue(operation);
						}
						// The replacement becomes the merge target if it took the tail's place.
						if (operationToRemove==lastQueuedOperation)
							lastQueuedOperation=value as ITransformOperation;
						RebuildCompositeMatrix();
						RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,value as ITransformOperation);
					}
				}
			}
		}

	#endregion
		
	#region Transformation

		/// <summary>
		/// Applies the current composite matrix to the given point.
		/// </summary>
		/// <param name="point">Point to transform.</param>
		public Point2D TransformPoint(Point2D point)
		{
			Point2D[] points={point};
			TransformPoints(points);
			return points[0];
		}

		/// <summary>
		/// Applies the current composite matrix to an array of points.
		/// </summary>
		/// <param name="points">Array of points to transform.</param>
		public void TransformPoints(Point2D[] points)
		{
			TransformPoints(points,0);
		}

		/// <summary>
		/// Applies the current composite matrix to an array of points.
		/// </summary>
		/// <param name="points">Array of points to transform.</param>
		/// <param name="index">Index of the first element to consider.</param>
		/// <remarks>This method operates like <see cref="TransformPoints(Point2D[])"/>
		/// except that it starts from a given point index.
		/// </remarks>
		public void TransformPoints(Point2D[] points,int index)
		{
			int numberOfPoints=points.GetLength(0);
			if (numberOfPoints<index)
				throw new ArgumentOutOfRangeException("index");
			if (numberOfPoints!=0)
			{
				System.Drawing.PointF[] output=new System.Drawing.PointF[numberOfPoints-index];
				for (int counter=index;counter<numberOfPoints;counter++)
					output[counter-index]=points[counter].ToPointF(this.unitType);
				// Unlike the inverse methods there is no null check, so calling this after Dispose
				// throws.
				this.matrix.TransformPoints(output);
				for (int counter=index;counter<numberOfPoints;counter++)
				{
					IMeasurementUnit oldX=points[counter].X;
					IMeasurementUnit oldY=points[counter].Y;
					points[counter]=new Point2D(new MeasurementUnit(MeasurementUnit.ConvertValue(output[counter-index].X,unitType,oldX.UnitType),oldX.UnitType),new MeasurementUnit(MeasurementUnit.ConvertValue(output[counter-index].Y,unitType,oldY.UnitType),oldY.UnitType));
				}
			}
		}

		/// <summary>
		/// Applies the current composite matrix to the given vector.
		/// </summary>
		/// <param name="point">Vector to transform.</param>
		public Point2D TransformVector(Point2D point)
		{
			Point2D[] points={point};
			TransformVectors(points);
			return points[0];
		}

		/// <summary>
		/// Applies the current composite matrix to the given size as a vector.
		/// </summary>
		/// <param name="size">Vector to transform.</param>
		public Point2D TransformVector(Size2D size)
		{
			return TransformVector((Point2D)size);
		}

		/// <summary>
		/// Applies the current composite matrix to an array of vectors.
		/// </summary>
		/// <param name="points">Array of vectors to transform.</param>
		public void TransformVectors(Point2D[] points)
		{
			TransformVectors(points,0);
		}

		/// <summary>
		/// Applies the current composite matrix to an array of vectors.
		/// </summary>
		/// <param name="points">Array of vectors to transform.</param>
		/// <param name="index">Index of the first element to consider.</param>
		/// <remarks>This method operates like <see cref="TransformVectors(Point2D[])"/>
		/// except that it starts from a given vector index.
		/// </remarks>
		public void TransformVectors(Point2D[] points,int index)
		{
			int numberOfPoints=points.GetLength(0);
			if (numberOfPoints<index)
				throw new ArgumentOutOfRangeException("index");
			if (numberOfPoints!=0)
			{
				System.Drawing.PointF[] output=new System.Drawing.PointF[numberOfPoints-index];
				for (int counter=index;counter<numberOfPoints;counter++)
					output[counter-index]=points[counter].ToPointF(this.unitType);
				this.matrix.TransformVectors(output);
				for (int counter=index;counter<numberOfPoints;counter++)
				{
					IMeasurementUnit oldX=points[counter].X;
					IMeasurementUnit oldY=points[counter].Y;
					points[counter]=new Point2D(new MeasurementUnit(MeasurementUnit.ConvertValue(output[counter-index].X,unitType,oldX.UnitType),oldX.UnitType),new MeasurementUnit(MeasurementUnit.ConvertValue(output[counter-index].Y,unitType,oldY.UnitType),oldY.UnitType));
				}
			}
		}

	#endregion

	#region Properties

        /// <summary>Current composite matrix.</summary>
		[Hookable(false)]
		[Browsable(false)]
		public Matrix CurrentCompositeMatrix
		{
			get
			{
				// Returns the live matrix, which is replaced on rebuild and is null after Dispose.
				return this.matrix;
			}
		}

		/// <summary>Measurement unit type used for translation operations.</summary>
		[Browsable(false)]
		public MeasurementUnitType CurrentTranslationMeasurementUnitType
		{
			get
			{
				return this.unitType;
			}
			set
			{
				// Setting the same unit skips the rebuild; a different unit rebuilds because
				// operations apply translations in this unit.
				if (this.unitType!=value)
				{
					this.unitType=value;
					RebuildCompositeMatrix();
				}
			}
		}

		/// <summary>The deserializing flag for the object.</summary>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
			get
			{
				return deserializing;
			}
			set
			{
				this.deserializing=value;
			}
		}

	#endregion

	}
}
