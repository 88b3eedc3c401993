/*
 * Drives the menu through GameRun and FrameLoop to check how a pack page behaves. It covers which
 * preview options each pack state shows, what leaving a page logs, how a downloaded pack becomes a
 * showcase whose picture textures load only around the current one, and how saved games set the
 * game buttons and difficulty icons. Every test begins with a fresh run, and the shared helpers
 * Open, Download and Save are also used by StartGameTests. Saves are written before
 * GameRun.Restart, so the reopened page is built with them. Logged captures the console lines
 * printed while one step and the following second of frames run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Ionic.Zip;
using UnityEngine;
using Xunit;

// Open a pack, browse a showcase.
public class PackPageTests
{
    /// <summary>
    /// Button paths are formed by appending a name, and the Try group nests its own buttons, as in
    /// Options + "Try/Download".
    /// </summary>
    const string Options = "UI Root/Menu/Preview Options/";
    /// <summary>
    /// The showcase pictures sit under this path as "Picture", "Picture#2" and so on, in order.
    /// </summary>
    const string Showcase = "Page_JuicyFruits/Page Scroller/Page Scroller Content/";

    /// <summary>
    /// GameObject.Find returns only active objects, so this checks that the object is visible in
    /// the hierarchy, not merely that it exists.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(path) != null; }

    [Fact]
    public void PreviewOptionsFollowPackState()
    {
        GameRun.Start();
        // Each pack stands for one state: Flashes shows only an enabled Download, Gardens shows
        // only Purchase, and Castles shows the Try group holding both.
        Open("Flashes");
        Assert.True(Shown(Options + "Download") && GameObject.Find(Options + "Download").GetComponent<UIButton>().isEnabled);
        Assert.False(Shown(Options + "Try") || Shown(Options + "Purchase"));
        Open("Gardens");
        Assert.True(Shown(Options + "Purchase"));
        Assert.False(Shown(Options + "Try") || Shown(Options + "Download"));
        Open("Castles");
        // A pack that is not downloaded shows its preview scroller with 256x192 covers, starting
        // at cover 0.
        Assert.Contains("Page_Castles/Preview Scroller/Preview Scroller Content\n    Preview Image *\n      Image <0 256x192>", GameRun.Screen);
        Assert.True(Shown(Options + "Try/Download") && Shown(Options + "Try/Purchase"));
        Assert.False(Shown(Options + "Purchase") || Shown(Options + "Download"));
        // One second of frames lets the closing page finish, and after that it must be gone from
        // the screen.
        GameRun.Click("Back Button");
        FrameLoop.Run(1f);
        Assert.DoesNotContain("Page_Castles", GameRun.Screen);
    }

    [Fact]
    public void BackFromFreePackAsksForInterstitialPaidDoesNot()
    {
        GameRun.Start();
        // The run starts on the JuicyFruits page, so this first back leaves a free pack and must
        // log the interstitial request. Castles is paid, and its back must not log it.
        Assert.Contains("interstitial requested", Back());
        Open("Castles");
        Assert.DoesNotContain("interstitial requested", Back());
    }

    [Fact]
    public void AwayClosesARegularPackPageAsItsBackButtonDoesButLeavesMyImagesOpen()
    {
        GameRun.Start();
        // This back takes the menu to its top, where no pack page is open.
        Back();
        // At the menu's top the page clip has faded the Back Button out: a return closes nothing, and it cannot be tapped.
        Assert.DoesNotContain("Package BACK", Logged(FrameLoop.Away));
        Assert.DoesNotContain("Back Button *", GameRun.Screen);
        GameRun.Click("Package JuicyFruits");
        FrameLoop.Run(1f);
        // On an open regular pack, Away logs the same line as its Back Button and removes the
        // page.
        Assert.Contains("Package BACK: JuicyFruits", Logged(FrameLoop.Away));
        Assert.DoesNotContain("Page_JuicyFruits", GameRun.Screen);
        // My Images opens the Gallery Panel, which Away leaves open and which logs no back line.
        GameRun.Click("Special Panel/Special Grid/Package MyImages");
        FrameLoop.Run(1f);
        Assert.DoesNotContain("Package BACK", Logged(FrameLoop.Away));
        Assert.True(Shown("Gallery Panel"));
    }

    [Fact]
    public void DownloadedPackOpensAsShowcaseWithGameButtons()
    {
        GameRun.Start();
        // The download runs on the start page, JuicyFruits. Castles is opened and JuicyFruits
        // reopened so the page is rebuilt in its downloaded state.
        Download();
        Open("Castles");
        Open("JuicyFruits");
        string screen = GameRun.Screen;
        // The downloaded page shows full 1024x768 pictures instead of covers, and New Game is
        // among the image options.
        Assert.Contains("Pages/Page_JuicyFruits/Page Scroller/Page Scroller Content\n    Picture *\n      Image <0 1024x768>", screen);
        Assert.Contains("Image Options\n    New Game *", screen);
        Assert.IsType<ShowcasePageBehaviour>(UIManager.Instance.ActivePage);
        // The texture is held by reference so it can be checked after the page closes, because a
        // destroyed Unity object compares equal to null.
        Texture picture = GameObject.Find(Showcase + "Picture/Image").GetComponent<UITexture>().mainTexture;
        Open("Flashes");
        Assert.True(picture == null);                           // a closed showcase frees the pictures it loaded
    }

    [Fact]
    public void PreviewGridTileJumpsToItsPicture()
    {
        GameRun.Start();
        Download();
        GameRun.Click("Preview Grid Button");
        FrameLoop.Run(1f);
        Assert.Contains("Preview_JuicyFruits/Preview Scroller/Preview Scroller Content\n      Preview Image *", GameRun.Screen);
        // Tile #3 must centre screen 3 while GameState's index reads 2, so screens count from 1
        // and picture indices from 0.
        GameRun.Click("Preview_JuicyFruits/Preview Scroller/Preview Scroller Content/Preview Image#3");
        FrameLoop.Run(1f);
        Assert.Equal(3, GameObject.Find("Page_JuicyFruits/Page Scroller").GetComponent<ScrollHorizontalSnap>().CurrentScreen);
        Assert.Equal(2, GameState.GetIndex());
    }

    [Fact]
    public void TexturesLoadOnlyNearTheCurrentPicture()
    {
        // Before the run starts, the first pack gets three more pictures, 3.png to 5.png, each
        // with a 256x192 cover. They are added both to the served pack.zip and to the catalogue
        // JSON, which gives six tiles in total.
        GameRun.StartEdited(json =>
        {
            JsonNode root = JsonNode.Parse(json);
            JsonArray pictures = root["packs"][0]["pictures"].AsArray();
            using (ZipFile zip = ZipFile.Read(Path.Combine(GameRun.Folder, "server", "packs", "JuicyFruits", "pack.zip")))
            {
                for (int i = 3; i < 6; i++)
                {
                    zip.AddEntry(i + ".png", Host.SampleContent.Png(1024, 768));
                    zip.AddEntry("covers/" + i + ".png", Host.SampleContent.Png(256, 192));
                    pictures.Add(new JsonObject { ["filename"] = i + ".png", ["description"] = "Juicy " + i, ["free"] = false });
                }
                // The entries are written when Save runs, before the using block disposes the zip.
                zip.Save();
            }
            return root.ToJsonString();
        });
        Download();
        // When centred on index 0, the pictures up to index 2 are loaded, the next one shows a
        // Loading placeholder, and index 3 has no texture. That is a window of two screens on each
        // side.
        Assert.Contains("Image <2 1024x768>\n    Picture *\n      Loading \"Loading...\"", GameRun.Screen);
        Assert.DoesNotContain("Image <3 1024x768>", GameRun.Screen);
        GameRun.Click("Preview Grid Button");
        FrameLoop.Run(1f);
        // Tile #6 centres index 5, so the window becomes indices 3 to 5. Index 5 is loaded and
        // index 0 is no longer present.
        GameRun.Click("Preview_JuicyFruits/Preview Scroller/Preview Scroller Content/Preview Image#6");
        FrameLoop.Run(1f);
        string screen = GameRun.Screen;
        Assert.Contains("Page Scroller Content\n      Picture *\n        Loading \"Loading...\"", screen);
        Assert.Contains("Image <5 1024x768>", screen);
        Assert.DoesNotContain("Image <0 1024x768>", screen);
        // A swipe back to the fifth picture loads the one two screens before it.
        GameRun.Drag(Showcase + "Picture#6", 150, 0);
        FrameLoop.Run(1f);
        Assert.Contains("Image <2 1024x768>", GameRun.Screen);
    }

    [Fact]
    public void SwipeCentresTheNextPictureWithItsOptionsAndStartsNoGame()
    {
        GameRun.Start();
        Download();
        // The save targets image index 1 in mode 1, so after the swipe to screen 2 that picture
        // must offer Continue with the Saved icon.
        Save(1, 1, false, false);
        GameRun.Restart();
        ScrollHorizontalSnap snap = GameObject.Find("Page_JuicyFruits/Page Scroller").GetComponent<ScrollHorizontalSnap>();
        GameRun.Drag(Showcase + "Picture", -150, 0);
        FrameLoop.Run(2f);
        Assert.Equal(2, snap.CurrentScreen);
        Assert.True(Shown("Image Options/Continue") && GameObject.Find("Difficulty/Saved").GetComponent<UI2DSprite>().enabled);
        // A swipe only scrolls, so the scene stays "menu".
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        GameRun.Drag(Showcase + "Picture#2", 150, 0);
        // The second drag pushes back past the first picture, and the snap still settles on screen
        // 1, where there is no save.
        GameRun.Drag(Showcase + "Picture", 300, 0);
        FrameLoop.Run(1f);
        Assert.Equal(1, snap.CurrentScreen);
        Assert.True(Shown("Image Options/New Game") && !Shown("Image Options/Continue"));
    }

    [Fact]
    public void GameButtonsAndIconsFollowSavedStatusPerModeAndRotation()
    {
        GameRun.Start();
        Download();
        // Image 0 gets two saves: mode 3, rotated and unfinished, and mode 5, unrotated and
        // completed. The default mode has neither, so New Game shows first.
        Save(0, 3, true, false);
        Save(0, 5, false, true);
        GameRun.Restart();
        Open("JuicyFruits");
        Assert.True(Shown("Image Options/New Game") && !Shown("Image Options/Continue"));
        GameRun.Click("Tablet Numbers/Mode 4");
        // The "Mode 4" toggle sets GameState.Mode to 3, one less than its label. This matches the
        // mode-3 save, so Continue and the Saved icon appear, and the rotation slider reads 1 for
        // the saved rotation.
        Assert.Equal(3, GameState.Mode);
        Assert.True(Shown("Image Options/Continue") && !Shown("Image Options/New Game"));
        Assert.True(GameObject.Find("Difficulty/Saved").GetComponent<UI2DSprite>().enabled);
        Assert.Equal(1f, GameObject.Find("Image Options/Rotation").GetComponent<UISlider>().value);
        // Another rotation than the saved one offers a new game.
        GameRun.Slide("Image Options/Rotation", 0f);
        Assert.True(Shown("Image Options/New Game") && !Shown("Image Options/Continue"));
        GameRun.Click("Tablet Numbers/Mode 6");
        // The "Mode 6" toggle maps to mode 5, the completed save, which offers Restart and the
        // Completed icon instead of Saved.
        Assert.True(Shown("Image Options/Restart") && !Shown("Image Options/Continue"));
        Assert.True(GameObject.Find("Difficulty/Completed").GetComponent<UI2DSprite>().enabled);
        Assert.False(GameObject.Find("Difficulty/Saved").GetComponent<UI2DSprite>().enabled);
        // Only one difficulty toggle may be ticked after the switch: Mode 6, whose label reads
        // 108.
        Assert.Equal(new[] { "Mode 6 \"108\" [x] *" }, Array.FindAll(GameRun.Screen.Split('\n'), l => l.Contains("Mode ") && l.Contains("[x]")).Select(l => l.Trim()));
        // The thumb let go on a step chooses that step's mode, as a tap on its toggle does.
        GameRun.Slide("Difficulty/Slider", 1f / 3f);
        Assert.Equal(3, GameState.Mode);
        Assert.True(Shown("Image Options/Continue") && GameObject.Find("Difficulty/Saved").GetComponent<UI2DSprite>().enabled);
    }

    internal static void Download()
    {
        GameRun.Click(Options + "Download");
        // The four seconds cover the fetch and unpacking of the pack before the caller checks the
        // page.
        FrameLoop.Run(4f);
    }

    internal static void Open(string pack)
    {
        // A page is closed only when one is open and its Back Button is visible. At the menu's top
        // the button is hidden and there is nothing to close.
        if (UIManager.Instance.ActivePage != null && GameObject.Find("Back Button") != null) GameRun.Click("Back Button");
        FrameLoop.Run(1f);
        GameRun.Click("Package " + pack);
        FrameLoop.Run(1f);
    }

    internal static void Save(int image, int mode, bool rotation, bool completed)
    {
        // The duration of 99 marks this save, so StartGameTests can tell a continued game from a
        // new one.
        SaveGameManager.state = new SavedGameFile { packageCode = "JuicyFruits", image = image, difficulty = mode, rotation = rotation, completed = completed, duration = 99 };
        SaveGameManager.Save();
    }

    static string Back() { return Logged(() => GameRun.Click("Back Button")); }

    // What the console shows while act runs and a second passes.
    static string Logged(Action act)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Console.Out is restored in finally, so a failing step cannot leave the console
        // redirected for later code.
        try { act(); FrameLoop.Run(1f); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
