/*
 * Holds a private Rigidbody2D field and empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

//基础交互类
public class BaseInteraction : MonoBehaviour
{
    private Rigidbody2D rigibody;

    // Start is called before the first frame update
    void Start()
    {   
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
