/*
 * Tests SelectableLayer.Load against the stub load code, where a Uri under the registered server
 * fails to load while the challenge handler returns a null credential and loads once it signs in.
 * The tests expect true only for a feature layer that had failed and now loads. A sublayer, a
 * layer that never failed or already loaded, and null content give false.
 * AuthenticationManager.Current is shared, so the handler is reset for every test.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Security;
using Xunit;

namespace RuntimeTest.Tests
{
    public class SelectableLayerTests
    {
        private const string SecuredServer = "https://gis.city.example/arcgis/rest/services";

        static SelectableLayerTests()
        {
            AuthenticationManager.Current.RegisterServer(new ServerInfo
            {
                ServerUri = new Uri(SecuredServer),
                TokenAuthenticationType = TokenAuthenticationType.ArcGISToken
            });
        }

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with a refusing handler
        /// whatever an earlier test set.
        /// </summary>
        public SelectableLayerTests()
        {
            HandOutCredential(false);
        }

        private static void HandOutCredential(bool signIn)
        {
            // A null credential makes RequireCredentialAsync throw; signing in passes a non-empty
            // user and password, which GenerateCredentialAsync accepts.
            AuthenticationManager.Current.ChallengeHandler = info => signIn
                ? AuthenticationManager.Current.GenerateCredentialAsync(info.ServiceUri, "user", "secret", info.GenerateTokenOptions)
                : Task.FromResult<Credential>(null);
        }

        /// <summary>
        /// Used right after the constructor, while the handler refuses, so the layer comes back
        /// FailedToLoad.
        /// </summary>
        private static async Task<T> FailedToLoad<T>(T layer) where T : ServiceContent
        {
            await Assert.ThrowsAnyAsync<Exception>(layer.LoadAsync);
            return layer;
        }

        [Fact]
        public async Task FailedFeatureLayerUnderSecuredServerLoadsOnceSignedIn()
        {
            var layer = await FailedToLoad(new FeatureLayer(new Uri(SecuredServer + "/Roads/FeatureServer/0")));
            var selectable = new SelectableLayer(layer);

            Assert.False(await selectable.Load());

            HandOutCredential(true);
            Assert.True(await selectable.Load());
            Assert.Equal(LoadStatus.Loaded, layer.LoadStatus);
        }

        [Fact]
        public async Task ReloadedSublayerGivesFalse()
        {
            var sublayer = await FailedToLoad(new ArcGISSublayer(new Uri(SecuredServer + "/Markings/MapServer/3")));
            HandOutCredential(true);

            // The sublayer does load, as the next line checks, yet Load still reports false.
            Assert.False(await new SelectableLayer(sublayer).Load());
            Assert.Equal(LoadStatus.Loaded, sublayer.LoadStatus);
        }

        [Fact]
        public async Task LayerThatHasNotFailedIsNotRetried()
        {
            HandOutCredential(true);
            var notLoaded = new FeatureLayer(new Uri(SecuredServer + "/Roads/FeatureServer/1"));
            var loaded = new FeatureLayer(new Uri(SecuredServer + "/Roads/FeatureServer/2"));
            await loaded.LoadAsync();

            Assert.False(await new SelectableLayer(notLoaded).Load());
            // NotLoaded shows that Load started no load on a layer that had never failed.
            Assert.Equal(LoadStatus.NotLoaded, notLoaded.LoadStatus);
            Assert.False(await new SelectableLayer(loaded).Load());
        }

        [Fact]
        public async Task NullContentGivesFalse()
        {
            Assert.False(await new SelectableLayer(null).Load());
        }
    }
}
