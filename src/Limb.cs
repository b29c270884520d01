/*
 * One body part of the ragdoll. It holds its Rigidbody2D and SpriteRenderer for SparkMen, and it
 * reports to the game manager whenever it enters a layer-4 trigger, the layer FloatWater treats as
 * water.
 */
using UnityEngine;

public class Limb : MonoBehaviour
{
    public Rigidbody2D rigidbody;
    // Start is called before the first frame update
    public SpriteRenderer sprite;
    void Start()
    {
        // The public rigidbody field is overwritten here at start.
        rigidbody = GetComponent<Rigidbody2D>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            Util.Singleton<MyGameManager>.Instance.FallInWater();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        
    }
}
