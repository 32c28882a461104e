using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Jalterex.Functional;

using Configuration.Generator.Extensions;
using Configuration.Generator.Old.Spec;
using Configuration.Generator.Shared;
using Configuration.Generator.Shared.Services;
using Configuration.Generator.Shared.XmlModels;
using log4net;

namespace Configuration.Generator.Old
{
    /// <summary>
    /// Provider configuration in System.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Provides configuration of current session.
        /// </summary>
        /// <returns>
        /// Configuration of current session in sir control file
        /// format <see cref="Shared.XmlModels.Configuration"/>.
        /// </returns>
        Result<Shared.XmlModels.Configuration> Provide();

        /// <summary>
        /// Unselects all configurations.
        /// </summary>
        void UnSelectAllConfigurations();

        /// <summary>
        /// Sets current configuration to device from configuration identity.
        /// </summary>
        /// <param name="deviceConfigurationIdentity">
        /// The device configuration identity.
        /// </param>
        /// <param name="deviceAvailableFeatures">The device available features.</param>
        /// <returns>
        /// The <see cref="ExistingConfigurationVersion" />.
        /// </returns>
        Result<ExistingConfigurationVersion> SetCurrentConfigurationByIdentity(Guid deviceConfigurationIdentity, FeatureCollection deviceAvailableFeatures);

        /// <summary>
        /// Gets the supported configuration version from device information.
        /// </summary>
        /// <param name="infoConfigurationVersion">The information configuration version.</param>
        /// <param name="infoHwVersion">The information hw version.</param>
        /// <param name="infoSpecId">The information spec id.</param>
        /// <returns>
        /// The <see cref="ExistingConfigurationVersion" />.
        /// </returns>
        Result<ExistingConfigurationVersion> GetSupportedConfigurationVersion(
            string infoConfigurationVersion,
            string infoHwVersion,
            int infoSpecId);

        /// <summary>
        /// Gets the existing configuration versions.
        /// </summary>
        /// <value>
        /// The existing configuration versions.
        /// </value>
        ObservableCollection<ExistingConfigurationVersion> ExistingConfigurationVersions { get; }

        /// <summary>
        /// Gets or sets the configurator version.
        /// </summary>
        /// <value>
        /// The configurator version.
        /// </value>
        Version ConfiguratorVersion { get; set; }

        /// <summary>
        /// Initializes the transform.
        /// </summary>
        void InitializeTransform();

        /// <summary>
        /// Initializes the existing configurations.
        /// </summary>
        void InitializeExistingConfigurations(bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false);

        /// <summary>
        /// Initializes the documents.
        /// </summary>
        void InitializeDocuments();
    }

    /// <summary>
    /// Reads the hardware version types serialized in a stream.
    /// </summary>
    public interface IHardwareConfigurationProvider
    {
        /// <summary>
        /// The caller owns the stream; this contract does not say whether it is closed.
        /// </summary>
        HardwareVersionTypes GetSerializedHardwareTypes(Stream stream);
    }
}
