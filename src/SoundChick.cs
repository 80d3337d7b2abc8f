/*
 * Plays a random clip from its list at a position on roughly a quarter of calls. Each play uses a
 * random pitch, full 3D blend and a new hidden object, which is destroyed after the clip length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundChick : MonoBehaviour {
	public static float Volume{
		get{return Sound.Volume;}
	}
	public List<AudioClip> SettingClips;
	static SoundChick Main;
	static AudioListener listener;
	void Start(){
		Main = this;
		listener = FindObjectOfType<AudioListener>();
	}
	public static void Play(Vector3 pos){
		if(Volume <= 0)return;
		if(listener == null)return;
		// A draw below 0.75 returns early, so about one call in four makes a sound.
		if(Random.Range(0f,1f) < 0.75f)return;
		pos.z = listener.transform.position.z;
		GameObject g = new GameObject("sound");
		g.transform.position = pos;
		g.hideFlags = HideFlags.HideInHierarchy;
		AudioSource au = g.AddComponent<AudioSource>();
		au.volume = Volume;
		au.clip = Main.SettingClips[Random.Range(0,Main.SettingClips.Count)];
		au.spatialBlend = 1;
		au.minDistance = 1;
		au.maxDistance = 500;
		au.Play();
		au.pitch = Random.Range(0.9f,1.1f);;
		Main.StartCoroutine(Main.PlayClip(au));
	}
	
	IEnumerator PlayClip(AudioSource obj){
		yield return AudioLoaded(obj.clip);
		obj.Play();
		float i = 0;
		while(i <= obj.clip.length){
			yield return 0;
			// The wait advances by BulletTime.NormalTime each frame instead of
			// Time.unscaledDeltaTime.
			i += BulletTime.NormalTime;
		}
		Destroy(obj.gameObject);
	}
	IEnumerator AudioLoaded(AudioClip audio)
	{
		while(audio.loadState != AudioDataLoadState.Loaded)
		{
			yield return 0;
		}
	}
}
