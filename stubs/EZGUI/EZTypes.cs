// Stand-in for EZ GUI's small shared types (the UI plug-in): POINTER_INFO's input events and EZAnimation's easings.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		TAP
	}
}

public class EZAnimation
{
	public enum EASING_TYPE
	{
		ExponentialOut
	}
}
