/*
 * A reflection-based messaging layer: EventListener calls a named method on each registered object
 * and picks the overload by argument count. UpdateEvent keeps a hidden host whose Update and OnGUI
 * forward to registered objects. WWWEvent registers itself there to poll a download and report
 * completion. TimeEvent fires named methods after a delay or repeatedly, and NetFile wraps a WWW
 * request with conversions to loaded assets. Changes to registration are queued and applied only
 * at the next dispatch, so callbacks may add or remove members while an event is being sent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
namespace Meltenix.Event
{
    public class EventListener
    {

        string function;
        protected List<object> MyList = new List<object>();
        List<object> Trash = new List<object>();
        List<object> NewMember = new List<object>();
        /// <summary>
        /// Shared cache keyed by type, then method name, then parameter count; ReadType fills it
        /// and SendEvent reads it.
        /// </summary>
        static Dictionary<System.Type, MethodName> MethodBook = new Dictionary<System.Type, MethodName>();

        public EventListener(string e)
        {
            function = e;
        }

        /// <summary>
        /// Includes members added since the last SendEvent that are not attached yet.
        /// </summary>
        public int Count
        {
            get
            {
                return (MyList.Count + NewMember.Count);
            }
        }
        /// <summary>
        /// One-shot dispatch to a single object through a throwaway listener.
        /// </summary>
        public static void Call(object user, string function, params object[] sendObj)
        {
            EventListener lis = new EventListener(function);
            lis.Add(user);
            lis.SendEvent(sendObj);
        }
        public EventListener Add(object a)
        {
            ReadType(a.GetType(), function);
            NewMember.Add(a);
            return this;
        }
        /// <summary>
        /// Removal waits for the next SendEvent. The return value only tells whether the object is
        /// attached now, so it is false for an object added since the last send.
        /// </summary>
        public bool Remove(object a)
        {
            Trash.Add(a);
            return MyList.Contains(a);
        }
        public void SendEvent(params object[] Obj)
        {
            // New members are attached before the trash is cleared, so an object added and then
            // removed between two sends is dropped without being called. Adding the same object
            // twice gives two calls, and each Remove takes out one occurrence.
            AttachNewMember();
            ClearTrash();
            foreach (object o in MyList)
            {
                // Picks the method whose parameter count equals the number of arguments sent. For
                // example, SendEvent(www) needs a one-parameter method with that name, and a
                // member without one is skipped silently.
                MethodInfo m = MethodBook[o.GetType()][function][Obj.Length];
                if (m != null)
                {
                    m.Invoke(o, Obj);
                }



            }
        }
        void ClearTrash()
        {
            if (Trash.Count <= 0) return;
            foreach(object o in Trash)
            {
                MyList.Remove(o);
            }
            Trash = new List<object>();
        }
        void AttachNewMember()
        {
            if (NewMember.Count <= 0) return;
            foreach (object o in NewMember)
            {
                MyList.Add(o);
            }
            NewMember = new List<object>();
        }

        static void ReadType(System.Type type, string func)
        {
            if (MethodBook.ContainsKey(type) == false)
            {
                MethodBook[type] = new MethodName();
            }
            if (MethodBook[type].ContainsKey(func) == false)
            {
                MethodBook[type][func] = new MethodIndex();

                MethodInfo[] _MethodInfos = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                foreach (MethodInfo a in _MethodInfos)
                {
                    if (a.Name != func) continue;
                    // Overloads with the same parameter count overwrite each other, so the last
                    // one GetMethods returns is kept.
                    MethodBook[type][func][a.GetParameters().Length] = a;
                }
                
            }
        }

        class MethodName : Dictionary<string, MethodIndex>
        {

        }
        class MethodIndex
        {
            Dictionary<int, MethodInfo> Index = new Dictionary<int, MethodInfo>();
            public MethodInfo this[int index]
            {
                get
                {
                    // A missing count yields null instead of throwing, and SendEvent treats null
                    // as having no handler.
                    if (Index.ContainsKey(index))
                    {
                        return Index[index];
                    }
                    return null;
                }
                set {
                    Index[index] = value;
                    
                }
            }
        }

    }
    public class NetFile
    {
        public string name;
        public string path;
        public WWW www;

        public NetFile(string n, string p)
        {
            name = n;
            path = p;
        }

        public bool isDone {
            get {
                if (www != null) {
                    return www.isDone;
                }
                return false;
            }
        }

        /// <summary>
        /// The callback named by function receives the WWW as its only argument.
        /// </summary>
        public void Start (object user, string function)
        {
            Start();
            WWWEvent.Add(www, user, function);
        }

        public void Start()
        {
            www = new WWW(path);
        }

        /// <summary>
        /// These conversions read from the request, so Start must have been called first; otherwise
        /// www is null.
        /// </summary>
        public static implicit operator Texture(NetFile a)
        {
            return a.www.texture;
        }
        public static implicit operator string(NetFile a)
        {
            return a.www.text;
        }
        public static implicit operator AudioClip(NetFile a)
        {
            return a.www.audioClip;
        }

		public static implicit operator GameObject(NetFile a)
		{
			return a.www.assetBundle.mainAsset as GameObject;
		}

    }
    public class TimeEvent : MonoBehaviour
    {
        class TimeEventSub : Object
        {
            public object User;
            public string Function;
            private float FinalTime;
            private float TimeCount;
            private bool isLoop;
            public TimeEventSub(object user, float time, string function, bool loop)
            {
                User = user;
                FinalTime = time;
                isLoop = loop;
                Function = function;
            }
			public void Reset(){
				TimeCount = 0;
			}
            /// <summary>
            /// Returns true only when a one-shot event has fired and should be removed. A loop
            /// restarts from 0 and drops any overshoot: with time 1 and frames of 0.3 s, it fires
            /// at 1.2 s and again 1.2 s later.
            /// </summary>
            public bool Update(float deltaTime)
            {
                TimeCount += deltaTime;
                if (FinalTime <= TimeCount)
                {
                    // The target method is called with no arguments.
                    new EventListener(Function).Add(User).SendEvent();
                    if (isLoop == true)
                    {
                        TimeCount = 0;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
        }

		static TimeEvent Mono;
		static List<TimeEventSub> Events = new List<TimeEventSub>();
		static List<TimeEventSub> RemoveList = new List<TimeEventSub>();

		public static void Add(object user, float time, string function)
		{
			Add(user,time,function,false);
		}
		public static void Add(object user, float time, string function, bool isloop)
		{
			if(Mono == null){
				CreateMono();
			}
			Events.Add(new TimeEventSub(user,time,function,isloop));
		}
		/// <summary>
		/// Stopping is queued and removal happens at the start of the next Update, so an event
		/// stopped from inside another callback can still fire later in the same pass.
		/// </summary>
		public static void Stop(object user, string function)
		{
			foreach (TimeEventSub a in Events)
			{
				if (a.User == user && a.Function == function)
				{
					RemoveList.Add(a);
				}
			}
		}
		public static void Stop(object user)
		{
			foreach (TimeEventSub a in Events)
			{
				if (a.User == user)
				{
					RemoveList.Add(a);
				}
			}
		}
		public static void ResetTime(object user){
			foreach (TimeEventSub a in Events)
			{
				if (a.User == user)
				{
					a.Reset();
				}
			}
		}

		static void CreateMono(){
			Mono = new GameObject("TimeEvent").AddComponent<TimeEvent>();
			Mono.gameObject.hideFlags = HideFlags.HideInHierarchy;
		}
		
		/// <summary>
		/// Removes queued events first, then ticks a copy of the list so callbacks can add events
		/// without breaking the enumeration. One-shots that fired are removed on the next frame.
		/// Time.deltaTime is scaled, so time scale changes stretch the delays.
		/// </summary>
		void Update()
		{
			float a =Time.deltaTime;
			foreach (TimeEventSub t in RemoveList)
			{
				Events.Remove(t);
				Destroy(t);
			}
			RemoveList = new List<TimeEventSub>();
			foreach (TimeEventSub t in new List<TimeEventSub>(Events))
			{
				if (t.Update(a))
				{
					RemoveList.Add(t);
				}
			}
		}
    }

    public class UpdateEvent : MonoBehaviour
    {
		static UpdateEvent Mono;

        static EventListener Lis_Update = new EventListener("Update");
        static EventListener Lis_OnGUI = new EventListener("OnGUI");


		/// <summary>
		/// Both listeners get the removal, but only the OnGUI listener's result is reported.
		/// </summary>
		public static bool Remove(object user)
		{
			Lis_Update.Remove(user);
			return Lis_OnGUI.Remove(user);
		}
		public static void Add(object user)
		{
			if(Mono == null){
				CreateMono();
			}
			Lis_Update.Add(user);
			Lis_OnGUI.Add(user);
		}
		static void CreateMono(){
			Mono = new GameObject("UpdateEvent").AddComponent<UpdateEvent>();
			Mono.gameObject.hideFlags = HideFlags.HideInHierarchy;
		}




        /// <summary>
        /// Forwards to each registered object's parameterless Update; objects that lack one are
        /// skipped.
        /// </summary>
        void Update()
        {
            if (Lis_Update.Count > 0)
            {
                Lis_Update.SendEvent();
            }
        }
        void OnGUI()
        {
            if (Lis_OnGUI.Count > 0)
            {
                Lis_OnGUI.SendEvent();
            }
        }
    }
    public class WWWEvent
    {
        WWW www;
        EventListener DoneEvent;
        public float CostTime = 0;
        object[] Arg = new object[] { };

        /// <summary>
        /// Registering with UpdateEvent makes that host call this object's private Update every
        /// frame until the object removes itself.
        /// </summary>
        public WWWEvent(WWW url, object user, string function, params object[] arg)
        {
            UpdateEvent.Add(this);
            www = url;
            DoneEvent = new EventListener(function);
            DoneEvent.Add(user);
            Arg = arg;
        }

        public static WWWEvent Add(WWW url, object user, string function, params object[] arg)
        {
            WWWEvent re = new WWWEvent(url, user, function, arg);
            return re;
        }

        public static WWWEvent Add(string url, object user, string function, params object[] arg)
        {
            WWWEvent re = new WWWEvent(new WWW(url), user, function, arg);
            return re;
        }

        /// <summary>
        /// On completion, even after an error (which is logged), it unregisters and calls the
        /// handler with the WWW first and then the extra arguments: Add(url, user, "OnLoad", 5)
        /// ends in user.OnLoad(www, 5).
        /// </summary>
        void Update()
        {
            CostTime += Time.deltaTime;
            if (www.isDone)
            {
                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                UpdateEvent.Remove(this);
                List<object> ObjS = new List<object>();
                ObjS.Add(www);
                foreach (object o in Arg)
                {
                    ObjS.Add(o);
                }
                DoneEvent.SendEvent(ObjS.ToArray());

            }
        }
    }
}
