/*
 * Services a map tab content gets from the holder passed to its Configure call: a container to
 * parent into, closing, notification counts, highlight and input-blocking helpers, lookup of other
 * contents by type, and framerate requests.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public interface IMapUITabContentHolder
    {
        RectTransform GetContainer();
        void CloseContent();

        NotificationCountProviders GetNotificationCountProviders();

        IHighlightPanel GetHightlightPanel();
        HighlightHandPanel GetHighlightHandPanel();
        IBlockInputEngine GetBlockInputEngine();

        TContent GetContent<TContent>() where TContent : class, IMapUITabContent;

        void RequestHighFramerate();

        void RequestLowFramerate();
    }
}
