// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): silent; playback state follows the clip length in unscaled simulated time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        float vol = 1f;
        double playEnd = double.NegativeInfinity, oneShotEnd = double.NegativeInfinity;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool mute { get; set; }
        public AudioClip lastOneShot { get; private set; }

        static double Now => Time.unscaledTime;
        double EndOf(AudioClip c) => Math.Abs(pitch) < 1e-6f ? double.PositiveInfinity : Now + c.length / Math.Abs(pitch);

        public bool isPlaying => playing && (loop || Now < playEnd) || Now < oneShotEnd;

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) return;
            playing = true;
            playEnd = EndOf(clip);
        }

        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (c == null) return;
            lastOneShot = c;
            oneShotEnd = Math.Max(oneShotEnd, EndOf(c));
        }

        public void Stop() { playing = false; oneShotEnd = double.NegativeInfinity; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class Graphics
    {
        // No renderer: a blit only makes the destination the active target, as Unity leaves it.
        public static void Blit(Texture source, RenderTexture dest) => RenderTexture.active = dest;
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => RenderTexture.active = dest;
        public static void Blit(Texture source, Material mat, int pass = -1) => RenderTexture.active = null;
    }

    public static class ScreenCapture
    {
        // Writes a plain black PNG the size of the screen; relative paths are under persistentDataPath, as on a phone.
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, filename);
            var dir = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
            using var f = System.IO.File.Create(path);
            var black = new Color32(0, 0, 0, 255);
            int s = Math.Max(1, superSize);
            Png.Write(f, Screen.width * s, Screen.height * s, true, (x, y) => black);
        }
    }
}
