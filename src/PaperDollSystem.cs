/*
 * Builds and caches composited doll textures. PaperDoll blends each face of its base with the
 * textures of all its fittings through Blender2D and stores the results by face name. isLoadOK
 * reports whether every tracked blend state says isBlenderOk. PaperDollSystem keeps a static cache
 * of dolls by name, cloning predefined ones from the doll list or assembling custom ones, and
 * blends each on first request.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PaperDoll{
	public string Name;
	public PaperDollBase Base;
	public bool isBlended;
	public List<PaperDollFitting> Fittings = new List<PaperDollFitting>();

	public bool isLoadOK{
		get{
			for(int i=0;i< BlenderStates.Count;i++){
				if(!BlenderStates[i].isBlenderOk)	return false;
			}
			return true;
		}
	}

	Dictionary<string,Texture2D> Blenders = new Dictionary<string, Texture2D>();

	List<Blender2D.TextureBlender> BlenderStates = new List<Blender2D.TextureBlender>();

	/// <summary>
	/// A null Base returns before isBlended is set, so every GetDoll call tries again. With no
	/// fittings, the face texture is stored as is and no blend state is tracked.
	/// </summary>
	public void Blender(){
		if(Base == null)	return;
		foreach(PaperDollFace pdf in Base.Face){
			Texture2D face = pdf.Face;
			if(Fittings.Count > 0){
				Texture2D[] clothes = new Texture2D[Fittings.Count];
				for(int i=0;i< Fittings.Count;i++){
					clothes[i] = Fittings[i].DisplayTexture;
				}
				Blender2D.TextureBlender tb = new Blender2D.TextureBlender();
				face = Blender2D.Blender(face,clothes,tb);
				BlenderStates.Add(tb);
			}
			Blenders[pdf.Name] = face;
		}
		isBlended = true;
	}
		
	public void AddFitting(string fitting){
		AddFitting(PaperDollFitting.Get(fitting));
	}

	public void AddFitting(PaperDollFitting fitting){
		Fittings.Add (fitting);
	}

	public void Clear(){
		isBlended = false;
		Blenders.Clear ();
		BlenderStates.Clear ();
	}

	public Texture2D this[string key]{
		get{
			if(Blenders.ContainsKey(key)){
				return Blenders[key];
			}
			return null;
		}
	}

	public bool Contains(string key){
		return Blenders.ContainsKey(key);
	}

	public PaperDoll Clone(){
		PaperDoll result = new PaperDoll ();
		CopyData (this, result);
		return result;
	}

	/// <summary>
	/// Fittings and blended textures are copied into new containers that hold the same assets.
	/// isBlended and blend states are not copied, so a fresh clone gets blended again.
	/// </summary>
	public static void CopyData(PaperDoll _from,PaperDoll _to){
		_to.Name = _from.Name;
		_to.Base = _from.Base;
		_to.Fittings = new List<PaperDollFitting> ();
		_to.Blenders = new Dictionary<string, Texture2D> ();
		foreach (PaperDollFitting pdf in _from.Fittings) {
			_to.Fittings.Add(pdf);				
		}
		foreach(KeyValuePair<string,Texture2D> de in _from.Blenders){
			_to.Blenders[de.Key] = de.Value;
		}
	}
}
public class PaperDollSystem : MonoBehaviour {

	static Dictionary<string,PaperDoll> Dolls = new Dictionary<string, PaperDoll>();

	/// <summary>
	/// The name must exist in the doll list; otherwise nothing is stored and Dolls[name] throws
	/// KeyNotFoundException.
	/// </summary>
	public static PaperDoll GetDoll(string name){
		if(!Dolls.ContainsKey(name)){
			LoadData(name);
		}
		if(!Dolls[name].isBlended){
			Dolls[name].Blender();
		}
		return Dolls[name];
	}

	public static PaperDoll GetDoll(string baseName,string Head,string Body){
		// The key concatenates the names, e.g. "Chick"+"HatA"+"None" gives "ChickHatANone".
		string dollName = baseName + Head + Body;
		if(!Dolls.ContainsKey(dollName)){
			Dolls[dollName] = NewDoll(baseName,Head,Body);
		}
		if(!Dolls[dollName].isBlended){
			Dolls[dollName].Blender();
		}
		return Dolls[dollName];
	}

	static PaperDoll NewDoll(string baseName,string Head,string Body){
		PaperDoll result = new PaperDoll ();
		result.Name = baseName + Head + Body;
		result.Base = PaperDollBase.Get (baseName);
		// "None" marks an empty slot and adds no fitting.
		if(Head != "None"){
			result.AddFitting (Head);
		}
		if(Body != "None"){
			result.AddFitting (Body);
		}
		return result;
	}

	static PaperDollList _DollList;

	static PaperDollList DollList{
		get{
			if(_DollList == null)	_DollList = Resources.Load<PaperDollList>("PaperDoll/DollList");
			return _DollList;
		}
	}

	static void LoadData(string name){
		foreach(PaperDoll pd in DollList.Data){
			if(pd.Name == name){
				Dolls[name] = pd.Clone();
				if(!Dolls[name].isBlended){
					Dolls[name].Blender();
				}
			}
		}
	}

	/// <summary>
	/// Drops fitting textures and clears each doll's blends, so the next GetDoll blends again.
	/// </summary>
	public static void UnloadTextures(){
		foreach(PaperDollFitting pdf in PaperDollFitting.Fittings){
			pdf.Unload();
		}
		foreach(PaperDoll pd in Dolls.Values){
			pd.Clear();
		}
	}
}
