/*
 * Extension methods wrapping DOTween; TextJump counts a UI Text from one number to another over a
 * duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Dotween API二次封装
/// 扩展dotween方法
/// </summary>
public static class DoTweenExtension
{
    /// <summary>
    /// 心跳动画
    /// </summary>
    /// <param name="mtrans">target</param>
    /// <param name="duration">动画播放时长</param>
    /// <param name="skipTimes">跳过次数</param>
    /// <param name="skipSpeed">跳过播放速度</param>
    public static void DoAnimation_heartbeat(this Transform mtrans, float duration, int skipTimes, float skipSpeed)
    {

    }

    /// <summary>
    /// 文本动画
    /// </summary>
    public static void TextJump(this Text mtext, float oldtext, float newText, float durtion, System.Action callback)
    {
        Sequence sequence = DOTween.Sequence();
        // Auto-kill on: DOTween disposes of the sequence once it completes.
        sequence.SetAutoKill(true);
        sequence.Append(DOTween.To(delegate (float value)
        {
            // Runs on every tween update, so the text follows the interpolated value after it
            // passes through TryParseExtension.GetFloat(value, 1).
            mtext.text = TryParseExtension.GetFloat(value, 1).ToString();
        }, oldtext, newText, durtion));
        sequence.OnComplete(() => callback?.Invoke());
    }
}
