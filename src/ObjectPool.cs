/*
 * Reuses instances per prefab: a static dictionary maps each prefab to a sub-pool holding a queue
 * of inactive instances. New instances get an ObjectPoolRecovery linked to their sub-pool, and its
 * Kill returns them here. Parked objects sit inactive under a lazily created "ObjectPool"
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool {

	static GameObject _PoolGameObject;

    public class ObjectPoolSub{
        GameObject prefab;

        Queue<GameObject> Objects = new Queue<GameObject>();

        public ObjectPoolSub(GameObject pref){
            prefab = pref;
        }

        public GameObject Create(Vector3 pos,Quaternion rota){
			GameObject go;
			if(Objects.Count > 0){
				go = Objects.Dequeue();
			}
			else{
				go = GameObject.Instantiate(prefab);
				go.AddComponent<ObjectPoolRecovery>().SetParent(this);
			}
			// A queued instance destroyed elsewhere compares equal to null in Unity, so the call
			// retries, dropping it and taking the next queued one or instantiating.
			if(go == null){
				return Create(pos,rota);
			}
			go.transform.position = pos;
			go.transform.rotation = rota;
			go.transform.SetParent(null);
			go.SetActive(true);
			return go;
        }

        /// <summary>
        /// Destroys only queued instances; instances in use keep their link to this sub-pool.
        /// </summary>
        public void Clear(){
            while(Objects.Count > 0){
                GameObject.DestroyImmediate(Objects.Dequeue());
            }
        }

        public void Recovery(GameObject obj){
            obj.SetActive(false);
			obj.transform.SetParent(ObjectPool.PoolGameObject);
			Objects.Enqueue(obj);
		}
    }
    static Dictionary<GameObject,ObjectPoolSub> PoolData = new Dictionary<GameObject,ObjectPoolSub>();

    public static GameObject Create(GameObject obj,Vector3 pos){
		return Create (obj, pos, obj.transform.rotation);
    }

    public static GameObject Create(GameObject obj,Vector3 pos,Quaternion rota){
        if (!PoolData.ContainsKey(obj)) {
            PoolData[obj] = new ObjectPoolSub(obj);
        }
		return PoolData[obj].Create(pos,rota);
	}
    public static void Clear(){
        foreach(ObjectPoolSub ops in PoolData.Values){
            ops.Clear();
        }
        PoolData.Clear();
    }

    public static void Unload(){
        Clear();
        PoolData.Clear();
    }

	static Transform PoolGameObject{
		get{
			if (_PoolGameObject == null)
				_PoolGameObject = new GameObject ("ObjectPool");
			return _PoolGameObject.transform;
		}
	}
}
