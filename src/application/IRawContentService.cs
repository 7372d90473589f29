/*
 * Raw content service. It is bootstrapped with a RawContentConfig, requests asset groups and polls
 * their readiness and float progress. It loads typed assets by group and path, where T must
 * implement ILoadable and have a parameterless constructor.
 */
namespace fenlevio.application
{
    using Alsanor.RawContent;

    public interface IRawContentService : IInjectable
    {
        void Bootstrap(RawContentConfig config);
        ILoadOperation<T> LoadAsset<T>(string assetGroup, string path) where T : ILoadable, new();
        bool IsAssetGroupReady(string assetGroup);
        float GetAssetGroupProgress(string assetGroup);
        void RequestAssetGroup(string assetGroup);
    }
}
