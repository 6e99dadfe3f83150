/*
 * Enumerates in-app purchase backends, with None as the first and default value.
 */
using UnityEngine;

namespace Reign
{
    public enum InAppPurchaseAPIs
    {
        None,
        MicrosoftStore,
        BlackBerryWorld,
        AppleStore,
        GooglePlay,
        Amazon,
        Samsung,
        OSXNative,
        Steam,
        Xiaomi,
        Soomla
    }
}
