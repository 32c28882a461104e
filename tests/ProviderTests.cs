/*
 * xUnit tests that run ConfigurationProvider against the XML files under samples/. They check
 * which configuration versions are generated and what a provided configuration contains. They also
 * check the errors for an unsupported version, an unknown identity and an empty selection, and how
 * the factories and parsers treat the extension file.
 */
using System.Xml;
using System.Xml.Linq;
using Configuration.Generator.New;
using Configuration.Generator.New.Factories;
using Configuration.Generator.New.Interpreters;
using Configuration.Generator.Old;
using Configuration.Generator.Old.Spec;
using Configuration.Generator.Shared.Services;
using Xunit;

public class ProviderTests
{
    /// <summary>
    /// Registers one Key with spec id 7. The first test shows that spec 7 versions appear only when
    /// allowUnauthorizedSpecs is passed as true.
    /// </summary>
    private static ConfigurationProvider Provider(bool allowUnauthorizedSpecs = false)
    {
        var extensionsService = new ExtensionsService();
        extensionsService.Register(new Key("Pump", "Pump control", 7, "any key"));
        var provider = new ConfigurationProvider(new ConfigurationSettings
        {
            BasePath = "samples/base.xml",
            BaseExtensionPath = "samples/extension.xml",
            HardwarePath = "samples/hardware.xml",
            CollectionsPath = "samples/collections.xml",
            ListsPath = "samples/lists.xml",
            ConfiguratorVersion = new(1, 0)
        }, extensionsService);
        provider.InitializeDocuments();
        provider.InitializeTransform();
        provider.InitializeExistingConfigurations(true, allowUnauthorizedSpecs);
        return provider;
    }

    private static string Provide(string version, string hardwareVersion, int specId, params int[] features)
    {
        var provider = Provider(true);
        // The identity is taken from a second, separate provider, so this relies on identities
        // matching between providers built from the same files.
        var identity = Provider(true).GetSupportedConfigurationVersion(version, hardwareVersion, specId).Value.Identity;
        provider.SetCurrentConfigurationByIdentity(identity, [.. features]);
        var root = provider.Provide().Value.Root;
        // Provided output must carry no XML comments.
        Assert.Empty(root.DescendantNodes().OfType<XComment>());
        // Each leaf element adds its Type attribute if it has one, otherwise its text, in document
        // order, joined by single spaces.
        return string.Join(" ", root.Descendants().Where(element => !element.HasElements).Select(element => (string)element.Attribute("Type") ?? element.Value));
    }

    [Fact]
    public void GeneratesInheritedVersionsWithSpecsOnlyWhenUnauthorizedSpecsAreAllowed()
    {
        string[] Versions(ConfigurationProvider provider) =>
            [.. provider.ExistingConfigurationVersions.Select(version => $"{version.Software.Version} {version.Hardware.Version} {version.SpecId} {version.Hardware.Type}")];
        // Assert.Equal compares element by element, so both the order and the content of the five
        // spec-0 versions are checked.
        Assert.Equal(["1.0 2.0 0 FMA", "1.0 2.1 0 FMB", "1.1 3.0 0 FMC", "1.1 2.0 0 FMA", "1.1 2.1 0 FMB"], Versions(Provider()));
        Assert.Contains("1.1 2.1 7 FMB", Versions(Provider(true)));
    }

    [Fact]
    public void ProvidesTheLowestSupportedVersionWithItsControls()
    {
        // Software 1.0 on hardware 3.0 yields software 1.1 titled Second, since the only version
        // listed for hardware 3.0 is software 1.1.
        Assert.Equal("1.0 First 1.0 2.0 FMA 7 Name IntegerUpDown DropDownList StateSwitch V Eco", Provide("1.0", "2.0", 7));
        Assert.Equal("1.1 Second 1.0 3.0 FMC 0 Name DoubleUpDown Series V Eco", Provide("1.0", "3.0", 0, 2));
    }

    [Fact]
    public void FailsWithoutSupportedVersionKnownIdentityOrSelection()
    {
        var provider = Provider();
        Assert.NotNull(provider.GetSupportedConfigurationVersion("1.2", "2.0", 0).Error);
        // Guid.Empty matches no existing version, so the selection fails.
        Assert.NotNull(provider.SetCurrentConfigurationByIdentity(Guid.Empty, []).Error);
        // Nothing has been selected yet.
        Assert.NotNull(provider.Provide().Error);
        provider.SetCurrentConfigurationByIdentity(provider.ExistingConfigurationVersions[0].Identity, []);
        // Clearing the selection makes Provide fail again.
        provider.UnSelectAllConfigurations();
        Assert.NotNull(provider.Provide().Error);
    }

    [Fact]
    public void ParsesHardwareHierarchyAndOptionsAndRejectsBadElements()
    {
        var parser = new XElementParser();
        var extension = XElement.Load("samples/extension.xml");
        var softwares = new BaseExtensionFactory(parser, new SoftwareFactory(parser, new HardwareFactory(parser, new SpecFactory(parser)))).BuildBaseExtension(extension).Softwares;
        var configurationParser = new ConfigurationParser(new HardwareVersionInterpreter());
        // Exactly one inheritance group contains hardware 2.1: its pattern is "2.0,2.1", its
        // bounds are 1.0 and 2.0, and it has two owners.
        var (pattern, lowest, highest, owners) = Assert.Single(configurationParser.ParseHardwareInheritanceHierarchy(softwares, "2.1"));
        Assert.Equal(("2.0,2.1", "1.0", "2.0", 2), (pattern, lowest.ToString(), highest.ToString(), owners.Count()));
        Assert.Equal(["Gps", "Can"], configurationParser.ParseHardwareOptions(extension.Element("Software").Element("Hardware")));
        // The document root yields no options.
        Assert.Empty(configurationParser.ParseHardwareOptions(extension));
        // A Spec element without attributes makes BuildSpecs throw an XmlException.
        Assert.Throws<XmlException>(() => new SpecFactory(parser).BuildSpecs([new XElement("Spec")]));
        // Two b children sharing k='1' give a duplicate key, and ParseChildrenToDictionary throws
        // an ArgumentException.
        Assert.Throws<ArgumentException>(() => new ConfigurationFormatter().ParseChildrenToDictionary(XElement.Parse("<a><b k='1'/><b k='1'/></a>"), "b", "k"));
    }
}
