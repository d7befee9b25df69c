namespace IxdaLio.DrariRix.Actions
{
   using System;

   #region EndInternalActionEventArgs class

   /// <summary>
   /// Provides event data when the EndInternalAction method is called.
   /// </summary>
   public class EndInternalActionEventArgs: EventArgs
   {
      private IInternalAction action;
      private bool            cancelled;
      /// <summary>
      /// Defaults to Guid.Empty, but the only constructor always overwrites it.
      /// </summary>
      private Guid            instanceId = Guid.Empty;

      /// <summary>
      /// Initializes a new instance of the EndInternalActionEventArgs class.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="cancelled">Sets whether the action has been cancelled by user.</param>
      /// <param name="action">The internal action object for the currently running action. If no internal action is currently running, this will be null.</param>
      public EndInternalActionEventArgs(Guid instanceId, bool cancelled, IInternalAction action)
      {
         this.instanceId = instanceId;
         this.cancelled  = cancelled;
         // Null when no internal action is running; handlers must check before using it.
         this.action     = action;
      }

      /// <summary>
      /// Retrieves the internal action object for the currently running action. 
      /// If no internal action is currently running, this will be null.
      /// </summary>
      public IInternalAction Action
      {
         get{return this.action;}
      }

      /// <summary>
      /// Retrieves whether the action has been cancelled by user.
      /// </summary>
      public bool Cancelled
      {
         get{return this.cancelled;}
      }

      /// <summary>
      /// Gets the id of host that provides the progress bar.
      /// </summary>
      public Guid InstanceId
      {
         get{return this.instanceId;}
      }
   }

   #endregion EndInternalActionEventArgs class

   #region StartAtomicActionEventArgs class

   /// <summary>
   /// Provides event data when the StartAtomicAction method is called.
   /// </summary>
   public class StartAtomicActionEventArgs: EventArgs
   {
      private string   description;
      private string   name;
      /// <summary>
      /// Defaults to true, but the only constructor always overwrites it from its argument.
      /// </summary>
      private bool     canShowProgress = true;
      private Guid     instanceId = Guid.Empty;

      /// <summary>
      /// Initializes a new instance of the StartAtomicActionEventArgs class with the specified action name and description.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="name">The current action name.</param>
      /// <param name="description">The current action description.</param>
      /// <param name="canShowProgress">Whether to show progress bar.</param>
      public StartAtomicActionEventArgs(Guid instanceId, string name, string description, bool canShowProgress)
      {
         this.instanceId     = instanceId;
         this.name           = name;
         this.description    = description;
         this.canShowProgress= canShowProgress;
      }

      /// <summary>
      /// Gets whether to show progress bar.
      /// </summary>
      public bool CanShowProgress
      {
         get{ return this.canShowProgress; }
      }

      /// <summary>
      /// Gets the description of the action that has started.
      /// </summary>
      public string Description
      {
         get{ return this.description; }
      }

      /// <summary>
      /// Gets the id of host that provides the progress bar.
      /// </summary>
      public Guid InstanceId
      {
         get{return this.instanceId;}
      }

      /// <summary>
      /// Gets the name of the action that has started.
      /// </summary>
      public string Name
      {
         get{ return this.name; }
      }
   }

   #endregion StartAtomicActionEventArgs class

   #region StartInternalActionEventArgs class

   /// <summary>
   /// Provides event data when the StartInternalAction method is called.
   /// </summary>
   public class StartInternalActionEventArgs: EventArgs
   {
      private Guid instanceId = Guid.Empty;

      /// <summary>
      /// Initializes a new instance of the StartInternalActionEventArgs class.
      /// </summary>
      public StartInternalActionEventArgs(Guid instanceId)
      {
         this.instanceId = instanceId;
      }

      /// <summary>
      /// Gets the id of host that provides the progress bar.
      /// </summary>
      public Guid InstanceId
      {
         get{return this.instanceId;}
      }
   }

   #endregion StartInternalActionEventArgs class

   #region ElementSavedState class

   /// <summary>
   /// Represents the saved state of an element.
   /// </summary>
   internal class ElementSavedState
   {
      private int   elementIndex;
      private Group group;
      private bool  selected;

      /// <summary>
      /// A private constructor, so instances come only from SaveElementState.
      /// </summary>
      private ElementSavedState()
      {
      }

      /// <summary>
      /// Saves the current state of the specified element.
      /// </summary>
      public static ElementSavedState SaveElementState(Element element)
      {
         ElementSavedState elementSavedState = new ElementSavedState();
         
         elementSavedState.selected     = element.Selected;
         // The index is taken from the container list at save time, so the state holds only while
         // that list keeps its order. A null Container throws here.
         elementSavedState.elementIndex = element.Container.Elements.IndexOf(element);
         // The group is set only when the container is a Group; other container types leave it
         // null.
         elementSavedState.group        = element.Container as Group;

         return elementSavedState;
      }

      /// <summary>
      /// Gets the element's index in the container list.
      /// </summary>
      public int ElementIndex
      {
         get{return this.elementIndex;}
      }

      /// <summary>
      /// Gets whether the element is selected.
      /// </summary>
      public bool Selected
      {
         get{return this.selected;}
      }
   }

   #endregion ElementSavedState class

   /// <summary>
   /// Provides utility methods for triggering generic action-related events.
   /// </summary>
   public sealed class ActionUtility
   {
      #region AllowAtomicProgress event

      /// <summary>
      /// Called when action start.
      /// </summary>
      public static event AllowAtomicProgressEventHandler AllowAtomicProgress;
      /// <summary>
      /// Raises the AllowAtomicProgress event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="title">The title of the progress bar.</param>
      public static void RaiseAllowAtomicProgressEvent(Guid instanceId, string title)
      {
         // Raise the event
         if(AllowAtomicProgress != null)
         {
            AllowAtomicProgressEventArgs e = new AllowAtomicProgressEventArgs(instanceId, title);
            // The null check and the call read the static field separately, so if another thread
            // unsubscribes the last handler in between, this call can throw. Every raise method
            // here follows the same pattern.
            AllowAtomicProgress(null, e);
         }
      }

      #endregion AllowAtomicProgress event

      #region CancelProgressThread event

      /// <summary>
      /// Called when action complete.
      /// </summary>
      public static event CancelProgressThreadEventHandler CancelProgressThread;
      /// <summary>
      /// Raises the CancelProgressThread event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      public static void RaiseCancelProgressThreadEvent(Guid instanceId)
      {
         // Raise the event
         if(CancelProgressThread != null)
         {
            CancelProgressThreadEventArgs e = new CancelProgressThreadEventArgs(instanceId);
            CancelProgressThread(null, e);
         }
      }

      #endregion CancelProgressThread event

      #region EndAtomicAction event

      /// <summary>
      /// Called when action complete.
      /// </summary>
      public static event EndAtomicActionEventHandler EndAtomicAction;
      /// <summary>
      /// Raises the EndAtomicAction event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="cancelled">Whether the action has been cancelled be user.</param>
      public static void RaiseEndAtomicActionEvent(Guid instanceId, bool cancelled)
      {
         // Raise the event
         if(EndAtomicAction != null)
         {
            // This overload records only the cancellation flag; the other overload records the
            // name and description.
            EndAtomicActionEventArgs e = new EndAtomicActionEventArgs(instanceId, cancelled);
            EndAtomicAction(null, e);
         }
      }

      /// <summary>
      /// Raises the EndAtomicAction event for the specified host, action name and action description.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="name">The action name.</param>
      /// <param name="description">The action description.</param>
      public static void RaiseEndAtomicActionEvent(Guid instanceId, string name, string description)
      {
         // Raise the event
         if(EndAtomicAction != null)
         {
            EndAtomicActionEventArgs e = new EndAtomicActionEventArgs(instanceId, name, description);
            EndAtomicAction(null, e);
         }
      }
     
      #endregion EndAtomicAction event

      #region EndInternalAction event

      /// <summary>
      /// Called when sub-action complete.
      /// </summary>
      public static event EndInternalActionEventHandler EndInternalAction;
      /// <summary>
      /// Raises the EndInternalAction event for the specified host, whether 
      /// the action has been cancelled by user and
      /// the internal action object for the currently running action.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="cancelled">Whether the action has been cancelled be user.</param>
      /// <param name="action">The internal action object for the currently running action. If no internal action is currently running, this will be null.</param>
      public static void RaiseEndInternalActionEvent(Guid instanceId, bool cancelled, IInternalAction action)
      {
         // Raise the event
         if(EndInternalAction != null)
         {
            // The action is passed through unchanged, null included.
            EndInternalActionEventArgs e = new EndInternalActionEventArgs(instanceId, cancelled, action);
            EndInternalAction(null, e);
         }
      }

      #endregion EndInternalAction event

      #region RestartRecordingAction event

      /// <summary>
      /// Called when the current recording stops in this process.
      /// </summary>
      public static event ChangeRecordingEventHandler RestartRecordingAction;
      /// <summary>
      /// Raises the RestartRecordingAction event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the action.</param>
      public static void RaiseRestartRecordingActionEvent(Guid instanceId)
      {
         // Raise the event
         if(RestartRecordingAction != null)
         {
            // Restart and stop use the same event-args type and carry only the host id, so
            // handlers tell them apart by which event fired.
            ChangeRecordingEventArgs e = new ChangeRecordingEventArgs(instanceId);
            RestartRecordingAction(null, e);
         }
      }

      #endregion RestartRecordingAction event

      #region StartAtomicAction event

      /// <summary>
      /// Called when top level action start.
      /// </summary>
      public static event StartAtomicActionEventHandler StartAtomicAction;

      /// <summary>
      /// Raises the StartAtomicAction event for the specified host, action name and action description.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the action.</param>
      /// <param name="name">The current action name.</param>
      /// <param name="description">The current action description.</param>
      public static void RaiseStartAtomicActionEvent(Guid instanceId, string name, string description)
      {
         // Raise the event
         if(StartAtomicAction != null)
         {
            // This overload always asks to show progress, the same as passing true to the
            // four-argument overload.
            StartAtomicActionEventArgs e = new StartAtomicActionEventArgs(instanceId, name, description, true);
            StartAtomicAction(null, e);
         }
      }

      /// <summary>
      /// Raises the StartAtomicAction event for the specified host, action name, action description and whether to show progress bar.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      /// <param name="name">The current action name.</param>
      /// <param name="description">The current action description.</param>
      /// <param name="canShowProgress">Whether to show progress bar.</param>
      public static void RaiseStartAtomicActionEvent(Guid instanceId, string name, string description, bool canShowProgress)
      {
         // Raise the event
         if(StartAtomicAction != null)
         {
            StartAtomicActionEventArgs e = new StartAtomicActionEventArgs(instanceId, name, description, canShowProgress);
            StartAtomicAction(null, e);
         }
      }
       
      #endregion StartAtomicAction event

      #region StartInternalAction event

      /// <summary>
      /// Called when sub-action start.
      /// </summary>
      public static event StartInternalActionEventHandler StartInternalAction;

      /// <summary>
      /// Raises the StartInternalAction event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the progress bar.</param>
      public static void RaiseStartInternalActionEvent(Guid instanceId)
      {
         // Raise the event
         if(StartInternalAction != null)
         {
            // Carries only the host id; which sub-action started is not part of the event data.
            StartInternalActionEventArgs e = new StartInternalActionEventArgs(instanceId);
            StartInternalAction(null, e);
         }
      }
       
      #endregion StartInternalAction event

      #region StopRecordingAction event

      /// <summary>
      /// Called when top level action end.
      /// </summary>
      public static event ChangeRecordingEventHandler StopRecordingAction;
      /// <summary>
      /// Raises the StopRecordingAction event for the specified host.
      /// </summary>
      /// <param name="instanceId">The id of host that provides the action to stop recording.</param>
      public static void RaiseStopRecordingActionEvent(Guid instanceId)
      {
         // Raise the event
         if(StopRecordingAction != null)
         {
            ChangeRecordingEventArgs e = new ChangeRecordingEventArgs(instanceId);
            StopRecordingAction(null, e);
         }
      }

      #endregion StopRecordingAction event

      /// <summary>
      /// A private constructor, so this class only exposes static events and raise methods.
      /// </summary>
      private ActionUtility()
      {
      }

   }
}
