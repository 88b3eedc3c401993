/*
 * Checks UnZip.unZipFile on real archives inside a temporary folder. xUnit creates a new instance
 * for every test, so each test gets its own folder and callback fields. The assertions read the
 * fields straight after the call, so the callback must run before unZipFile returns.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

public class UnZipTests
{
    private readonly string _dir = Directory.CreateTempSubdirectory("unzip").FullName;
    /// <summary>
    /// Nullable, so a callback that never runs leaves null, and Assert.True or Assert.False on null
    /// fails.
    /// </summary>
    private bool? _completed;
    private string _alias;

    private void UnZipFile(string archive, string target)
    {
        UnZip.unZipFile(archive, target, "pack", (ok, alias) => { _completed = ok; _alias = alias; });
    }

    [Fact]
    public void GoodArchiveUnpacksAndReportsTrue()
    {
        string source = Directory.CreateDirectory(Path.Combine(_dir, "src", "covers")).FullName;
        File.WriteAllText(Path.Combine(source, "1.jpg"), "new");
        string archive = Path.Combine(_dir, "pack.zip");
        ZipFile.CreateFromDirectory(Path.Combine(_dir, "src"), archive);
        string target = Directory.CreateDirectory(Path.Combine(_dir, "out", "covers")).FullName;
        // A file that already exists in the target must be overwritten by the archive's copy.
        File.WriteAllText(Path.Combine(target, "1.jpg"), "old");

        UnZipFile(archive, Path.Combine(_dir, "out"));

        Assert.True(_completed);
        Assert.Equal("pack", _alias);
        Assert.Equal("new", File.ReadAllText(Path.Combine(target, "1.jpg")));
    }

    [Fact]
    public void BrokenArchiveReportsFalse()
    {
        string archive = Path.Combine(_dir, "broken.zip");
        // A plain text file stands for a corrupt archive. The callback must report false and still
        // pass the alias.
        File.WriteAllText(archive, "not a zip");

        UnZipFile(archive, Path.Combine(_dir, "out"));

        Assert.False(_completed);
        Assert.Equal("pack", _alias);
    }
}
