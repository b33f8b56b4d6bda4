/*
 * Wraps one layer content item from a map and tries to load it again if its earlier load failed.
 * It records whether that retry threw and keeps the exception. Load checks the concrete type: a
 * map image sublayer or a feature layer in the FailedToLoad state is reloaded, and anything else
 * is left as it is.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;

namespace RuntimeTest
{
    public class SelectableLayer
    {
        private ILayerContent _layerContent;
        private FeatureTable _featureTable;
        private FeatureQueryResult _queryResult;
        /// <summary>
        /// These two are set together when a retry throws, and they are cleared together only after
        /// a feature-layer retry succeeds.
        /// </summary>
        private bool _loadFailed = false;
        private Exception _loadFailureException = null;

        public SelectableLayer(ILayerContent layerContent)
        {
            _layerContent = layerContent;
        }

        #region Properties
  
        public FeatureQueryResult QueryResults
        {
            get { return _queryResult; }
        }

        #endregion Properties

        #region LoadLayer

        public async Task<bool> Load()
        {
            if (_layerContent == null) return false;

            if (_featureTable == null)
            {
                ArcGISSublayer arcGisSubLayer = _layerContent as ArcGISSublayer;
                if (arcGisSubLayer != null)
                {
                    // A sublayer is reloaded only if its last load failed. A sublayer that is
                    // loaded, still loading or never loaded falls through to return false.
                    if(arcGisSubLayer.LoadStatus == LoadStatus.FailedToLoad)
                    {
                        try
                        {
                            await arcGisSubLayer.LoadAsync();

                            if (arcGisSubLayer.MapServiceSublayerInfo.Capabilities.SupportsQuery)
                            {
                            }                            
                        }
                        catch (Exception mapImageSubLayerLoadEx)
                        {
                            // The exception is stored and not rethrown, so Load still ends with
                            // false.
                            _loadFailed = true;
                            _loadFailureException = mapImageSubLayerLoadEx;
                        }
                    }
                }
                else
                {
                    FeatureLayer featureLayer = _layerContent as FeatureLayer;
                    if(featureLayer != null)
                    {
                        if(featureLayer.LoadStatus == LoadStatus.FailedToLoad)
                        {
                            try
                            {
                                await featureLayer.LoadAsync();
                                _loadFailed = false;
                                _loadFailureException = null;
                                // This is the only path that returns true. The failed feature
                                // layer reloaded without throwing, so the earlier failure state is
                                // cleared.
                                return true;
                            }
                            catch (Exception ex)
                            {
                                _loadFailed = true;
                                _loadFailureException = ex;
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion LoadLayer
    }
}
