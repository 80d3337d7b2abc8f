/*
 * Applies a paper doll skin and equipment to a unit's renderers. On enable it fetches the doll
 * from PaperDollSystem, puts the requested face on FaceTarget once isLoadOK holds, and rebuilds
 * weapons, wings and tail from the assigned fittings. The Custom_ and Equip_ properties give
 * fitting asset names or "None", the empty-slot marker PaperDollSystem checks for.
 */
using UnityEngine;
using System.Collections;

public class UnitSkin : MonoBehaviour {

	Animator animator{
		get{return GetComponent<Animator>();}
	}

	public string PaperDollName = "Chick";
	public string BaseFace = "Base";

	public string Custom_Base = "None";
	public string Custom_Head{get { return Skin_Head != null ? Skin_Head.name : "None";}}
	public string Custom_Body{get{return Skin_Body != null ? Skin_Body.name : "None";}}

	public Renderer FaceTarget;
	public Renderer Hand_L,Hand_R,Wing_L,Wing_R,Tail;

	public PaperDollFitting Skin_Head, Skin_Body, Skin_WeaponL,Skin_WeaponR,Skin_Wind,Skin_Tail;

	public string Equip_WeaponL{get{return Skin_WeaponL != null? Skin_WeaponL.name : "None";}}
	public string Equip_WeaponR{get{return Skin_WeaponR != null? Skin_WeaponR.name : "None";}}
	public string Equip_Wind{get{return Skin_Wind != null? Skin_Wind.name : "None";}}
	public string Equip_Tail{get{return Skin_Tail != null? Skin_Tail.name : "None";}}

	/// <summary>
	/// Toggles the hand renderers only; their GameObjects stay active.
	/// </summary>
	public void SetWeaponDisplay(bool display){
		Hand_L.enabled = Hand_R.enabled = display;
	}

	GameObject AttachWeapon,AttachWeaponR;

	PaperDoll paperDoll;

	void OnEnable(){
		LoadDoll ();
		SetFace (BaseFace);
		SetEquip ();
	}

	void LoadDoll(){
		// With "None" the field keeps whatever doll it already had, possibly null, and SetFace
		// then does nothing.
		if(PaperDollName == "None")	return;
		if(PaperDollName == "Custom"){
			// Builds the doll from the fitting names in the Skin slots, cached under their joined
			// names.
			paperDoll = PaperDollSystem.GetDoll(Custom_Base,Custom_Body,Custom_Head);
		}
		else{			
			paperDoll = PaperDollSystem.GetDoll(PaperDollName);
		}
	}

	public void PreLoad(){
		LoadDoll ();
	}

	public void SetFace(string face){
		if(paperDoll == null)	return;
		StartCoroutine (SetfaceCoro (face));
	}

	/// <summary>
	/// The base's first face shows right away as a placeholder while blending is unfinished. The
	/// loop polls each frame until isLoadOK, then swaps in the blended face. A face name the doll
	/// lacks leaves the material unchanged.
	/// </summary>
	IEnumerator SetfaceCoro(string face){
		if(paperDoll.Contains(face)){
			FaceTarget.material.mainTexture = paperDoll.Base.Face[0].Face;
			while(!paperDoll.isLoadOK){
				yield return 0;
			}
			Texture2D faceTexture = paperDoll[face];
			if(faceTexture != null)
				FaceTarget.material.mainTexture = faceTexture;
		}
	}

	public void SetEquip(){
		// Earlier attachments are destroyed first so repeated calls don't stack weapons.
		if(AttachWeapon != null)	DestroyImmediate(AttachWeapon);
		if(AttachWeaponR != null)	DestroyImmediate(AttachWeaponR);
		if (Hand_L != null) {
			if (Skin_WeaponL != null) {
				Hand_L.gameObject.SetActive (true);
				if (Skin_WeaponL.AttachObject != null) {
					// A weapon with a model is parented to the hand with local position zero, unit
					// scale and identity world rotation, on the unit's layer. The hand material
					// turns clear so only the model shows.
					AttachWeapon = (GameObject)GameObject.Instantiate (Skin_WeaponL.AttachObject);
					AttachWeapon.transform.SetParent (Hand_L.transform);
					AttachWeapon.transform.localScale = Vector3.one;
					AttachWeapon.transform.rotation = Quaternion.identity;
					AttachWeapon.transform.localPosition = Vector3.zero;
					AttachWeapon.layer = gameObject.layer;
					AttachWeapon.name = "weapon";
					Hand_L.material.color = Color.clear;
				} else {
					// Without a model, the weapon is drawn as the hand's own texture.
					Hand_L.material.color = Color.white;
					Hand_L.material.mainTexture = Skin_WeaponL.DisplayTexture;
				}
			} else {
				// An empty slot deactivates the hand. It is reactivated when a weapon is set
				// later.
				Hand_L.gameObject.SetActive (false);
			}
		}
		if (Hand_R != null) {
			if (Skin_WeaponR != null) {
				Hand_R.gameObject.SetActive (true);
				if (Skin_WeaponR.AttachObject != null) {
					AttachWeaponR = (GameObject)GameObject.Instantiate (Skin_WeaponR.AttachObject);
					AttachWeaponR.transform.SetParent (Hand_R.transform);
					AttachWeaponR.transform.localScale = Vector3.one;
					AttachWeaponR.transform.rotation = Quaternion.identity;
					AttachWeaponR.transform.localPosition = Vector3.zero;
					AttachWeaponR.layer = gameObject.layer;
					AttachWeaponR.name = "weaponR";
					Hand_R.material.color = Color.clear;
				} else {
					Hand_R.material.color = Color.white;
					Hand_R.material.mainTexture = Skin_WeaponR.DisplayTexture;
				}
			} else {
				Hand_R.gameObject.SetActive (false);
			}
		}

		if (Wing_L != null) {
			// Both wings use the single Skin_Wind fitting.
			if (Skin_Wind != null) {
				Wing_L.material.mainTexture = Skin_Wind.DisplayTexture;
				Wing_L.gameObject.SetActive(true);
			} else {
				Wing_L.gameObject.SetActive(false);
			}
		}
		if (Wing_R != null) {
			if (Skin_Wind != null) {
				Wing_R.material.mainTexture = Skin_Wind.DisplayTexture;
				Wing_R.gameObject.SetActive(true);
			} else {
				Wing_R.gameObject.SetActive(false);
			}
		}
	
		if (Tail != null) {			
			if (Skin_Tail != null) {	
				Tail.material.mainTexture = Skin_Tail.DisplayTexture;	
				Tail.gameObject.SetActive(true);		
			} else {				
				Tail.gameObject.SetActive(false);			
			}
		}
	}
}
