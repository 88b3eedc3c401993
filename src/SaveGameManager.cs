/*
 * Keeps one saved game in memory in state and mirrors it to XML files under
 * persistentDataPath/saves, one file per picture set alias, picture index, mode and rotation flag.
 * Reset and Load choose the file from the current picture, mode and rotation, while Save and
 * UpdateAndSave write state to the file named by its own fields, so those fields must be set
 * first. LoadSavedGamesList parses every file in the folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Assets.Scripts.Shared.Statistics;
using DLC;
using UnityEngine;

/// <summary>
/// Saved games, one XML file per pack, picture, mode and rotation under the persistent folder.
/// </summary>
public static class SaveGameManager
{
    /// <summary>
    /// Reset and Load replace this object and UpdateAndSave fills its piece arrays; Save writes
    /// whatever it holds, even a fresh state with no pieces.
    /// </summary>
    public static SavedGameFile state = new SavedGameFile();

    private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SavedGameFile));

    private static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "saves"); }
    }

    private static string FileOf(SavedGameFile game)
    {
        // Rotation becomes 1 or 0, so games that differ only in rotation get separate files; alias
        // "a", image 3 and rotation on give a_3_<difficulty>_1.xml.
        return Path.Combine(Folder, string.Format("{0}_{1}_{2}_{3}.xml", game.packageCode, game.image, game.difficulty, game.rotation ? 1 : 0));
    }

    private static SavedGameFile NewState(bool rotation)
    {
        // Only the key fields are set; piece arrays and duration keep their defaults.
        Picture picture = GameState.CurrentPicture;
        return new SavedGameFile
        {
            packageCode = picture.PictureSetAlias,
            image = picture.IndexInPictureSet,
            difficulty = GameState.Mode,
            rotation = rotation
        };
    }

    public static void Reset()
    {
        Reset(GameState.GetRotation());
    }

    /// <summary>
    /// Starts a fresh state for the current picture and mode with this rotation, dropping its file.
    /// </summary>
    public static void Reset(bool rotation)
    {
        // State is replaced first, so the file deleted is the one for the new key.
        state = NewState(rotation);
        if (File.Exists(FileOf(state)))
        {
            File.Delete(FileOf(state));
        }
    }

    /// <summary>
    /// Reads the save of the current picture, mode and rotation; false when there is none.
    /// </summary>
    public static bool Load()
    {
        // The path comes from a throwaway state, so a missing file leaves state untouched.
        string path = FileOf(NewState(GameState.GetRotation()));
        if (!File.Exists(path))
        {
            return false;
        }
        // A file that fails to parse throws out of Read before the assignment, so state keeps its
        // previous value.
        state = Read(path);
        return true;
    }

    public static void Save()
    {
        // CreateDirectory does nothing when the folder exists; File.Create overwrites an existing
        // save.
        Directory.CreateDirectory(Folder);
        using (var stream = File.Create(FileOf(state)))
        {
            Serializer.Serialize(stream, state);
        }
    }

    /// <summary>
    /// Takes the pieces and the game time from the running puzzle, then saves.
    /// </summary>
    public static void UpdateAndSave()
    {
        Puzzle puzzle = Puzzle.Instance;
        // With no running game, only the existing state is written again.
        if (puzzle != null && puzzle.IsGamePlaying)
        {
            int size = puzzle.Size;
            // The five arrays are parallel, with index i holding piece i, and are reallocated at
            // the current size on every call.
            state.containers = new int[size];
            state.placed = new bool[size];
            state.turns = new int[size];
            state.x = new float[size];
            state.y = new float[size];
            for (int i = 0; i < size; i++)
            {
                PuzzlePiece piece = puzzle.Pieces[i];
                Vector3 position = piece.draggable.transform.localPosition;
                state.containers[i] = piece.container;
                state.placed[i] = piece.ContainerLocked;
                state.turns[i] = piece.rotation;
                state.x[i] = position.x;
                state.y[i] = position.y;
            }
            state.duration = Statistics.GetGameDuration();
        }
        Save();
    }

    public static bool isAnySavedGameExixtsInPicture(Picture picture)
    {
        // Matches alias and index for any mode or rotation; every save is parsed on each call, so
        // one broken file throws here.
        return LoadSavedGamesList().Exists(game => game.packageCode == picture.PictureSetAlias && game.image == picture.IndexInPictureSet);
    }

    public static List<SavedGameFile> LoadSavedGamesList()
    {
        var games = new List<SavedGameFile>();
        if (Directory.Exists(Folder))
        {
            foreach (string path in Directory.GetFiles(Folder, "*.xml"))
            {
                games.Add(Read(path));
            }
        }
        return games;
    }

    private static SavedGameFile Read(string path)
    {
        using (var stream = File.OpenRead(path))
        {
            return (SavedGameFile)Serializer.Deserialize(stream);
        }
    }
}
