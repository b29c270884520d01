/*
 * Removes the whole GameObject that owns a Transform, not just the component, either at the end of
 * the frame or after a delay.
 */
using UnityEngine;
/// <summary>
/// 查找节点的拓展
/// </summary>
public static class TransfromExtension
{
    /// <summary>
    /// 销毁节点
    /// </summary>
    /// <param name="mtrans">要删除的节点</param>
    public static void DestroyTrans(this Transform mtrans)
    {
        Object.Destroy(mtrans.gameObject);
    }
    /// <summary>
    /// 销毁节点
    /// </summary>
    /// <param name="mtrans">要删除的节点</param>
    /// <param name="time">过多长时间删除</param>
    public static void DestroyTrans(this Transform mtrans, float time)
    {
        // time is in seconds.
        Object.Destroy(mtrans.gameObject, time);
    }
}
