// Stand-in for UnityEngine.ParticleSystem (Unity engine): particles emitted at the system's position through its shape,
// aged and moved with simulated time (lazily, whenever the system is used), Get/Set particles and custom data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World }
    public enum ParticleSystemShapeType { Sphere = 0, Cone = 4, Box = 5, Circle = 10 }
    public enum ParticleSystemCustomData { Custom1, Custom2 }
    public enum ParticleSystemCurveMode { Constant, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color, TwoColors = 2 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) : this() { constantMax = constantMin = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public float constant { get => constantMax; set => constantMax = value; }
            public float Evaluate(float time, float lerp = 0f) => mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerp) : constantMax;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) : this() { colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public Color color { get => colorMax; set => colorMax = value; }
            public Color Evaluate(float time, float lerp = 0f) => mode == ParticleSystemGradientMode.TwoColors ? Color.Lerp(colorMin, colorMax, lerp) : colorMax;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Particle
        {
            public Vector3 position, velocity;
            public float startLifetime, remainingLifetime, startSize;
            public Color32 startColor;
            public float GetCurrentSize(ParticleSystem system) => startSize;
        }

        [Serializable]
        internal class Settings
        {
            public bool playOnAwake = true;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f;
            public MinMaxGradient startColor = Color.white;
            public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
            public int maxParticles = 1000;
            public bool shapeEnabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f, radiusThickness = 1f, angle = 25f, arc = 360f;
            public Vector3 shapePosition, shapeRotation;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            Settings s => ps.cfg;
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = Math.Max(0, value); }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            Settings s => ps.cfg;
            public bool enabled { get => s.shapeEnabled; set => s.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public float radius { get => s.radius; set => s.radius = value; }
            public float radiusThickness { get => s.radiusThickness; set => s.radiusThickness = Mathf.Clamp01(value); }
            public float angle { get => s.angle; set => s.angle = Mathf.Clamp(value, 0f, 90f); }
            public float arc { get => s.arc; set => s.arc = Mathf.Clamp(value, 0f, 360f); }
            public Vector3 position { get => s.shapePosition; set => s.shapePosition = value; }
            public Vector3 rotation { get => s.shapeRotation; set => s.shapeRotation = value; }
        }

        struct Slot { public Particle p; public Vector4 c1, c2; }

        internal Settings cfg = new Settings();
        List<Slot> slots = new List<Slot>();
        double lastTime = double.NaN;
        int state;          // 0 untouched (plays on awake if set), 1 playing, 2 stopped
        bool paused;
        System.Random rng;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public bool isPlaying => !paused && (state == 1 || state == 0 && cfg.playOnAwake);
        public bool isPaused => paused;
        public int particleCount { get { Advance(); return slots.Count; } }

        IEnumerable<ParticleSystem> Targets(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.Advance(); p.state = 1; p.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.Advance(); p.paused = true; } }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var p in Targets(withChildren))
            {
                p.Advance(); p.state = 2; p.paused = false;
                if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.slots.Clear();
            }
        }
        public void Clear(bool withChildren = true) { foreach (var p in Targets(withChildren)) p.slots.Clear(); }

        // Ages and moves the particles by the simulated time passed since the last call; dead ones are removed in order.
        void Advance()
        {
            double now = Time.timeAsDouble;
            if (now < lastTime) return;     // a FixedUpdate reads fixed time, which may lag the frame's time
            float dt = double.IsNaN(lastTime) ? 0f : (float)(now - lastTime);
            lastTime = now;
            if (dt <= 0f || paused || slots.Count == 0) return;
            for (int i = 0; i < slots.Count; i++)
            {
                var s = slots[i];
                s.p.remainingLifetime -= dt;
                s.p.position += s.p.velocity * dt;
                slots[i] = s;
            }
            slots.RemoveAll(s => s.p.remainingLifetime <= 0f);
        }

        public void Emit(int count)
        {
            Advance();
            rng ??= new System.Random(1);
            for (int i = 0; i < count && slots.Count < cfg.maxParticles; i++)
            {
                float lerp = (float)rng.NextDouble();
                ShapePoint(out var pos, out var dir);
                var rot = Quaternion.Euler(cfg.shapeRotation);
                pos = rot * pos + cfg.shapePosition;
                dir = rot * dir;
                if (cfg.simulationSpace == ParticleSystemSimulationSpace.World)
                {
                    pos = transform.position + transform.rotation * Vector3.Scale(pos, transform.localScale);
                    dir = transform.rotation * dir;
                }
                var p = new Particle
                {
                    position = pos,
                    velocity = dir * cfg.startSpeed.Evaluate(0f, lerp),
                    startLifetime = cfg.startLifetime.Evaluate(0f, lerp),
                    startSize = cfg.startSize.Evaluate(0f, lerp),
                    startColor = cfg.startColor.Evaluate(0f, lerp),
                };
                p.remainingLifetime = p.startLifetime;
                slots.Add(new Slot { p = p });
            }
        }

        void ShapePoint(out Vector3 pos, out Vector3 dir)
        {
            float u = (float)rng.NextDouble(), v = (float)rng.NextDouble(), w = (float)rng.NextDouble();
            pos = Vector3.zero; dir = Vector3.forward;
            if (!cfg.shapeEnabled) return;
            float th = u * cfg.arc * Mathf.Deg2Rad, r = cfg.radius * (1f - cfg.radiusThickness * v);
            var ring = new Vector3(Mathf.Cos(th), Mathf.Sin(th), 0f);
            switch (cfg.shapeType)
            {
                case ParticleSystemShapeType.Circle: pos = ring * r; dir = ring; break;
                case ParticleSystemShapeType.Cone:
                    float a = cfg.angle * Mathf.Deg2Rad * (cfg.radius > 0f ? r / cfg.radius : 0f);
                    pos = ring * r; dir = ring * Mathf.Sin(a) + Vector3.forward * Mathf.Cos(a); break;
                case ParticleSystemShapeType.Sphere:
                    float z = 2f * w - 1f, sz = Mathf.Sqrt(1f - z * z);
                    dir = new Vector3(ring.x * sz, ring.y * sz, z); pos = dir * r; break;
                case ParticleSystemShapeType.Box: pos = new Vector3(u - 0.5f, v - 0.5f, w - 0.5f); break;
            }
        }

        public int GetParticles(Particle[] particles) => GetParticles(particles, particles.Length);
        public int GetParticles(Particle[] particles, int size)
        {
            Advance();
            int n = Math.Min(Math.Min(size, particles.Length), slots.Count);
            for (int i = 0; i < n; i++) particles[i] = slots[i].p;
            return n;
        }

        // Like Unity: the system then holds exactly the given particles; those with no lifetime left die at the next update.
        public void SetParticles(Particle[] particles) => SetParticles(particles, particles.Length);
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            size = Math.Min(Math.Min(size, particles.Length), cfg.maxParticles);
            if (slots.Count > size) slots.RemoveRange(size, slots.Count - size);
            while (slots.Count < size) slots.Add(new Slot());
            for (int i = 0; i < size; i++) { var s = slots[i]; s.p = particles[i]; slots[i] = s; }
        }

        public int GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Advance();
            customData.Clear();
            foreach (var s in slots) customData.Add(streamIndex == ParticleSystemCustomData.Custom1 ? s.c1 : s.c2);
            return slots.Count;
        }

        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Advance();
            for (int i = 0; i < Math.Min(customData.Count, slots.Count); i++)
            {
                var s = slots[i];
                if (streamIndex == ParticleSystemCustomData.Custom1) s.c1 = customData[i]; else s.c2 = customData[i];
                slots[i] = s;
            }
        }
    }
}
