/*
 * Sets the two surface effectors to opposite speeds and spins both wheels endlessly with DOTween.
 * Each wheel turns half a revolution every 1/|speed| seconds, clockwise when speed is positive and
 * counterclockwise otherwise. Example: a speed of 2 turns each wheel 180 degrees every 0.5
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Conveyor : MonoBehaviour
{
    [Header("传送速度")]
    public float speed;
    public Transform wheel1;
    public Transform wheel2;
    public SurfaceEffector2D surface1;
    public SurfaceEffector2D surface2;  
    // Start is called before the first frame update
    void Start()
    {
       surface1.speed = speed;
       surface2.speed = -speed;
        if (speed > 0)
        {
            wheel1.DORotate(new Vector3(0, 0, -180), 1 / Mathf.Abs(speed), RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            wheel2.DORotate(new Vector3(0, 0, -180), 1 / Mathf.Abs(speed), RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        }
        else
        {
            wheel1.DORotate(new Vector3(0, 0, 180), 1 / Mathf.Abs(speed), RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            wheel2.DORotate(new Vector3(0, 0, 180), 1 / Mathf.Abs(speed), RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        }
            
    }

    
}
