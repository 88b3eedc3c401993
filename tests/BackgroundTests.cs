/*
 * Checks that Background reads its JSON fields, takes an update only from a higher version, and
 * builds server and local paths for the picture and its cover.
 */
using System.IO;
using DLC;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class BackgroundTests
{
    /// <summary>
    /// Only version and file name vary between calls; every other field is fixed.
    /// </summary>
    private static Background Read(int version, string file)
    {
        return new Background(JSONNode.Parse("{\"name\":\"Wood\",\"filename\":\"" + file + "\",\"url_location\":\"bg\",\"cover_url_location\":\"bg/covers\",\"version\":" + version + "}"));
    }

    [Fact]
    public void ReadsItsFieldsFromJson()
    {
        Background background = Read(3, "wood.jpg");
        Assert.Equal(new object[] { "Wood", "wood.jpg", "bg", "bg/covers", 3 },
            new object[] { background.Name, background.FileName, background.Url, background.CoverUrl, background.Version });
        Assert.False(background.UpdateCover);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void UpdatesOnlyFromAHigherVersion(int version, bool updated)
    {
        // Starting from version 2, an update to 3 takes the new file name and asks for a new
        // cover; an equal version 2 leaves the file name and cover flag as they were.
        Background background = Read(2, "wood.jpg");
        background.Update(Read(version, "wood2.jpg"));
        Assert.Equal(updated ? "wood2.jpg" : "wood.jpg", background.FileName);
        Assert.Equal(version, background.Version);
        Assert.Equal(updated, background.UpdateCover);
    }

    [Fact]
    public void BuildsItsPathsAndChecksTheDisk()
    {
        string data = Directory.CreateTempSubdirectory("bg").FullName;
        Application.persistentDataPath = data;
        Location.Server = "file:///srv";
        Background background = Read(1, "wood.jpg");

        Assert.Equal("file:///srv/bg/wood.jpg", background.ExternalBackgroundPath);
        Assert.Equal("file:///srv/bg/covers/wood.jpg", background.ExternalCoverPath);
        // External paths join the server, Url or CoverUrl, and the file name with slashes; local
        // ones sit under DLC/Backgrounds and its Covers folder.
        Assert.Equal(data + "/DLC/Backgrounds/wood.jpg", background.LocalBackgroundPath);
        Assert.Equal(data + "/DLC/Backgrounds/Covers/wood.jpg", background.LocalCoverPath);
        Assert.False(background.isBackgroundAvailable);
        Directory.CreateDirectory(data + "/DLC/Backgrounds");
        // An empty file already counts as available.
        File.WriteAllText(background.LocalBackgroundPath, "");
        Assert.True(background.isBackgroundAvailable);
        Assert.False(background.isCoverAvailable);
        // Location.Server is static, so it is set back to null for the tests that follow.
        Location.Server = null;
    }
}
