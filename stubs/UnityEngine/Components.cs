// Stand-in for Unity's animation, sound and look components: they hold their values and nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string state = "";
        internal List<string> triggers = new List<string>();
        internal Vector3 clipFrom;
        internal Vector3 clipTo;
        internal float clipLength;
        internal string clipEndMessage;
        internal float clipTime;

        public void SetTrigger(string name) { triggers.Add(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            clipTime = normalizedTime * clipLength;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; }

        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = clipLength }; }

        internal void Advance(float deltaTime)
        {
            if (clipLength <= 0 || clipTime >= clipLength) return;
            clipTime += deltaTime * speed;
            transform.localPosition = Vector3.Lerp(clipFrom, clipTo, clipTime / clipLength);
            if (clipTime >= clipLength && clipEndMessage != null) Host.SendMessage(gameObject, clipEndMessage, null);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;
        internal bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (playing) time = 0f;
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        internal void Advance(float deltaTime)
        {
            if (!playing) return;
            time += deltaTime * pitch;
            if (time >= clip.length) Stop();
        }
    }

    public class ParticleSystem : Component
    {
        internal bool playing;

        public void Play() { playing = true; }

        public void Clear() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public Material sharedMaterial;
        internal List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value) positions.Add(Vector3.zero);
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < positions.Count) positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return index < positions.Count ? positions[index] : Vector3.zero; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
