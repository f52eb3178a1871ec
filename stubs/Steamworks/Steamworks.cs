// Stand-in for the Steamworks.NET binding of the Steam client (a store and sign-in service that
// cannot run here): opening the store overlay is only recorded in storeRequests.
using System.Collections.Generic;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0
    }

    public static class SteamFriends
    {
        public static readonly List<AppId_t> storeRequests = new List<AppId_t>();

        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            storeRequests.Add(nAppID);
        }
    }
}
