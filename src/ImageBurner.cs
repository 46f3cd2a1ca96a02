/*
 * Burns away a UI image with fire particles. SetupCells samples the sprite's texture on a 64 by 64
 * grid and marks each cell that covers an opaque pixel with a world position and an outward
 * direction. Both Burn methods then emit particles at those cells, row by row from the bottom. The
 * coroutine version repeats the sweep ten times while shrinking the image's fillAmount, the plain
 * version emits once, and Reset restores the full image.
 */
using Pelnelin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageBurner : MonoBehaviour
{
    private struct Cell
    {
        public bool emit;
        public Vector2 worldPos;
        public Vector2 dir;
    }

    /// <summary>
    /// Samples the sprite texture once per cell; startY returns the first row holding an emitting
    /// cell and endY the row after the last one, or both stay -1 if the sprite is fully transparent.
    /// </summary>
    static Cell[,] SetupCells(Image image, out int startY, out int endY)
    {
        startY = -1;
        endY = -1;

        // GetPixels returns rows starting from the bottom, which the y * width + x index below
        // relies on, and it requires a readable texture.
        var pixels = image.sprite.texture.GetPixels();
        int width = image.sprite.texture.width;
        int height = image.sprite.texture.height;
        int cellColumns = 64;
        int cellRows = 64;
        float cX = (float)width / cellColumns;
        float cY = (float)height / cellRows;
        // This is the half-size of the sample window around each cell origin. A 256-pixel-wide
        // texture gives cells 4 pixels wide and quota 2, so 5 columns are checked; anything
        // narrower than 256 pixels gets 1.
        int quota = Mathf.Max(1, width / cellColumns / 2);
        int quotaY = Mathf.Max(1, height / cellRows / 2);

        var cells = new Cell[cellRows, cellColumns];
        Vector3[] imageCorners = new Vector3[4];
        image.rectTransform.GetWorldCorners(imageCorners);
        Vector2 bottomLeft = imageCorners[0];
        Vector2 topRight = imageCorners[2];
        // In overlay mode the corners come back in screen pixels, so they are converted to world
        // space through the main camera.
        if (image.canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            bottomLeft = Camera.main.ScreenToWorldPoint(imageCorners[0]);
            topRight = Camera.main.ScreenToWorldPoint(imageCorners[2]);
        }
        float spanX = topRight.x - bottomLeft.x;
        float spanY = topRight.y - bottomLeft.y;

        for (int i = 0; i < cellRows; i++)
        {
            for (int j = 0; j < cellColumns; j++)
            {
                bool emit = false;
                Vector2 dir = Vector2.zero;
                for (int a = -quota; a <= quota; a++)
                {
                    for (int b = -quotaY; b <= quotaY; b++)
                    {
                        int x = Mathf.Clamp((int)(j * cX + a), 0, width - 1);
                        int y = Mathf.Clamp((int)(i * cY + b), 0, height - 1);
                        int index = y * width + x;
                        if (pixels[index].a > 0)
                        {
                            emit = true;
                            // The summed offsets point toward the opaque side. Negated below, dir
                            // points to the transparent side, and it is zero where the opaque
                            // pixels balance out, as inside a solid area.
                            dir += new Vector2(a, b);
                        }
                    }
                }
                float nx = (float)j / cellColumns;
                float ny = (float)i / cellRows;

                cells[i, j] = new Cell
                {
                    emit = emit,
                    worldPos = bottomLeft + new Vector2(nx * spanX, ny * spanY),
                    dir = -dir.normalized
                };

                // Rows are scanned bottom-up, so startY is the lowest row with an emitting cell and
                // endY the row above the highest.
                if (startY == -1 && emit)
                {
                    startY = i;
                }
                if (startY != -1 && emit)
                {
                    endY = i + 1;
                }
            }
        }

        return cells;
    }

    public IEnumerator Burn(float duration)
    {
        var image = GetComponent<Image>();

        int startY, endY;
        var cells = SetupCells(image, out startY, out endY);

        // Each pass waits one row's share of duration: with 40 emitting rows and a duration of 2,
        // each of the ten passes waits 0.05 seconds.
        float stepLength = duration / (endY - startY);
        for (int j = 0; j < 10; j++)
        {
            for (int i = startY; i < endY; i++)
            {
                for (int k = 0; k < cells.GetLength(1); k++)
                {
                    if (cells[i, k].emit)
                    {
                        // Tilts the particles halfway between the cell's outward direction and
                        // straight up.
                        var dir = Vector2.Lerp(cells[i, k].dir, Vector2.up, 0.5f);
                        ParticleController.Instance.EmitBurningParticles(cells[i, k].worldPos, dir, FireType.Normal);
                    }
                }
                // All rows of a pass run in one frame, so each pass ends with fillAmount at
                // 1/(endY - startY) until the final assignment clears it.
                image.fillAmount = 1f - (float)(i - startY) / (endY - startY);
            }

            yield return new WaitForSeconds(stepLength);
        }

        image.fillAmount = 0f;
        yield return null;
    }

    public void Burn()
    {
        var image = GetComponent<Image>();

        int startY, endY;
        var cells = SetupCells(image, out startY, out endY);

        for (int i = startY; i < endY; i++)
        {
            for (int j = 0; j < cells.GetLength(1); j++)
            {
                if (cells[i, j].emit)
                {
                    var dir = cells[i, j].dir;
                    ParticleController.Instance.EmitBurningParticles(cells[i, j].worldPos, dir, FireType.Normal);
                }
            }
        }
    }   

    public void Reset()
    {
        var image = GetComponent<Image>();
        image.fillAmount = 1f;
    }
}
