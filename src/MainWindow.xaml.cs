/*
 * Signs in to one secured ArcGIS services root with a fixed account, opens a web map in the map
 * view, and on a button click loads the pavement-marking sublayers and zooms in slightly. The
 * constructor registers the server and the challenge handler before it assigns the map. The click
 * handler walks the Transportation group down to Pavement Markings, wraps each child in a
 * SelectableLayer, and keeps those whose Load reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Geometry;

namespace RuntimeTest
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilt on every click, and it holds only the sublayers whose Load returned true.
        /// </summary>
        private List<SelectableLayer> _selectableLayers;

        #region Login

        // Login to the secured server
        private const string _userName = "<user-name>";
        private const string _password = "<password>";

        #endregion Login

        public MainWindow()
        {
            InitializeComponent();
            // This runs before the map is assigned so that the challenge handler is in place
            // before the web map asks for secured services.
            initAuthManager();
            // Create the map.
            MapViewControl.Map = new Map(new Uri(
                "http://gis-portal.example/home/webmap/viewer.html?webmap=WEBMAP_ID"));
        }
        
        private void initAuthManager()
        {
            ServerInfo info = new ServerInfo();
            info.ServerUri = new Uri("https://gis.city.example/arcgis/rest/services");
            info.TokenAuthenticationType = TokenAuthenticationType.ArcGISToken;

            // Registering the root with ArcGIS token authentication lets the runtime request
            // tokens for services under it.
            AuthenticationManager.Current.RegisterServer(info);
            AuthenticationManager.Current.ChallengeHandler =
                new ChallengeHandler(CreateCredentialAsync);
        }

        #region Login

        public Task<Credential> CreateCredentialAsync(CredentialRequestInfo info)
        {
            // Host and path are joined, lowercased and prefix-matched, so any service under the
            // root matches whatever its casing. Authority adds a port only when it is not the
            // default one.
            if ((info.ServiceUri.Authority + info.ServiceUri.AbsolutePath).ToLower().StartsWith(@"gis.city.example/arcgis/rest/services"))
            {
                return CreatePrilalioAgsConnectionAsync(info);
            }
            else
            {
                // A request for any other server gets no credential from this handler.
                return null;
            }
        }

        private async Task<Credential> CreatePrilalioAgsConnectionAsync(CredentialRequestInfo info)
        {
            var prilalioCredential = default(Credential);

            try
            {
                // Swaps the fixed account for a token credential, using the token options the
                // runtime sent with the request.
                prilalioCredential = await AuthenticationManager.Current.GenerateCredentialAsync(info.ServiceUri, _userName, _password, info.GenerateTokenOptions);
            }
            catch (Exception ex)
            {
                // The failure is shown to the user and not rethrown, so the method then returns
                // null.
                MessageBox.Show("Access to " + info.ServiceUri.AbsoluteUri + " denied. " + ex.Message, "Credential Error");
            }

            return prilalioCredential;
        }
        #endregion Login

        private async void ButtonLayerVisibility_Click(object sender, RoutedEventArgs e)
        {
            // Set mouse cursor to display hour glass
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            _selectableLayers = new List<SelectableLayer>();

            // Get the Transportation layer - group layer
            var layer = MapViewControl.Map.OperationalLayers.FirstOrDefault(lyr => lyr.Name.Contains("Transportation"));
            // Each lookup takes the first layer whose name contains the text. If either lookup
            // finds nothing, the cursor is restored and _selectableLayers stays empty.
            if (layer == null)
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }

            // Get the "Pavement Markings" layer
            var subLayer = layer.SublayerContents.FirstOrDefault(sublyr => sublyr.Name.Contains("Pavement Markings"));
            if (subLayer == null)
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                return;
            }

            // Get sub-layer content of the "Pavement Markings" layer
            // It is actually group
            foreach (var subLoopLayer in subLayer.SublayerContents)
            {
                // Create a SelectableLayer object to hold additional data
                // e.g. FeatureTable, QueryResults etc...
                SelectableLayer selectableLayer = new SelectableLayer(subLoopLayer);

                // Load layer
                bool loaded = await selectableLayer.Load();
                // Load returns true only when a feature layer that had failed to load reloads
                // without error, so any other child is dropped.
                if (loaded)
                {
                    _selectableLayers.Add(selectableLayer);
                }
            }

            // Get the current map extent and zoom in slightly
            var viewPoint = MapViewControl.GetCurrentViewpoint(ViewpointType.BoundingGeometry);
            // The inset is 0.01 map units on every side. An X range from 0 to 10 becomes 0.01 to
            // 9.99.
            var extent = viewPoint.TargetGeometry.Extent;
            

            // Zoom to the updated extent.
            var newExtent = new Envelope(extent.XMin + 0.01, extent.YMin + 0.01,
                                     extent.XMax - 0.01, extent.YMax - 0.01, MapViewControl.SpatialReference);
            await MapViewControl.SetViewpointAsync(new Viewpoint(newExtent));

            // Set mouse cursor back to normal
            System.Windows.Input.Mouse.OverrideCursor = null;

            // Show a message
            MessageBox.Show("Layer draws different after LoadAsync() called");
        }
    }
}
