// Stand-in for Esri's ArcGIS Runtime SDK for .NET, written from this program's calls: plain
// value holders with no geometry engine behind them.
namespace Esri.ArcGISRuntime.Geometry
{
    public class SpatialReference { }

    public abstract class Geometry
    {
        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public SpatialReference SpatialReference { get; }

        public abstract Envelope Extent { get; }
    }

    public class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference)
            : base(spatialReference)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
        }

        public double XMin { get; }
        public double YMin { get; }
        public double XMax { get; }
        public double YMax { get; }

        public override Envelope Extent => this;
    }
}
