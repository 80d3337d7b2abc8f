/*
 * Appends text lines to an on-screen GUIText on a hidden object created on first use; Clear
 * empties it.
 */
using UnityEngine;

namespace Meltenix
{
    public class ExportMsg : MonoBehaviour
    {

        static ExportMsg Mono;

		static void CreateMono(){
			Mono = new GameObject("ExportMsg").AddComponent<ExportMsg>();
			Mono.gameObject.hideFlags = HideFlags.HideInHierarchy;


            GUIText gui = Mono.gameObject.AddComponent <GUIText>();
            gui.anchor = TextAnchor.LowerLeft;
		}


		public static void Add(string t)
		{
			if(Mono == null){
                CreateMono();
			}
			// Every line is prefixed with a newline, so the first one after Clear sits below an
			// empty line.
			Mono.GetComponent<GUIText>().text += "\n" + t;
		}
		public static void Clear(){
            if (Mono == null) {
                CreateMono();
            }
			Mono.GetComponent<GUIText>().text = string.Empty;
		}
	}
}
