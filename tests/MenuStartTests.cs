/*
 * Starts the app against sample content served from a folder and checks what the menu builds:
 * sections, pack tiles with status and cost, the special row and the reopened last pack. Other
 * tests do one of four things first: restart with a server folder that is missing, rewrite the
 * content JSON through StartEdited, save games before a restart, or mark the running version
 * obsolete to raise the update popup. Everything is read back from the GameRun.Screen text dump.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Menu start, obsolete-app popup.
public class MenuStartTests
{
    [Fact]
    public void MenuShowsSectionsTilesSpecialRowAndReopensLastPack()
    {
        GameRun.Start();
        string screen = GameRun.Screen;
        Assert.Contains("Name \"[b]MAIN\"", screen);
        Assert.Contains("Name \"[b]OFFERS\"", screen);
        // A tile dump lists the name, the cover with its size, one more line, then the status
        // icon. A free pack shows Download; a paid pack shows Purchase followed by its cost.
        Assert.Matches("Package JuicyFruits \\*\\n +Name \"Juicy Fruits\"\\n +Cover <JuicyFruits_cover 256x256>\\n.*\\n +Status/Download Icon", screen);
        Assert.Matches("Package Castles \\*\\n +Name \"Castles\"\\n(.*\\n){2} +Status/Purchase Icon \\(sprite\\)\\n +Cost \"\\$0.99\"", screen);
        Assert.Contains("Cost \"500 coins\"", screen);
        Assert.Contains("Special Grid/Package MyImages", screen);
        // No games have been saved yet, so there is no Started tile, and loading is over before
        // the screen is read.
        Assert.DoesNotContain("Package Started", screen);
        Assert.DoesNotContain("Loading...", screen);
        Assert.DoesNotContain("LOADING_VIEW", screen);
        // The JuicyFruits page is already open, since the last pack is reopened on start.
        Assert.Contains("Page_JuicyFruits", screen);
        Assert.DoesNotContain("Update available", screen);
    }

    [Fact]
    public void LaterStartWithoutServerBuildsMenuFromLocalCopy()
    {
        GameRun.Start();
        // An hour later (the copy expired), with the server folder gone.
        string copy = Path.Combine(Application.persistentDataPath, "DLC", "content.xml");
        // Back-dating LastFetch makes the local copy expired, so the app tries to fetch again.
        File.WriteAllText(copy, Regex.Replace(File.ReadAllText(copy), "<LastFetch>.*?</LastFetch>", "<LastFetch>2000-01-01T00:00:00Z</LastFetch>"));
        string server = Path.Combine(GameRun.Folder, "no-server");
        // The server folder does not exist, yet the menu must still build from the local copy with
        // prices and sections intact.
        GameRun.RestartWithServer(server);
        string screen = GameRun.Screen;
        Assert.Contains("Cost \"$0.99\"", screen);
        Assert.Contains("Package Gardens", screen);
        Assert.Contains("Name \"[b]MAIN\"", screen);
        Assert.DoesNotContain("LOADING_VIEW", screen);
        Assert.Contains("Page_JuicyFruits", screen);

        // The server is back with a renamed section: coming back to the app fetches the expired content again.
        Directory.Move(Path.Combine(GameRun.Folder, "server"), server);
        string json = Path.Combine(server, "content.json");
        // The version goes to 2 and section main becomes top, so a successful refetch shows up as
        // a TOP header.
        File.WriteAllText(json, File.ReadAllText(json).Replace("\"version\": 1", "\"version\": 2").Replace("\"name\":\"main\"", "\"name\":\"top\""));
        // Leaving and returning to the app fetches the expired content again; two seconds let it
        // apply.
        FrameLoop.Away();
        FrameLoop.Run(2f);
        Assert.Contains("Name \"[b]TOP\"", GameRun.Screen);

        // The rebuilt tiles still hear status changes: a pack bought with coins shows its download icon.
        Soomla.Store.StoreInventory.GiveItem(DLC.Purchases.GoodOldPuzzlesStore.COIN_CURRENCY.ItemId, 500);
        // The 500 coins just given pay for Gardens through its preview.
        GameRun.Click("Package Gardens");
        FrameLoop.Run(2);
        GameRun.Click("Preview Options/Purchase");
        FrameLoop.Run(3);
        // The tile rebuilt after the refetch still switches to the download icon once the pack is
        // bought.
        Assert.Contains("Download Icon", PurchaseTests.Part("Package Gardens"));
    }

    [Fact]
    public void SavedGamesAddStartedAndCompletedToSpecialRow()
    {
        GameRun.Start();
        // Three saves: JuicyFruits picture 0 in mode 2 unfinished, Flashes picture 1 in mode 0
        // finished, and a pack alias the content does not have.
        Save("JuicyFruits", 0, 2, false);
        Save("Flashes", 1, 0, true);
        Save("Gone", 0, 0, false);
        GameRun.RestartWithServer(Path.Combine(GameRun.Folder, "server"));
        string screen = GameRun.Screen;
        // Order in the special row is MyImages, then Started, then Completed.
        Assert.Matches("Special Grid\\n +Package MyImages \\*(\\n .*)*\\n +Package Started \\*(\\n .*)*\\n +Package Completed \\*", screen);
        // Only the unfinished save in a known pack is listed under Started; the unknown alias adds
        // nothing.
        Assert.Equal(new[] { "JuicyFruits" }, DLC.Content.Started.Pictures.Select(p => p.PictureSetAlias));
        // Status is kept per mode: picture 0 is STARTED for mode 2, the mode it was saved with.
        Assert.Equal(DLC.PictureStatusState.STARTED, DLC.Content.GetPictureSet("JuicyFruits").Pictures[0].GetStatus(2));
        Assert.Equal(DLC.PictureStatusState.COMPLETED, DLC.Content.GetPictureSet("Flashes").Pictures[1].GetStatus(0));
    }

    [Fact]
    public void ShortContentGetsTwoLoadingPlaceholders()
    {
        GameRun.StartEdited(json =>
        {
            JsonNode root = JsonNode.Parse(json);
            JsonArray packs = root["packs"].AsArray();
            // Removes every paid pack; ToList copies the matches first so the array is not changed
            // while it is being enumerated.
            foreach (JsonNode p in packs.Where(p => (bool)p["paid"]).ToList()) packs.Remove(p);
            return root.ToJsonString();
        });
        string screen = GameRun.Screen;
        Assert.DoesNotContain("Package Castles", screen);
        // With too few packs, the row is padded with two disabled Loading placeholders.
        Assert.Equal(2, Regex.Matches(screen, "Package \\(disabled\\)\\n +Name \"Loading...\"").Count);
    }

    [Fact]
    public void ObsoleteAppVersionShowsUpdatePopupWhoseButtonOpensStore()
    {
        // Listing the running version as obsolete raises the update popup at start.
        GameRun.StartEdited(json => json.Replace("\"obsolete_versions\": []", "\"obsolete_versions\": [\"" + Application.version + "\"]"));
        string screen = GameRun.Screen;
        Assert.Contains("labelTitle \"Update available\"", screen);
        Assert.Contains("labelMessage \"A new version of the game is out.\"", screen);
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to catch the OpenURL line. The finally restores the old
        // writer even if the click throws.
        Console.SetOut(output);
        try { GameRun.Click("PopUpOKView/btnOk"); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL: ", output.ToString());
        // The popup stays up after the tap.
        Assert.Contains("Update available", GameRun.Screen);
    }

    [Fact]
    public void BackFromAMyImagesGameReopensMyImagesAndChecksTheAppVersion()
    {
        GameRun.StartEdited(json =>
        {
            // The gallery file is written during start editing, so it exists before the app builds
            // MyImages.
            Directory.CreateDirectory(MyImagesGallery.Folder);
            File.WriteAllBytes(Path.Combine(MyImagesGallery.Folder, "1.jpg"), Host.SampleContent.Png(640, 480));
            return json.Replace("\"obsolete_versions\": []", "\"obsolete_versions\": [\"" + Application.version + "\"]");
        });
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Special Panel/Special Grid/Package MyImages");
        FrameLoop.Run(2);
        GameRun.Click("New Game");
        FrameLoop.Run(4);
        // No update popup appears inside the game.
        Assert.DoesNotContain("Update available", GameRun.Screen);
        GameRun.Click("Menu Button");
        FrameLoop.Run(2);
        GameRun.Click("GAME_MENU/btnMenu");
        FrameLoop.Run(8);
        // Back from the game lands on MyImages, and only then does the obsolete-version popup
        // appear.
        Assert.Equal("MyImages", UIManager.Instance.ActivePage.code);
        Assert.Contains("Update available", GameRun.Screen);
    }

    static void Save(string pack, int image, int mode, bool completed)
    {
        // Sets the state to a new record for one game and writes it.
        SaveGameManager.state = new SavedGameFile { packageCode = pack, image = image, difficulty = mode, completed = completed };
        SaveGameManager.Save();
    }
}
