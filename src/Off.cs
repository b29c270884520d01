/*
 * Any collider entering this trigger destroys the target object and then this switch itself.
 */
using UnityEngine;

//开关门
public class Off : MonoBehaviour
{
    public Transform tager;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(tager.gameObject);
        Destroy(gameObject);
    }

}
