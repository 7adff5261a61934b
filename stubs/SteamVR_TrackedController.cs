// Stand-in for SteamVR's tracked hand controller, a device: the start presses its buttons.
using UnityEngine;

public struct ClickedEventArgs
{
}

public delegate void ClickedEventHandler (object sender, ClickedEventArgs e);

public class SteamVR_TrackedController : MonoBehaviour
{
	public event ClickedEventHandler TriggerClicked;
	public event ClickedEventHandler PadClicked;
	public event ClickedEventHandler Gripped;

	public void ClickTrigger ()
	{
		TriggerClicked?.Invoke (this, new ClickedEventArgs ());
	}

	public void ClickPad ()
	{
		PadClicked?.Invoke (this, new ClickedEventArgs ());
	}

	public void Grip ()
	{
		Gripped?.Invoke (this, new ClickedEventArgs ());
	}
}
