/*
 * Pins down how OrderedMap places re-added and indexed keys and how MultiKeyDictionary's indexer
 * adds entries.
 */
using Assets.Scripts.Shared;
using Xunit;

public class CollectionsTests
{
    [Fact]
    public void OrderedMapKeepsOrderOnReAdd()
    {
        var map = new OrderedMap<string, int>();
        map.Add("a", 1);
        map.Add("b", 2);
        // Re-adding a key replaces its value but keeps its place: a stays first, now holding 3.
        map.Add("a", 3);
        Assert.Equal(2, map.Count);
        Assert.Equal(3, map.First());
        map.Remove("a");
        Assert.False(map.ContainsKey("a"));
        Assert.Equal(2, map.First());
    }

    [Fact]
    public void OrderedMapInsertsAtIndexAndMovesAnExistingKey()
    {
        var map = new OrderedMap<string, int>();
        map.Add("a", 1);
        map.Add("b", 2, 0);
        Assert.Equal(2, map.First());
        // With an index, re-adding moves the existing key there instead of adding a second entry.
        map.Add("a", 5, 0);
        Assert.Equal(2, map.Count);
        Assert.Equal(5, map.First());
        map.Remove("a");
        Assert.Equal(2, map.First());
        Assert.Equal(1, map.Count);
    }

    [Fact]
    public void MultiKeyIndexerAddsContainsKeyDoesNot()
    {
        var dict = new MultiKeyDictionary<string, int, string>();
        dict["a"][1] = "x";
        Assert.True(dict.ContainsKey("a", 1));
        Assert.False(dict.ContainsKey("a", 2));
        Assert.False(dict.ContainsKey("b", 1));
        Assert.Single(dict);
        // Reading dict["b"] adds an empty inner entry, so Count goes from 1 to 2 although no value
        // was stored under b.
        Assert.Empty(dict["b"]);
        Assert.Equal(2, dict.Count);
    }
}
