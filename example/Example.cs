/*
 * Runs the generator from the command line. args[0] is a folder holding the five XML files,
 * args[1] to args[3] are the software version, hardware version and spec id, and any further
 * arguments are feature ids. It initializes the provider, looks up the supported version and
 * prints the generated XML or an error.
 */
#:project ../src/Configuration.Generator.csproj
#:property PublishAot=false
using Configuration.Generator.New;
using Configuration.Generator.Old;
using Configuration.Generator.Shared.Services;

var provider = new ConfigurationProvider(new ConfigurationSettings
{
    BasePath = Path.Combine(args[0], "base.xml"),
    BaseExtensionPath = Path.Combine(args[0], "extension.xml"),
    HardwarePath = Path.Combine(args[0], "hardware.xml"),
    CollectionsPath = Path.Combine(args[0], "collections.xml"),
    ListsPath = Path.Combine(args[0], "lists.xml"),
    ConfiguratorVersion = new(1, 0)
}, new ExtensionsService());
provider.InitializeDocuments();
provider.InitializeTransform();
provider.InitializeExistingConfigurations(denormalizeHardwares: true);
var supported = provider.GetSupportedConfigurationVersion(args[1], args[2], int.Parse(args[3]));
if (supported.Error != null)
{
    Console.WriteLine(supported.Error);
    return;
}

// Each argument from the fifth on is parsed as an int feature id, so a non-numeric one throws a
// FormatException.
FeatureCollection features = [.. args[4..].Select(int.Parse)];
provider.SetCurrentConfigurationByIdentity(supported.Value.Identity, features);
var configuration = provider.Provide();
Console.WriteLine(configuration.Error ?? configuration.Value.Root.ToString());
