/*
 * Start and Update are empty, so the component adds no behaviour.
 */
using UnityEngine;

public class Swing : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
