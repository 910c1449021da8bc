// Stand-in for Unity's UI (Button, Image), UnityEvent, VideoPlayer and URP's Light2D: called
// members only. A video "plays" for its clip's length and then raises loopPointReached.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => Array.ForEach(calls.ToArray(), c => c());
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour
    {
        public Material material;
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        public event EventHandler loopPointReached;
        public bool isPlaying { get; private set; }
        double time;

        public void Play()
        {
            isPlaying = true;
            time = 0;
            Engine.Log("video " + clip.name);
        }

        public void Stop() => isPlaying = false;

        void Update()
        {
            if (!isPlaying || (time += Time.deltaTime) < clip.length - 0.0001) return;
            isPlaying = false;
            Engine.Log("video end " + clip.name);
            loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
    }
}
