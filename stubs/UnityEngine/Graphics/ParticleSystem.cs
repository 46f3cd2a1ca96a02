// Stand-in for UnityEngine.ParticleSystem (Unity engine): particles emitted from a cone (Unity's default shape, within its
// arc) in the system's local space, aged and moved with simulated time (lazily, whenever the system is used), Get/Set
// particles and their Custom1 data; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCustomData { Custom1 }

    public class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        // Unity's defaults for what the game leaves as set in the editor.
        const float StartLifetime = 5f, StartSpeed = 5f, StartSize = 1f, ConeAngle = 25f;

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { color = color };
            }
        }

        public struct Particle
        {
            public Vector3 position;
            public float remainingLifetime;
            internal Vector3 velocity;
            public float GetCurrentSize(ParticleSystem system)
            {
                return StartSize;
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = Math.Max(0, value); }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float arc { get => system.arc; set => system.arc = Mathf.Clamp(value, 0f, 360f); }
        }

        struct Slot
        {
            public Particle particle;
            public Vector4 custom1;
        }

        MinMaxGradient startColor = Color.white;
        int maxParticles = 1000;
        float arc = 360f;
        List<Slot> slots = new List<Slot>();
        double lastTime = double.NaN;
        System.Random random;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public int particleCount
        {
            get
            {
                Advance();
                return slots.Count;
            }
        }

        // Ages and moves the particles by the simulated time passed since the last call; dead ones are removed in order.
        void Advance()
        {
            double now = Time.timeAsDouble;
            if (now < lastTime)
                return;     // a FixedUpdate reads fixed time, which may lag the frame's time
            float dt = double.IsNaN(lastTime) ? 0f : (float)(now - lastTime);
            lastTime = now;
            if (dt <= 0f || slots.Count == 0)
                return;
            for (int i = 0; i < slots.Count; i++)
            {
                var s = slots[i];
                s.particle.remainingLifetime -= dt;
                s.particle.position += s.particle.velocity * dt;
                slots[i] = s;
            }
            slots.RemoveAll(s => s.particle.remainingLifetime <= 0f);
        }

        // Each particle starts within the cone's unit base circle, heading out of the base at up to ConeAngle.
        public void Emit(int count)
        {
            Advance();
            random ??= new System.Random(1);
            for (int i = 0; i < count && slots.Count < maxParticles; i++)
            {
                float th = (float)random.NextDouble() * arc * Mathf.Deg2Rad, r = 1f - (float)random.NextDouble();
                float a = ConeAngle * Mathf.Deg2Rad * r;
                var ring = new Vector3(Mathf.Cos(th), Mathf.Sin(th), 0f);
                var dir = ring * Mathf.Sin(a) + Vector3.forward * Mathf.Cos(a);
                slots.Add(new Slot { particle = new Particle { position = ring * r, velocity = dir * StartSpeed, remainingLifetime = StartLifetime } });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            Advance();
            int n = Math.Min(particles.Length, slots.Count);
            for (int i = 0; i < n; i++)
                particles[i] = slots[i].particle;
            return n;
        }

        // Like Unity: the system then holds exactly the given particles; those with no lifetime left die at the next update.
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            size = Math.Min(Math.Min(size, particles.Length), maxParticles);
            if (slots.Count > size)
                slots.RemoveRange(size, slots.Count - size);
            while (slots.Count < size)
                slots.Add(new Slot());
            for (int i = 0; i < size; i++)
            {
                var s = slots[i];
                s.particle = particles[i];
                slots[i] = s;
            }
        }

        public int GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Advance();
            customData.Clear();
            foreach (var s in slots)
                customData.Add(s.custom1);
            return slots.Count;
        }

        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            Advance();
            for (int i = 0; i < Math.Min(customData.Count, slots.Count); i++)
            {
                var s = slots[i];
                s.custom1 = customData[i];
                slots[i] = s;
            }
        }
    }
}
