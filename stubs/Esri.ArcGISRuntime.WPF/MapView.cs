// Stand-in for Esri's ArcGIS Runtime SDK for .NET, written from this program's calls: a map
// control that draws nothing and only keeps its viewpoint.
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI.Controls")]

namespace Esri.ArcGISRuntime.UI.Controls
{
    public class MapView : Control
    {
        private Viewpoint _viewpoint;

        public Map Map { get; set; }

        public SpatialReference SpatialReference => _viewpoint?.TargetGeometry.SpatialReference;

        /// <summary>Before a viewpoint is set, the view shows an extent of its own size.</summary>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType) =>
            _viewpoint ?? new Viewpoint(new Envelope(0, 0, ActualWidth, ActualHeight, null));

        public Task<bool> SetViewpointAsync(Viewpoint viewpoint)
        {
            _viewpoint = viewpoint;
            return Task.FromResult(true);
        }
    }
}
