/*
 * Makes a body float at a water surface. Entering a layer-4 trigger records the y of the point on
 * the water's bounds nearest the body and cuts its velocity to a fifth. While the body is in the
 * water, Update sets gravity by comparing its height with that level: 1 above, 0 when exactly
 * level, and -0.1 below, so the body bobs around it.
 */
using UnityEngine;

public class FloatWater : MonoBehaviour
{
    private Rigidbody2D rigi;
    public bool isIntoWater;
    private float waterY;
    // Start is called before the first frame update
    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
           
            isIntoWater = true;
            waterY = collision.bounds.ClosestPoint(transform.position).y;
            rigi.velocity = rigi.velocity * 0.2f;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            
            isIntoWater = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isIntoWater)
        {
            if (transform.position.y > waterY)
            {
                SetGravity(1f);
            }
            if (transform.position.y == waterY)
            {
                SetGravity(0);
                rigi.velocity = Vector2.zero;
            }
            if (transform.position.y < waterY)
            {
                SetGravity(-0.1f);
            }
        }
        
    }
    /// <summary>
    /// Acts only when the gravity scale really changes. Each change damps velocity to a tenth,
    /// which slows the bobbing. Example: a velocity of (0,-5) becomes (0,-0.5).
    /// </summary>
    private void SetGravity(float value)
    {
        if (rigi.gravityScale == value)
        {
            return;
        }
        rigi.gravityScale = value;
        rigi.velocity = rigi.velocity * 0.1f;
    }
}
