/*
 * Plays named sound effects by taking a pooled object from SoundBase, setting up its AudioSource
 * and running a coroutine. The coroutine waits for the clip to load, plays it and returns the
 * object to the pool once the wait has passed. Named clips come from the inspector list, or on
 * Android from files in a Sound folder loaded through WWW events. Start sets the shared instance,
 * listener and pool prefab that CreateClip uses, so it must run before any Play call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sound : MonoBehaviour {
	
	public static float Volume = 1f;
	private static Sound main;
	public List<SoundClip> SettingClips;
	
	private static Dictionary<string, AudioClip> Clips = new Dictionary<string,AudioClip>();
	private static AudioListener listener;
	private static GameObject AudioObject;
	
	public GameObject SoundBase;
	public static void Play(string sound){
		if(!Clips.ContainsKey(sound))return;
		// The name-only overload plays fully 2D (spatial blend 0) at the listener's position.
		CreateClip(Clips[sound], 0, listener.transform.position,1,0);
	}
	public static void Play(string sound, Vector3 pos){
		if(Volume <= 0)return;
		if(!Clips.ContainsKey(sound))return;
		// Positional sounds use a spatial blend of 0.25, mostly 2D with some 3D falloff.
		CreateClip(Clips[sound], 0.25f, pos,1,0);
	}
	public static void Play(AudioClip sound, Vector3 pos,float time, float volume){
		if(Volume <= 0)return;
		CreateClip(sound, 0.25f, pos,volume,time);
	}
	void Start(){
		main = this;
		if(Application.platform == RuntimePlatform.Android){
			LoadWWW();
		}else{
			foreach(SoundClip sc in SettingClips){
				Clips[sc.name] = sc.clip;
			}
		}
		
		listener = FindObjectOfType<AudioListener>();
		AudioObject = SoundBase;
	}
	
	static void CreateClip(AudioClip clip, float ThreeD,Vector3 pos,float volume, float time){
		// z is moved to the listener's depth, so only x and y distance affects the 3D part.
		pos.z = listener.transform.position.z;
		GameObject g = ObjectPool.Create(AudioObject,pos);
		AudioSource au = g.GetComponent<AudioSource>();
		au.volume = Volume * volume;
		au.clip =  clip;
		au.spatialBlend = ThreeD;
		main.StartCoroutine(main.PlayClip(au,time));
	}
	IEnumerator PlayClip(AudioSource obj,float time){
		yield return AudioLoaded(obj.clip);
		if(time > 0){
			obj.PlayScheduled(time);
			float i = 0;
			while(i <= time){
				yield return 0;
				// Waiting counts unscaled seconds, so a timeScale of 0 does not hold the pooled
				// object.
				i +=Time.unscaledDeltaTime;
			}
		}else{
			obj.Play();
			float i = 0;
			while(i <= obj.clip.length){
				yield return 0;
				i +=Time.unscaledDeltaTime;
			}
		}
		
		obj.GetComponent<ObjectPoolRecovery>().Kill();
	}
	[System.Serializable]
	public class SoundClip{
		public string name;
		public AudioClip clip;
		public SoundClip (string n,AudioClip a){
			name = n;
			clip = a;
		}
	}
	
	//////////////////////////
	//----從檔案 匯入資源-----//
	//////////////////////////
	[ContextMenu("AutoLoad")]
	void LoadResources(){
		SettingClips.Clear();
		AudioClip[] ACS = Resources.LoadAll<AudioClip>("Sound");
		foreach(AudioClip a in ACS){
			// The key is the piece after the first underscore: a clip named se_Hit_2 is stored as
			// Hit.
			string n = a.name.Split('_')[1];
			SettingClips.Add(new SoundClip(n,a));
		}
	}

	
	void LoadWWW(){
		SettingClips.Clear();
		string[] stringFiles = System.IO.Directory.GetFiles("Sound");
		foreach(string s in stringFiles){
			string fileUrl = "file://" + s;
			Meltenix.Event.WWWEvent.Add(fileUrl,this,"WWWSoundGet",new object[]{s});
		}
	}
	void WWWSoundGet(WWW target,string name){
		try{
			string[] file = name.Split('_');
			// For Sound/fx3D_Hit.wav, the key is Hit, taken between the first underscore and the
			// next dot. The two characters just before the first underscore are 3D, so the clip
			// loads as 3D; any failure is logged and the file is skipped.
			string f2 = file[1].Split('.')[0];
			string f1 = file[0];
			f1 = f1.Substring(f1.Length -2);
			bool d = f1 == "3D";
			Clips[f2] = target.GetAudioClip(d);
			Meltenix.ExportMsg.Add(f2 + " " + f1 + d + " isLoad");
		}catch(System.Exception ex){
			Meltenix.ExportMsg.Add( name + " error:");
			Meltenix.ExportMsg.Add(ex + "");
		}
	}
	IEnumerator AudioLoaded(AudioClip audio)
	{
		while(audio.loadState != AudioDataLoadState.Loaded)
		{
			yield return 0;
		}
	}
}
