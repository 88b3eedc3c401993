/// <summary>
/// One saved game, kept as XML: its pack, picture, mode and rotation, and the state of its pieces.
/// </summary>
public class SavedGameFile
{
    public string packageCode;
    public int image;
    public int difficulty;
    public bool rotation;
    public bool completed;
    public bool filterEnabled;
    public bool hintVisible = true;
    public int duration;

    // Per piece: container (0 field, 1 scroller, 2 filter), placed flag, quarter turns, field position.
    public int[] containers;
    public bool[] placed;
    public int[] turns;
    public float[] x;
    public float[] y;
}
