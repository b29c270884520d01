/*
 * While the left mouse button is held, each frame maps the cursor to a world point and appends it
 * to the end of this object's SpriteShape spline with a random height. A point is added only once
 * the cursor is more than the minimum distance from the last added point. After each append, the
 * point before the new one is smoothed, because it now has neighbours on both sides. lastPosition
 * keeps the last appended point between frames.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SimpleDraw : MonoBehaviour
{
    public float minimumDistance = 1;
    private Vector3 lastPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Gives a point continuous tangents scaled to a third of the shorter distance to its
    /// neighbours, whose indexes wrap around through NextIndex and PreviousIndex. Example:
    /// neighbours at distances 3 and 6 give a scale of 0.99. The tangents first computed from the
    /// directions are overwritten by CalculateTangents.
    /// </summary>
    private void Smoothen(SpriteShapeController sc, int pointIndex)
    {
        Vector3 position = sc.spline.GetPosition(pointIndex);
        Vector3 tangentB = sc.spline.GetPosition(SplineUtility.NextIndex(pointIndex, sc.spline.GetPointCount()));
        Vector3 tangentA = sc.spline.GetPosition(SplineUtility.PreviousIndex(pointIndex, sc.spline.GetPointCount()));

        Vector3 forward = gameObject.transform.forward;

        float scale = Mathf.Min((tangentB - position).magnitude, (tangentA - position).magnitude) * 0.33f;

        Vector3 leftTangent = (tangentA - position).normalized * scale;
        Vector3 rightTangent = (tangentB - position).normalized * scale;

        sc.spline.SetTangentMode(pointIndex, ShapeTangentMode.Continuous);
        SplineUtility.CalculateTangents(position, tangentA, tangentB, forward, scale, out rightTangent, out leftTangent);

        sc.spline.SetLeftTangent(pointIndex, leftTangent);
        sc.spline.SetRightTangent(pointIndex, rightTangent);

    }
    // Update is called once per frame
    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        // A z of 10 sets how far in front of the camera the screen point is projected into the
        // world.
        mousePosition.z = 10.0f;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

        float dis = Mathf.Abs((mousePosition - lastPosition).magnitude);

        // Values below 1 are clamped, so added points are always more than 1 unit apart.
        float minDis = (minimumDistance > 1) ? minimumDistance : 1;

        if (Input.GetMouseButton(0) && (dis > minDis))
        {
            var go = gameObject.GetComponent<SpriteShapeController>();
            var spline = go.spline;

            spline.InsertPointAt(spline.GetPointCount(), mousePosition);
            // This is the index of the point just appended, so numberOfPoints - 1 is the point
            // before it.
            int numberOfPoints = spline.GetPointCount() - 1;

            Smoothen(go, numberOfPoints - 1);

            var newHeight = UnityEngine.Random.Range(0.1f, 2.0f);
            spline.SetHeight(numberOfPoints, newHeight);

            lastPosition = mousePosition;
        }
    }
}
