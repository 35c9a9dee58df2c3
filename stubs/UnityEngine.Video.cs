// Stand-in for Unity's video player (UnityEngine.Video) and scene loading (UnityEngine.SceneManagement):
// no decoding and no scene files, only the state that src/ reads and sets.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoSource source;
        public string url;
        public VideoClip clip;
        public bool isLooping;
        public RenderTexture targetTexture;

        public event EventHandler prepareCompleted;
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        // Preparing completes, with a texture to show, only when there is something to play.
        public void Prepare()
        {
            if (!Ready()) return;
            prepareCompleted?.Invoke(this);
        }

        public void Play() => isPlaying = Ready();
        public void Stop() => isPlaying = false;

        bool Ready()
        {
            if (source == VideoSource.Url ? !File.Exists(url) : clip == null)
            {
                Debug.LogError("VideoPlayer: nothing to play at " + (source == VideoSource.Url ? url : "(no clip)"));
                return false;
            }
            texture ??= new Texture();
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();

        // Scenes are not written: the name is logged and kept for the host, and objects stay as they are.
        public static void LoadScene(string sceneName)
        {
            loaded.Add(sceneName);
            Debug.Log("LoadScene: " + sceneName);
        }
    }
}
