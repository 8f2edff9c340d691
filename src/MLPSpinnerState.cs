/// <summary>
/// The states of the daily reward spinner.
/// </summary>
public enum MLPSpinnerState
{
	NotInitialized,
	Ready,
	Spinning,
	Stopping,
	Stopped
}
