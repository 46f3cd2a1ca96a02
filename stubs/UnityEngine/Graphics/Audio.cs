// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): silent; playback state follows the clip length in unscaled simulated time. Also Gizmos (no effect), Graphics (no-op renderer) and ScreenCapture (a blank placeholder image).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples, frequency;
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float volumeLevel = 1f;
        double playEnd = double.NegativeInfinity, oneShotEnd = double.NegativeInfinity;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get => volumeLevel; set => volumeLevel = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        static double Now => Time.unscaledTime;
        double EndOf(AudioClip c)
        {
            return Math.Abs(pitch) < 1e-6f ? double.PositiveInfinity : Now + c.length / Math.Abs(pitch);
        }

        public bool isPlaying => playing && (loop || Now < playEnd) || Now < oneShotEnd;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            playEnd = EndOf(clip);
        }

        public void PlayOneShot(AudioClip c)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            oneShotEnd = Math.Max(oneShotEnd, EndOf(c));
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = double.NegativeInfinity;
        }
    }

    // Nothing is drawn: the gizmo calls have no effect.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Graphics
    {
        // No renderer: a blit only makes the destination the active target, as Unity leaves it.
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            RenderTexture.active = dest;
        }
    }

    public static class ScreenCapture
    {
        // Writes a plain black PNG the size of the screen; relative paths are under persistentDataPath, as on a phone.
        public static void CaptureScreenshot(string filename)
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, filename);
            using var f = System.IO.File.Create(path);
            PngWriter.Write(f, Screen.width, Screen.height);
        }
    }
}
