/*
 * Coroutine that walks the grid row by row, passing each piece index and its normalised texture
 * rectangle to onPiece, yielding once per row while PreparationProgress rises to 1.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Cuts the picture into the pieces' parts (texture coordinates), a row a frame.
/// </summary>
public static class TextureWizard
{
    public static Texture originalTexture;
    public static float PreparationProgress;

    public static IEnumerator Cut(Texture texture, int columns, int rows, Action<int, Rect> onPiece)
    {
        originalTexture = texture;
        PreparationProgress = 0f;
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                // Row 0 is the top because UV y starts at the bottom: with 4 rows, row 0 starts at
                // 0.75. With 3 columns, row 1 column 2 is index 5.
                onPiece(row * columns + column, new Rect((float)column / columns, (float)(rows - 1 - row) / rows, 1f / columns, 1f / rows));
            }
            PreparationProgress = (row + 1f) / rows;
            yield return null;
        }
    }
}
