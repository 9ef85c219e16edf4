// Stand-in for the Unity engine's other parts (not here): Animator, audio, assets, WWW, UI,
// scenes and the timeline, each as plain state that the scripts set and the host and tests read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// A trigger stays true here until something sets it again, while a Unity trigger resets itself
    /// once a transition consumes it.
    /// </summary>
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Keeps its parameters; when enabled it enters its default (idle) state, whose
    /// behaviours are told.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        public List<StateMachineBehaviour> idleBehaviours = new List<StateMachineBehaviour>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;

        private void OnEnable()
        {
            foreach (StateMachineBehaviour b in idleBehaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Both start at 0 here, while a new Unity AudioSource has a volume and pitch of 1.
        /// </summary>
        public float volume, pitch;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never goes back to false here, while in Unity it does once a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Posts its form over HTTP for real (a proxy setting such as http_proxy applies).</summary>
    public class WWW : YieldInstruction
    {
        private readonly Task<string> request;

        public WWW(string url, WWWForm form)
        {
            request = Post(url, new FormUrlEncodedContent(form.fields));
        }

        private static async Task<string> Post(string url, HttpContent content)
        {
            using var client = new HttpClient();
            HttpResponseMessage response = await client.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public bool isDone => request.IsCompleted;
        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;
        public string text => request.IsCompletedSuccessfully ? request.Result : "";
        internal override bool keepWaiting => !isDone;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored here and true is returned, while Unity returns false for a parameter
        /// the mixer does not expose; GetFloat here only finds names set earlier.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        /// <summary>Told of each change of any Text's content (the host prints them).</summary>
        public static event Action<Text> changed;
        private string content = "";

        public string text
        {
            get => content;
            set
            {
                if (content == value) return;
                content = value;
                changed?.Invoke(this);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
        public float fillAmount;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>A control whose value, when set, tells its listeners (the stand-in's shared part of
    /// Slider, Toggle and Dropdown).</summary>
    public class ValueControl<T> : Behaviour
    {
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();
        protected T current;

        /// <summary>
        /// Listeners are told even when the value is unchanged, and a slider value is not clamped,
        /// while Unity's Slider, Toggle and Dropdown skip an unchanged value and Slider clamps to
        /// its range.
        /// </summary>
        protected void Set(T value)
        {
            current = value;
            onValueChanged.Invoke(value);
        }
    }

    public class Slider : ValueControl<float>
    {
        public float value { get => current; set => Set(value); }
    }

    public class Toggle : ValueControl<bool>
    {
        public Toggle() => current = true;
        public bool isOn { get => current; set => Set(value); }
    }

    public class Dropdown : ValueControl<int>
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) => this.text = text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value { get => current; set => Set(value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public static bool operator ==(Scene a, Scene b) => a.name == b.name && a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && this == s;
        public override int GetHashCode() => HashCode.Combine(name, buildIndex);
    }

    /// <summary>The build list is one builder per scene, filled by the host. A load replaces the
    /// scene's objects, except the DontDestroyOnLoad ones, at the end of the frame.</summary>
    public static class SceneManager
    {
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        private static Scene active;
        private static int pending = -1;
        private static AsyncOperation loading;

        public static Scene GetActiveScene() => active;
        public static Scene GetSceneByName(string name) => active.name == name ? active : new Scene();
        public static void LoadScene(string name) => pending = buildList.FindIndex(s => s.name == name);
        public static void LoadScene(int index) => pending = index;

        public static AsyncOperation LoadSceneAsync(int index) => loading = new AsyncOperation { sceneIndex = index };

        internal static void EndFrame()
        {
            if (loading != null)
            {
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                if (loading.progress >= 0.9f)
                {
                    AsyncOperation done = loading;
                    loading = null;
                    Load(done.sceneIndex);
                    done.progress = 1f;
                    done.isDone = true;
                }
            }
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            Load(index);
        }

        private static void Load(int index)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Object.Destroy(g);
            active = new Scene { name = buildList[index].name, buildIndex = index };
            Engine.Build(buildList[index].build);
        }

        internal static void Reset()
        {
            active = new Scene();
            pending = -1;
            loading = null;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public PlayState state = PlayState.Playing;
        public void Play() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
    }
}
