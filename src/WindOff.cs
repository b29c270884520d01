/*
 * When this object is destroyed, it turns on the linked wind.
 */
using UnityEngine;

//控制风场打开
public class WindOff : MonoBehaviour
{
    public Wind wind;
    // Start is called before the first frame update

    private void OnDestroy()
    {
        // Wind sets this field when it adds the component, so it must not be added elsewhere
        // without one. A wind destroyed first (scene unload, quit) is left alone.
        if (wind != null)
        {
            wind.OnWind();
        }
    }
}
