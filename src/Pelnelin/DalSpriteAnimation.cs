/*
 * Flips a SpriteRenderer through the sprites array, moving one frame each time a countdown of
 * frameDuration seconds runs out.
 */
using UnityEngine;

namespace Pelnelin
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class DalSpriteAnimation : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;
        public Sprite[] sprites;
        private int spriteIdx;
        private float timer;
        public float frameDuration = 0.1f;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            timer = frameDuration;
        }

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                UpdateSprite();
                // Resetting rather than adding drops any overshoot, so at most one frame advances
                // per Update.
                timer = frameDuration;
            }
        }

        private void UpdateSprite()
        {
            // Advances before drawing, so the first swap shows sprites[1]; with three sprites the
            // order is 1, 2, 0, and an empty array throws on the modulo.
            spriteIdx = (spriteIdx + 1) % sprites.Length;
            spriteRenderer.sprite = sprites[spriteIdx];
        }
    }
}
