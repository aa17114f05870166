/*
 * Reads the built program and its source tree, which assembly metadata locates, instead of running
 * them. BuiltInResources copies every entry of the program's X_Boost.g.resources into memory. The
 * tests then check that table, the file's description and the English dictionary 1033.xaml against
 * the paths and keys the code uses.
 */
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace X_Boost.Tests;

/// <summary>
/// WPF cannot start here, so these read what the built program carries for its start and jobs.
/// </summary>
public class ProgramTests
{
    /// <summary>
    /// Single throws if the key is absent or appears twice, so the static fields below fail to
    /// initialize.
    /// </summary>
    static string Setting(string key) =>
        typeof(ProgramTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value!;

    static readonly string ProgramPath = Setting("ProgramPath");
    static readonly string SourcePath = Setting("SourcePath");
    static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

    /// <summary>
    /// Maps each top-level element's x:Key to its text; ToDictionary throws on a repeated or
    /// missing key.
    /// </summary>
    static Dictionary<string, string> LanguageStrings() =>
        XDocument.Load(Path.Combine(SourcePath, "Resources", "Langs", "1033.xaml")).Root!.Elements()
            .ToDictionary(e => (string)e.Attribute(Xaml + "Key")!, e => e.Value);

    /// <summary>
    /// The built-in resources by their pack path, as WPF's build names them: lower case, .xaml
    /// compiled to .baml.
    /// </summary>
    static Dictionary<string, byte[]> BuiltInResources()
    {
        // The context is collectible, so Unload can release the loaded program once its resources
        // are copied.
        var context = new AssemblyLoadContext(null, isCollectible: true);
        try
        {
            using var stream = context.LoadFromAssemblyPath(ProgramPath).GetManifestResourceStream("X_Boost.g.resources")!;
            using var reader = new ResourceReader(stream);
            var resources = new Dictionary<string, byte[]>();
            foreach (DictionaryEntry entry in reader)
            {
                // Each entry's stream is copied to bytes, so the table stays readable after the
                // context unloads.
                using var content = new MemoryStream();
                ((Stream)entry.Value!).CopyTo(content);
                resources[(string)entry.Key] = content.ToArray();
            }
            return resources;
        }
        finally
        {
            context.Unload();
        }
    }

    [Fact]
    public void StartFindsTheTitleAppReads()
    {
        // FileDescription is read from the AssemblyTitle; InfoWindow's heading strips PELRAVEL from it.
        string? title = FileVersionInfo.GetVersionInfo(ProgramPath).FileDescription;
        Assert.False(string.IsNullOrWhiteSpace(title?.Replace("PELRAVEL", "")));
    }

    [Fact]
    public void StartAndJobsFindTheResourcesAtThePathsTheyLoad()
    {
        var resources = BuiltInResources();
        Assert.Contains("resources/langs/1033.baml", resources.Keys);
        Assert.Contains("resources/img/1080p/gamingimage.baml", resources.Keys);
        Assert.Contains("resources/img/2160p/gamingimage.baml", resources.Keys);

        const string pack = "pack://application:,,,/";
        string iconPath = LanguageStrings()["Str_Icon_Path"];
        Assert.StartsWith(pack, iconPath);
        // The rest of the pack path is lower-cased to match the resource names, and an icon file
        // starts with the bytes 0, 0, 1, 0.
        byte[] icon = resources[iconPath.Substring(pack.Length).ToLowerInvariant()];
        Assert.Equal(new byte[] { 0, 0, 1, 0 }, icon.Take(4));

        byte[] gif = resources["images/gaming/vroptimizing.gif"];
        Assert.Equal("GIF8"u8.ToArray(), gif.Take(4));
    }

    [Fact]
    public void LanguageDictionaryDefinesEveryKeyTheCodeLooksUp()
    {
        var strings = LanguageStrings();
        // Collects each distinct key passed as a string literal to FindResource in any .cs file;
        // keys built at run time are not found.
        var keys = Directory.GetFiles(SourcePath, "*.cs", SearchOption.AllDirectories)
            .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"FindResource\(""(\w+)""\)"))
            .Select(match => match.Groups[1].Value)
            .Distinct().ToList();
        // This fails if the regex finds nothing, so Assert.All cannot pass on an empty list.
        Assert.Contains("Str_ti_Exit", keys);
        Assert.All(keys, key => Assert.False(string.IsNullOrWhiteSpace(strings.GetValueOrDefault(key)), key));
    }
}
