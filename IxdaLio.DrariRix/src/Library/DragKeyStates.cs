using System;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The modifier keys of a drag operation, as the bits of DragEventArgs.KeyState.
	/// Each modifier key goes by two names.
	/// </summary>
	[Flags]
	public enum DragKeyStates
	{
		ShiftKey = 4,
		ShiftKeyDown = ShiftKey,
		ControlKey = 8,
		CtrlKeyDown = ControlKey,
		AltKey = 32,
		AltKeyDown = AltKey
	}
}
