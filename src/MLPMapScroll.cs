/*
 * When the map starts, it first initialises the bases through the MLPAdventureConfiguration on the
 * same object, if there is one. It then passes itself to listeners of the static OnLoadingComplete
 * and starts looping background music for the current chapter. RefreshBases re-initialises every
 * MLPMapBase under this object. Pivots holds the camera pivots for this map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MLPMapScroll : MonoBehaviour
{
    public static System.Action<MLPMapScroll> OnLoadingComplete;

    public List<MLPMapScrollPivot>  Pivots;

    //--------------------------------

    private void Start()
    {
        // Bases are initialised before listeners are notified, so handlers see a ready map.
        MLPAdventureConfiguration configuration = GetComponent<MLPAdventureConfiguration>();
        if (configuration != null)
        {
            configuration.InitBases();
        }

        if (OnLoadingComplete != null)
        {
            OnLoadingComplete(this);
        }

        PlayMusic();
    }

    //--------------------------------

    public void PlayMusic()
    {
        AudioClip mapMusic = null;

        Debug.LogError("----- PLAYING MUSIC -----");

        // The music path comes from the current chapter's adventure data; if the data or the clip
        // is missing, no music plays.
        MLPAdventureData adventureData = MLPLevelManager.Instance.GetAdventureInfo(Singleton<MLPMapUIManager>.Instance.CurrentChapter);
        if (adventureData != null)
        {
            mapMusic = Resources.Load<AudioClip>(adventureData.GetBackgroundMusicPath());
        }

        if (mapMusic != null)
        {
            SoundEffect soundEffect = new SoundEffect(mapMusic, mapMusic.name);
            soundEffect.loop = true;
            // The sound is registered with SoundManager before being played by its id.
            Singleton<SoundManager>.Instance.RegisterSound(soundEffect, true);
            Singleton<SoundManager>.Instance.PlayMusic(soundEffect.id, true, 0.5f, 0f);
        }
    }

    //--------------------------------

    public void RefreshBases()
    {
        // Get all Bases
        MLPMapBase[] bases = GetComponentsInChildren<MLPMapBase>();
        if (bases != null && bases.Length > 0)
        {
            foreach (MLPMapBase mapBase in bases)
            {
                // Init runs first, then each base's own LevelId is applied again.
                mapBase.Init();
                mapBase.SetLevelID(mapBase.LevelId);
            }
        }
    }
}
