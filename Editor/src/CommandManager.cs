/*
 * Defines editor commands, the container that holds them and the manager that creates and relays
 * them. CommandManager.AddCommand builds an EditorCommand, sets its Owner, subscribes the
 * manager's own handlers to the command's two events and adds the command to the container's
 * CommandDictionary under its name. Firing a command raises CommandFiring, runs the handler and
 * then raises CommandFired, even if the handler throws. The manager raises both events again with
 * the command as sender, so one subscription to the manager hears every command it created.
 * GetCommand looks a name up only in the containers made active through MakeContainerActive.
 */
using System;
using System.ComponentModel;
using IxdaLio.EditorBase.CommandManager;
using IxdaLio.ToolboxCore;

namespace IxdaLio.Editor
{
	/// <summary>
	///		A named editor command: firing it raises CommandFiring, runs its handler and raises
	///		CommandFired.
	/// </summary>
	[Description("A named editor command.")]
	public class EditorCommand : ICommand
	{
		private string name;
		private string text;
		private string description;
		/// <summary>
		/// Commands start enabled; Fire checks this flag before raising any event.
		/// </summary>
		private bool enabled = true;
		private ICommandContainer owner;
		/// <summary>
		/// Called by Fire between the two events, with the sender and arguments that Fire received.
		/// </summary>
		private EventHandler handler;

		public event EventHandler CommandFired;
		public event EventHandler CommandFiring;

		public EditorCommand(string name, string text, string description, EventHandler handler)
		{
			this.name = name;
			this.text = text;
			this.description = description;
			this.handler = handler;
		}

		/// <summary>
		///		Fires the command (the click handler of its menu items and buttons); a disabled
		///		command does nothing.
		/// </summary>
		public void Fire(object sender, EventArgs e)
		{
			// A disabled command raises neither event, so listeners such as the manager see
			// nothing of it.
			if (!this.enabled)
				return;
			RaiseCommandFiringEvent();
			// The finally raises CommandFired after the handler has run, whether the handler
			// returns or throws, so whatever CommandFiring began can be finished.
			try
			{
				this.handler(sender, e);
			}
			finally
			{
				RaiseCommandFiredEvent();
			}
		}

		/// <summary>
		/// Public, so code other than Fire can raise the event too; the sender is this command and
		/// the arguments are empty.
		/// </summary>
		public void RaiseCommandFiredEvent()
		{
			if (CommandFired != null)
				CommandFired(this, EventArgs.Empty);
		}

		public void RaiseCommandFiringEvent()
		{
			if (CommandFiring != null)
				CommandFiring(this, EventArgs.Empty);
		}

		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Set by CommandManager.AddCommand to the container the command is added to.
		/// </summary>
		public ICommandContainer Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}
	}

	/// <summary>
	///		The editor's one command container.
	/// </summary>
	[Description("The editor's command container.")]
	public class EditorCommandContainer : ICommandContainer
	{
		/// <summary>
		/// Commands keyed by name, filled from outside through CommandManager.AddCommand.
		/// </summary>
		private CommandDictionary commands = new CommandDictionary();
		private int imageBaseID;
		private SimpleImageList imageList = new SimpleImageList(16, 16);

		/// <summary>
		/// Empty: this container's commands come from CommandManager.AddCommand calls made
		/// elsewhere.
		/// </summary>
		public void InitializeCommands()
		{
		}

		public CommandDictionary Commands
		{
			get { return this.commands; }
		}

		public int ImageBaseID
		{
			get { return this.imageBaseID; }
			set { this.imageBaseID = value; }
		}

		public SimpleImageList ImageList
		{
			get { return this.imageList; }
		}
	}

	/// <summary>
	///		Command manager, registered as the "CommandManager" editor component: finds commands
	///		in the active containers and passes on every command's firing and fired events.
	/// </summary>
	[Description("Command manager of the editor.")]
	public class CommandManager : EditorComponent, ICommandManager
	{
		/// <summary>
		/// Containers made active through MakeContainerActive; GetCommand searches them through
		/// FindTopMostCommand.
		/// </summary>
		private CommandContainerStack activeCommandContainers = new CommandContainerStack();
		private bool interactiveEditMode;

		public event EventHandler CommandFired;
		public event EventHandler CommandFiring;

		/// <summary>
		/// Registered with the title "Commands" and no control, so ProvidesUserInterface is false
		/// for the manager.
		/// </summary>
		public CommandManager() : base("Commands", null)
		{
		}

		/// <summary>
		///		Adds a command to the given container and passes its events on.
		/// </summary>
		public EditorCommand AddCommand(ICommandContainer container, string name, string text, string description, EventHandler handler)
		{
			EditorCommand command = new EditorCommand(name, text, description, handler);
			command.Owner = container;
			command.CommandFiring += new EventHandler(command_CommandFiring);
			command.CommandFired += new EventHandler(command_CommandFired);
			// The command is added last, once its owner and event relays are in place, so it can
			// be found only when fully wired.
			container.Commands.Add(name, command);
			return command;
		}

		public ICommand GetCommand(string commandName)
		{
			// Only active containers are searched, so a command whose container was never made
			// active is not found.
			return this.activeCommandContainers.FindTopMostCommand(commandName);
		}

		public void MakeContainerActive(ICommandContainer container, bool active)
		{
			// The Contains checks make both calls repeatable: activating twice pushes once, and
			// deactivating an inactive container does nothing. Deactivation removes the container
			// wherever it sits in the stack, not only from the top.
			if (active && !this.activeCommandContainers.Contains(container))
				this.activeCommandContainers.Push(container);
			else if (!active && this.activeCommandContainers.Contains(container))
				this.activeCommandContainers.RemoveAt(this.activeCommandContainers.IndexOf(container));
		}

		/// <summary>
		/// Relays with the original sender, which is the EditorCommand and not the manager.
		/// </summary>
		private void command_CommandFiring(object sender, EventArgs e)
		{
			if (CommandFiring != null)
				CommandFiring(sender, e);
		}

		private void command_CommandFired(object sender, EventArgs e)
		{
			if (CommandFired != null)
				CommandFired(sender, e);
		}

		public CommandContainerStack ActiveCommandContainers
		{
			get { return this.activeCommandContainers; }
		}

		public bool InteractiveEditMode
		{
			get { return this.interactiveEditMode; }
			set { this.interactiveEditMode = value; }
		}
	}
}
