/*
 * If a shelter is set, the wind area starts off and the shelter gets a WindOff, so destroying the
 * shelter turns the wind on through OnWind. Without a shelter the wind is on from the start. The
 * wheel lun spins endlessly, half a turn every 0.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Wind : MonoBehaviour
{
    [Header("风力")]
    public float force;
    [Header("遮挡物")]
    public GameObject shelter;
    public AreaEffector2D buoyancy;
    public Transform lun;
    // Start is called before the first frame update
   
    void Start()
    {
        if (shelter != null)
        {
            buoyancy.forceMagnitude = 0;
            shelter.AddComponent<WindOff>().wind=this;
            buoyancy.gameObject.SetActive(false);
        }
        else
        {
            OnWind();
        }
        lun.DORotate(new Vector3(0, 0, 180),0.5f, RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);

    }
    public void OnWind()
    {
        buoyancy.gameObject.SetActive(true);
        buoyancy.forceMagnitude = force;
    }
}
