/*
 * DoDestory removes a tappable object: it tells the game manager a tap happened, plays a sound,
 * spawns a pooled effect that goes back to the pool after one second, and destroys the object. As
 * in Balloon, OnDestroy also destroys the body hanging from this object's hinge joint.
 */
using DG.Tweening;
using UnityEngine;

public class ClickDestory : MonoBehaviour
{
    // Start is called before the first frame update
    private HingeJoint2D joint;
    public DestoryType type;
    private Tween tween;
    void Start()
    {
        joint = GetComponent<HingeJoint2D>();
    }
    

    public void DoDestory()
    {
        Util.Singleton<MyGameManager>.Instance.ClickDestory();
        AudioController.Play("redClick");
        Transform effect = Util.Singleton<MyGameManager>.Instance.pool.Spawn("effect_sui", transform.position, Quaternion.Euler(-90, 0, 0));//生成物体
        Util.Singleton<MyGameManager>.Instance.pool.Despawn(effect, 1);//延时回收
        Destroy(gameObject);
    }
    public void OnDestroy()
    {
        if (joint != null)
        {
            if (joint.connectedBody != null)
            {
                Destroy(joint.connectedBody.gameObject);
            }
        }
    }
}
