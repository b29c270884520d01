/*
 * A balloon that rises under negative gravity and pops when it touches anything tagged Incisive,
 * by trigger or by collision. Popping plays a sound and destroys it, and its OnDestroy also
 * destroys the body its hinge joint is attached to.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    [Header("浮力")]
    public float buoyancy;
    private Rigidbody2D rigi;
    private HingeJoint2D joint;
    // Start is called before the first frame update
    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
        // The gravity scale is negative, so the body floats upward. Example: a buoyancy of 5 gives
        // -1.5.
        rigi.gravityScale = -(1 + buoyancy * 0.1f);
        joint = GetComponent<HingeJoint2D>();
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Incisive"))
        {
            AudioController.Play("po");
            Destroy(gameObject);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Incisive"))
        {
            AudioController.Play("po");
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Removing the balloon also removes whatever it holds through the hinge joint.
    /// </summary>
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
