using UnityEngine;

/// <summary>
/// Measures the frame rate while it checks, to tell whether the device is too slow for heavy effects.
/// </summary>
public class FPSChecker : MonoBehaviour
{
	protected bool checking;
	protected int minFrames;
	protected int frames;
	protected float elapsedTime;

	/// <summary>
	/// Starts measuring (restart: from zero); the result counts once minFrames frames have been measured.
	/// </summary>
	public void StartCheck(bool restart, int minFrames)
	{
		if (restart)
		{
			frames = 0;
			elapsedTime = 0f;
		}

		this.minFrames = minFrames;
		checking = true;
	}

	public void StopCheck()
	{
		checking = false;
	}

	/// <summary>
	/// The measured frame rate is under the threshold (false while too few frames have been measured).
	/// </summary>
	public bool IsUnderUmbral(float fpsThreshold)
	{
		bool under = false;

		if (frames >= minFrames && elapsedTime > 0f)
		{
			under = (frames / elapsedTime) < fpsThreshold;
		}

		return under;
	}

	protected void Update()
	{
		if (checking)
		{
			frames++;
			elapsedTime += Time.deltaTime;
		}
	}
}
