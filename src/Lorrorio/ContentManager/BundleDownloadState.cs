/// <summary>
/// Where an asset bundle stands (AssetBundleRef.state).
/// </summary>
public enum BundleDownloadState
{
    NONE,
    LOADING,
    LOADED,
    ERROR,
}
