using UnityEngine;

//检测和刺破物体
public class Incisive : MonoBehaviour
{
    
}
