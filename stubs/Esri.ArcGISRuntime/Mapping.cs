// Stand-in for Esri's ArcGIS Runtime SDK for .NET, written from this program's calls: layers that
// load from a service Uri, asking for a credential where the server is secured, and a map that
// reads no portal.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Security;

namespace Esri.ArcGISRuntime
{
    public enum LoadStatus { Loaded, Loading, FailedToLoad, NotLoaded }
}

namespace Esri.ArcGISRuntime.Data
{
    public abstract class FeatureTable { }

    public class FeatureQueryResult { }
}

namespace Esri.ArcGISRuntime.Mapping
{
    public interface ILayerContent
    {
        string Name { get; }
        IReadOnlyList<ILayerContent> SublayerContents { get; }
    }

    /// <summary>
    /// The load code that layers and sublayers share. There is no network here, so a load only
    /// asks for the credential that a secured server needs.
    /// </summary>
    public abstract class ServiceContent : ILayerContent
    {
        protected ServiceContent(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; }

        public string Name { get; set; }

        public IReadOnlyList<ILayerContent> SublayerContents { get; } = new List<ILayerContent>();

        public LoadStatus LoadStatus { get; private set; } = LoadStatus.NotLoaded;

        /// <summary>
        /// Runs the load again unless it has already succeeded. A failure leaves the item
        /// FailedToLoad and is thrown to the caller.
        /// </summary>
        public async Task LoadAsync()
        {
            if (LoadStatus == LoadStatus.Loaded) return;
            LoadStatus = LoadStatus.Loading;
            try
            {
                await AuthenticationManager.Current.RequireCredentialAsync(Source);
            }
            catch
            {
                LoadStatus = LoadStatus.FailedToLoad;
                throw;
            }
            OnLoaded();
            LoadStatus = LoadStatus.Loaded;
        }

        protected virtual void OnLoaded() { }
    }

    public abstract class Layer : ServiceContent
    {
        protected Layer(Uri source) : base(source) { }
    }

    public class FeatureLayer : Layer
    {
        public FeatureLayer(Uri featureServiceUri) : base(featureServiceUri) { }
    }

    public class ArcGISSublayer : ServiceContent
    {
        public ArcGISSublayer(Uri sublayerUri) : base(sublayerUri) { }

        /// <summary>Comes from the loaded service, so it is null until the sublayer loads.</summary>
        public MapServiceSublayerInfo MapServiceSublayerInfo { get; private set; }

        protected override void OnLoaded() => MapServiceSublayerInfo = new MapServiceSublayerInfo();
    }

    public class MapServiceSublayerInfo
    {
        public MapServiceCapabilities Capabilities { get; } = new MapServiceCapabilities();
    }

    /// <summary>No service is read here, so no capability is reported.</summary>
    public class MapServiceCapabilities
    {
        public bool SupportsQuery { get; }
    }

    public class Map
    {
        public Map(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        /// <summary>No portal can be read here, so the web map's layers never arrive.</summary>
        public IList<Layer> OperationalLayers { get; } = new List<Layer>();
    }

    public enum ViewpointType { BoundingGeometry }

    public class Viewpoint
    {
        public Viewpoint(Geometry.Geometry targetGeometry)
        {
            TargetGeometry = targetGeometry;
        }

        public Geometry.Geometry TargetGeometry { get; }
    }
}
