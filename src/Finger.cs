/*
 * Moves this object back and forth between its local position at enable time and that position
 * plus offset, taking 0.5 seconds each way. Each tween starts the reverse move when it completes,
 * and disabling the object kills the current tween.
 */
using DG.Tweening;
using UnityEngine;

public class Finger : MonoBehaviour
{
    public Vector3 offset;
    private Tween move;
    private void OnEnable()
    {
        Move(transform.localPosition, transform.localPosition + offset);
    }
    private void OnDisable()
    {
        move.Kill();
    }
    private void Move(Vector3 from, Vector3 to)
    {
        // Passing true to SetUpdate makes the tween ignore Time.timeScale.
        move = transform.DOLocalMove(to, 0.5f).SetEase(Ease.Linear).SetUpdate(UpdateType.Normal, true).OnComplete(()=> { Move(to, from); });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
