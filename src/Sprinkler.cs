/*
 * At start, walks the interior points of this object's SpriteShape spline, skipping the first and
 * last. At each one it spawns a copy of m_Prefab with a chance set by m_RandomFactor. When
 * m_UseNormals is set, the copy is rotated using the directions toward the two neighbouring
 * points.
 */
using UnityEngine;
using UnityEngine.U2D;

public class Sprinkler : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject m_Prefab;
    public bool m_UseNormals;
    public float m_RandomFactor = 10.0f;
    /// <summary>
    /// Returns the signed angle in degrees from a to b in the XY plane, built from the 2D cross
    /// product and the dot product. Counterclockwise is positive, and the range is -180 to 180.
    /// </summary>
    private float Angle(Vector3 a, Vector3 b)
    {
        float dot = Vector3.Dot(a, b);
        float sin = a.x * b.y - b.x * a.y;
        float rad = Mathf.Atan2(sin, dot);
        return rad * Mathf.Rad2Deg;
    }
    void Start()
    {
        var spline = GetComponent<SpriteShapeController>().spline;
        for (int i = 1; i < spline.GetPointCount() - 1; i++)
        {
            // Integer Random.Range(0, 100) yields 0 to 99, so the default of 10 passes only for 91
            // to 99, nine times in a hundred.
            if (Random.Range(0, 100) > 100 - m_RandomFactor)
            {
                var gameObject = Instantiate(m_Prefab);
                gameObject.transform.position = spline.GetPosition(i);
                if (m_UseNormals)
                {
                    var dir1 = Vector3.Normalize(-spline.GetPosition(i) + spline.GetPosition(i - 1));
                    var dir2 = Vector3.Normalize(-spline.GetPosition(i) + spline.GetPosition(i + 1));
                    var angle1 = Angle(Vector3.up, dir1);
                    var angle2 = Angle(dir1, dir2);
                    // Starts from the angle of the edge toward the previous point, measured from
                    // up, and adds half the turn between the two edges. A positive turn flips the
                    // result by 180 degrees.
                    float angleFinal = angle1 + angle2 * 0.5f;
                    if (angle2 > 0)
                    {
                        angleFinal = 180 + angleFinal;
                    }
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, angleFinal);
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
