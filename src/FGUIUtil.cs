/*
 * Converts points between the main camera's world space and FairyGUI's root space, and finds an
 * object's position by walking its parent chain.
 */
using UnityEngine;

using FairyGUI;

public static class FGUIUtil
{
    /// <summary>
    /// 世界坐标转UI坐标
    /// </summary>
    /// <param name="worldPos">世界坐标</param>
    /// <returns></returns>
    public static Vector2 WorldToUIPos(Vector3 worldPos)
    {
        Vector3 vec = Camera.main.WorldToScreenPoint(worldPos);
        // Unity screen space starts at the bottom-left and FairyGUI global space at the top-left,
        // so y is flipped in both directions.
        vec.y = Screen.height - vec.y;

        Vector2 uiPos = GRoot.inst.GlobalToLocal(vec);

        return uiPos;
    }

    /// <summary>
    /// fgui坐标转世界坐标
    /// </summary>
    /// <param name="guiPos"></param>
    /// <returns></returns>
    public static Vector3 StagePosFairyGuiToWorld(Vector2 guiPos)
    {
        Vector2 screenPos = GRoot.inst.LocalToGlobal(guiPos);
        screenPos.y = Screen.height - screenPos.y;
        Vector3 vec=Camera.main.ScreenToWorldPoint(screenPos);
        return vec;

    }


    public static Vector3 FGUIGetGlobalPosByChildObj(GObject obj, bool isCenter = true)
    {
        // Starting from half the size gives the centre. Each ancestor adds its offset, less its
        // pivot shift when the pivot acts as anchor, and GRoot's own offset is added last.
        Vector2 v = isCenter ? obj.size / 2 : Vector2.zero;
        if (obj.parent != null)
        {
            while (obj != GRoot.inst)
            {
                v += obj.xy;
                if (obj.pivotAsAnchor)
                {
                    v.x -= obj.width * obj.pivotX;
                    v.y -= obj.height * obj.pivotY;
                }
                obj = obj.parent;
            }

            v += obj.xy;
        }
        else
        {
            // Without a parent, the object's own LocalToGlobal is used instead.
            v += obj.LocalToGlobal(Vector2.zero);
            obj = obj.parent;
        }

        return v;
    }
}
