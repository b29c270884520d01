/*
 * Switches this object's Rigidbody2D to dynamic on any collision.
 */
using UnityEngine;

//弹簧关闭器
public class SpringOff : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
