/*
 * Tests LocalTextureRequest: merging several owners and widgets into one request, feeding all of
 * them when the load completes, and falling back from server to local storage. Each test gets a
 * fresh frame loop and a new temporary persistent data folder holding a local cover file. Owner
 * records every batch of widgets it is told about, which is how the tests count notifications.
 */
using System.Collections.Generic;
using System.IO;
using DLC;
using UnityEngine;
using Xunit;

public class LocalTextureRequestTests
{
    private class Owner : IHaveTexture
    {
        public readonly List<List<UITexture>> Loaded = new List<List<UITexture>>();
        /// <summary>
        /// Copies the list, so later changes to the request's list do not change what was recorded.
        /// </summary>
        public void LocalTextureLoaded(List<UITexture> victims) { Loaded.Add(new List<UITexture>(victims)); }
        public bool TextureLoaded() { return Loaded.Count > 0; }
        public bool Visible() { return true; }
    }

    // A PNG header of 4x2 pixels.
    private static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 2 };

    private static readonly Color32 Red = new Color32(255, 0, 0, 255);

    public LocalTextureRequestTests()
    {
        FrameLoop.Reset();
        // A new temporary folder per test, so files written by one test never reach another.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("ltr").FullName;
        Directory.CreateDirectory(Location.Local + "/covers");
        File.WriteAllBytes(Location.Local + "/covers/a.png", Png);
    }

    private static UITexture Widget()
    {
        return new GameObject("widget").AddComponent<UITexture>();
    }

    [Fact]
    public void MergedOwnersAndWidgetsAreAllFedOnce()
    {
        Owner first = new Owner(), second = new Owner();
        UITexture one = Widget(), two = Widget();
        var request = new LocalTextureRequest(first, "covers/a.png", one, true, Red);
        // Merging with the flag true clears the widget colour until loading ends, as the
        // Color.clear check shows. Repeating the same owner and widget adds no duplicate.
        request.Merge(second, two, true);
        request.Merge(first, one);
        request.Merge(second, two);
        Assert.Equal(Color.clear, two.color);

        // Completion is fed by hand with a WWW built on the request's own path.
        request.OnCompleted(new WWW(request.PrefixedPath));

        foreach (UITexture widget in new[] { one, two })
        {
            Assert.Equal(4, widget.mainTexture.width);
            Assert.Equal((Color)Red, widget.color);
        }
        foreach (Owner owner in new[] { first, second })
        {
            // Each owner gets exactly one notification, listing both widgets in merge order.
            Assert.Equal(new[] { one, two }, Assert.Single(owner.Loaded));
        }
    }

    [Fact]
    public void NullOwnersAndDestroyedWidgetsAreSkipped()
    {
        var owner = new Owner();
        UITexture live = Widget(), gone = Widget();
        // A null owner is accepted and skipped at completion.
        var request = new LocalTextureRequest(null, "covers/a.png", gone);
        request.Merge(owner, live);
        // The widget destroyed before completion gets no texture. The live one still loads, and
        // its owner is told once.
        Object.DestroyImmediate(gone.gameObject);

        request.OnCompleted(new WWW(request.PrefixedPath));

        Assert.NotNull(live.mainTexture);
        Assert.Null(gone.mainTexture);
        Assert.Single(owner.Loaded);
    }

    [Fact]
    public void TextureFromTheServerIsSavedAndThenReadLocally()
    {
        string server = Directory.CreateTempSubdirectory("ltr_srv").FullName;
        Directory.CreateDirectory(server + "/packs/p1");
        File.WriteAllBytes(server + "/packs/p1/b.png", Png);
        // With the server set to a file URL, a path absent from local storage resolves to the
        // server. The finally clears it for other tests.
        Location.Server = "file://" + server;
        try
        {
            var request = new LocalTextureRequest(new Owner(), "packs/p1/b.png", Widget());
            Assert.Equal("file://" + server + "/packs/p1/b.png", request.PrefixedPath);
            request.OnCompleted(new WWW(request.PrefixedPath));
            // A load completed from the server writes the same bytes under the same relative path
            // in local storage.
            Assert.Equal(Png, File.ReadAllBytes(Location.Local + "/packs/p1/b.png"));

            var again = new LocalTextureRequest(new Owner(), "packs/p1/b.png", Widget());
            Assert.Equal("file:///" + Location.Local + "/packs/p1/b.png", again.PrefixedPath);
            Assert.Equal(Png, new WWW(again.PrefixedPath).bytes);
        }
        finally
        {
            Location.Server = null;
        }
    }
}
