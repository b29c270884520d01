/*
 * Teleports bodies that enter this trigger by the fixed offset from this portal to the target. It
 * also rotates their velocity by the difference in z rotation plus 180 degrees. Colliders tagged
 * Body are ignored. A collider tagged Player moves its parent, and every limb's velocity is
 * rotated. Example: with both portals at rotation 0 the angle is 180, so a velocity of (3,0)
 * leaves as (-3,0).
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public Transform tager;
    public float add = 1.1f;
    private Vector3 dis;
    private float angle;
    // Start is called before the first frame update
    void Start()
    {
        dis = tager.position - transform.position;
        angle = tager.eulerAngles.z - transform.eulerAngles.z + 180;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Body")) 
        { 
            return; 
        }
        if (collision.CompareTag("Player"))
        {
            collision.transform.parent.transform.position += dis;
            foreach (var limb in collision.transform.parent.GetComponent<SparkMen>().limbs)
            {
                limb.GetComponent<Rigidbody2D>().velocity = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)) * limb.GetComponent<Rigidbody2D>().velocity; 
            }

        }
        else
        {
            collision.transform.position += dis;
            // The entering object must carry its own Rigidbody2D.
            collision.transform.GetComponent<Rigidbody2D>().velocity = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)) * collision.transform.GetComponent<Rigidbody2D>().velocity;
        }
        
    }

}
