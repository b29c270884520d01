// Stands in for the Unity engine: UnityEngine.U2D sprite shapes (a spline of stored points; nothing is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.U2D
{
    public enum ShapeTangentMode
    {
        Linear,
        Continuous,
        Broken
    }

    public class SpriteShapeController : MonoBehaviour
    {
        public Spline spline { get; private set; } = new Spline();

        internal override void Copied()
        {
            spline = spline.Copy();
        }
    }

    public class Spline
    {
        class Point
        {
            public Vector3 position;
            public Vector3 leftTangent;
            public Vector3 rightTangent;
            public ShapeTangentMode mode;
            public float height = 1;

            public Point Copy()
            {
                return (Point)MemberwiseClone();
            }
        }

        List<Point> points = new List<Point>();

        public int GetPointCount()
        {
            return points.Count;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index].position;
        }

        public void InsertPointAt(int index, Vector3 point)
        {
            // Any position is inserted, even one on top of a neighbour; Unity's Spline throws an
            // ArgumentException for a point too close to a neighbour.
            points.Insert(index, new Point { position = point });
        }

        public void SetTangentMode(int index, ShapeTangentMode mode)
        {
            points[index].mode = mode;
        }

        public void SetLeftTangent(int index, Vector3 tangent)
        {
            points[index].leftTangent = tangent;
        }

        public void SetRightTangent(int index, Vector3 tangent)
        {
            points[index].rightTangent = tangent;
        }

        public Vector3 GetLeftTangent(int index)
        {
            return points[index].leftTangent;
        }

        public Vector3 GetRightTangent(int index)
        {
            return points[index].rightTangent;
        }

        public void SetHeight(int index, float height)
        {
            points[index].height = height;
        }

        internal Spline Copy()
        {
            var copy = new Spline();
            copy.points = points.Select(p => p.Copy()).ToList();
            return copy;
        }
    }

    public static class SplineUtility
    {
        // Neighbours on a closed spline.
        public static int NextIndex(int index, int pointCount)
        {
            return (index + 1) % pointCount;
        }

        public static int PreviousIndex(int index, int pointCount)
        {
            return (index - 1 + pointCount) % pointCount;
        }

        // Continuous tangents: along prevPoint -> nextPoint in the plane normal to forward, of length scale.
        public static void CalculateTangents(Vector3 point, Vector3 prevPoint, Vector3 nextPoint, Vector3 forward, float scale, out Vector3 rightTangents, out Vector3 leftTangents)
        {
            Vector3 dir = nextPoint - prevPoint;
            dir = (dir - forward * Vector3.Dot(dir, forward)).normalized;
            rightTangents = dir * scale;
            leftTangents = -dir * scale;
        }
    }
}
