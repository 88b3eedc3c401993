using UnityEngine;

/// <summary>
/// The grid of the current mode: columns, rows and each piece's place on the field, in field units.
/// </summary>
public static class PuzzleGrid
{
    public const float Width = 1200f;

    private static readonly int[] Columns = { 4, 5, 6, 8, 10, 12, 14, 16, 18, 20 };
    private static readonly int[] Rows = { 3, 4, 5, 6, 7, 9, 10, 12, 13, 15 };

    public static int X
    {
        get { return Columns[GameState.Mode]; }
    }

    public static int Y
    {
        get { return Rows[GameState.Mode]; }
    }

    public static float CellSize
    {
        get { return Width / X; }
    }

    public static float Height
    {
        get { return CellSize * Y; }
    }

    /// <summary>
    /// Where a piece taken from a tray enters the field: one cell below its bottom middle.
    /// </summary>
    public static Vector3 Entry
    {
        get { return new Vector3(0f, -Height / 2 - CellSize, 0f); }
    }

    public static int Count(int mode)
    {
        return Columns[mode] * Rows[mode];
    }

    public static Vector3 Place(int index)
    {
        return new Vector3((index % X + 0.5f) * CellSize - Width / 2, Height / 2 - (index / X + 0.5f) * CellSize, 0f);
    }
}
