/*
 * Singleton holding UI defaults: the first panel to open and a 750 by 1334 reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FUIFramework
{
    public class UiConfig : Util.Singleton<UiConfig>
    {
        public string DefaultPanel = "LoadingPanel";
        public int DefaultResolutionX = 750;
        public int DefaultResolutionY = 1334;
    }
}
