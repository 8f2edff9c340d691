using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A music made of layers played together: the first layer is heard at once and
/// each AddLayer brings in the next one, each RemoveLayer takes the last one out.
/// </summary>
public class MultiClipSoundEffectController : SoundEffect
{
	public AudioClip[] layers;

	protected List<AudioSource> layerSources = new List<AudioSource>();
	protected int activeLayers = 1;
	protected float volume = 1f;

	public MultiClipSoundEffectController(AudioClip[] layers, string id) : base((layers != null && layers.Length > 0) ? layers[0] : null, id)
	{
		this.layers = layers;
		loop = true;
	}

	public override bool IsPlaying
	{
		get
		{
			return layerSources.Count > 0 && layerSources[0].isPlaying;
		}
	}

	public override void Attach(GameObject owner)
	{
		if (layerSources.Count == 0 && layers != null)
		{
			foreach (AudioClip clip in layers)
			{
				AudioSource layerSource = owner.AddComponent<AudioSource>();
				layerSource.clip = clip;
				layerSources.Add(layerSource);
			}
		}
	}

	public override void Play()
	{
		foreach (AudioSource layerSource in layerSources)
		{
			layerSource.loop = loop;
			layerSource.Play();
		}
		UpdateLayersVolume();
	}

	public override void Stop()
	{
		foreach (AudioSource layerSource in layerSources)
		{
			layerSource.Stop();
		}
	}

	public override void SetMute(bool mute)
	{
		foreach (AudioSource layerSource in layerSources)
		{
			layerSource.mute = mute;
		}
	}

	public override void SetVolume(float volume)
	{
		this.volume = volume;
		UpdateLayersVolume();
	}

	public void AddLayer()
	{
		if (activeLayers < layerSources.Count)
		{
			activeLayers++;
			UpdateLayersVolume();
		}
	}

	public void RemoveLayer()
	{
		if (activeLayers > 1)
		{
			activeLayers--;
			UpdateLayersVolume();
		}
	}

	protected void UpdateLayersVolume()
	{
		for (int i = 0; i < layerSources.Count; i++)
		{
			layerSources[i].volume = (i < activeLayers) ? volume : 0f;
		}
	}
}
