/*
 * Frames a camera on the map area for the current level and shows the matching background images,
 * then tears itself down. On Start it finds the map scroll, activates it, picks the pivot whose
 * level range covers the current level and lets that pivot configure the camera. After 0.3 seconds
 * it destroys the map scroll and deactivates its own object.
 */
using Match3;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MLPLevelBackgroundCamera : MonoBehaviour
{
	public GameObject LevelBackground;
	public GameObject LandLevelBackground;
	public UnityEngine.UI.Image PortraitBackground;
	public UnityEngine.UI.Image LandBackground;

	protected MLPMapScroll MapScroll;
	protected MLPMapScrollPivot Pivot;
	protected Camera CameraComponent;

    public void TakeSnapshot()
    {
        CameraComponent = GetComponent<Camera>();

        MapScroll = FindMapScroll();
        if (MapScroll != null)
        {
            MapScroll.gameObject.SetActive(true);
        }

        Pivot = FindPivotTransform(MapScroll);

        if (Pivot != null)
        {
            Pivot.ConfigCamera(CameraComponent);
        }
    }

    public void Init()
    {
        TakeSnapshot();

        ShowBackgrounds();
    }

	#region MonoBehaviour
	/// <summary>
	/// Init must finish before TurnOff, which is invoked by name and destroys the map scroll that
	/// TakeSnapshot found.
	/// </summary>
	private void Start()
	{
        Init();

		Invoke("TurnOff", 0.3f);
	}
	#endregion MonoBehaviour
	
	protected void TurnOff()
	{
		if (MapScroll != null)
		{
			Destroy(MapScroll.gameObject);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// When a map scroll exists, the two GameObject backgrounds are shown and the two Image
	/// backgrounds hidden; without one, the reverse.
	/// </summary>
	protected void ShowBackgrounds()
	{
		// Depending on which configuration is active show the correct background image
		bool isPortrait = false;

        if (MapScroll == null)
        {
            isPortrait = true;
        }

        if (LevelBackground != null)
        {
            LevelBackground.gameObject.SetActive(!isPortrait);
        }
        if (LandLevelBackground != null)
        {
            LandLevelBackground.gameObject.SetActive(!isPortrait);
        }
        if (PortraitBackground != null)
        {
            PortraitBackground.gameObject.SetActive(isPortrait);
        }
        if (LandBackground != null)
        {
            LandBackground.gameObject.SetActive(isPortrait);
        }
    }
	
	protected MLPMapScroll FindMapScroll()
	{
		MLPMapScroll mapScroll = GameObject.FindObjectOfType<MLPMapScroll>();
        return mapScroll;
	}
	
	/// <summary>
	/// Returns the first pivot whose Min and Max level ids include the current level. With pivots
	/// for 1–5 and 6–10, level 7 picks the second one. When no pivot matches, it logs a warning and
	/// uses the first; when there is no map scroll or no pivots, it returns null.
	/// </summary>
	protected MLPMapScrollPivot FindPivotTransform(MLPMapScroll mapScroll)
	{
		MLPMapScrollPivot pivot = null;
		if(mapScroll != null && mapScroll.Pivots != null && mapScroll.Pivots.Count > 0)
		{
			int currentLevel = MLPLevelManager.Instance.CurrentLevel;
			
			foreach (MLPMapScrollPivot iPivot in mapScroll.Pivots)
			{
				if(iPivot != null && currentLevel >= iPivot.MinLevelId && currentLevel <= iPivot.MaxLevelId)
				{
					pivot = iPivot;
					break;
				}
			}
			
			if(pivot == null)
			{ 
				Debug.LogWarning("[MLPLevelBackgroundCamera] " + "There is no pivot for this level [" + currentLevel + "]. Selecting the first pivot", this.gameObject);
				
				pivot = mapScroll.Pivots[0];
			}
		}
		return pivot;
	}
}
