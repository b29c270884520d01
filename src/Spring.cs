/*
 * Sets the SpringJoint2D on top to use lenght as its distance and force as its frequency. When
 * isTighten is set, rig becomes kinematic and top gets a SpringOff, which makes top's body dynamic
 * on its first collision. Each frame that top moves, the spring image is stretched to fill the
 * vertical gap between top and bas.
 */
using UnityEngine;

//弹簧
public class Spring : MonoBehaviour
{
    [Header("是否绷紧")]
    public bool isTighten;
    [Header("弹力")]
    public float force=2;
    [Header("弹簧长度")]
    public float lenght=1;
    public Rigidbody2D rig;
    public Transform imgSpring;
    public Transform top;
    public Transform bas;
    SpringJoint2D joint;
    // Start is called before the first frame update
    private Vector3 topPos;
    void Start()
    {
        joint = top.GetComponent<SpringJoint2D>();
        joint.distance = lenght;
        joint.frequency = force;
        if (isTighten)
        {
            rig.bodyType = RigidbodyType2D.Kinematic;
            top.gameObject.AddComponent<SpringOff>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Recalculates only when top's local position has changed since the last check.
        if (topPos != top.localPosition)
        {
            topPos = top.localPosition;
            //获取两端物体间距离
            float dis = top.localPosition.y - bas.localPosition.y;
            //设置图片相同距离

            imgSpring.localPosition = new Vector3(imgSpring.localPosition.x, dis / 2, imgSpring.localPosition.z);
            // Example: a gap of 2 centres the image at y 1 and scales it to 0.7 on x.
            imgSpring.localScale = new Vector3(0.35f * dis, 0.5f, 1);
        }

    }
}
