/*
 * Builds lists of points along an arc from one position toward another, for drawing with Debug
 * lines. ComputeTrajectory picks a launch angle from the distance and a launch speed from the
 * projectile-range formula. Trajectory then steps time forward, sampling positions until one lies
 * farther from the origin than the distance. ShowCurve joins consecutive points with lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurveToPoint : MonoBehaviour
{    
    public enum Axis
    {
        x,
        y
    }

    public static List<Vector3> ComputeTrajectory(Vector3 From, Vector3 To, float minAngle, float maxAngle, float precision = 1, int sign = 1, Axis axis = Axis.y)
    {
        float d = Vector3.Distance(To, From);

        // The angle moves from minAngle at 10 units to maxAngle at 30 units; Mathf.Lerp clamps, so
        // shorter or longer distances use the end values, and 20 units gives the midpoint.
        float angle = Mathf.Lerp(minAngle, maxAngle, (d - 10) / 20);
        // Rearranging the range formula d = v²·sin(2θ)/g gives v² = g·d/sin(2θ); with d = 20, θ =
        // 45° and gravity 9.81, this is 196.2, so the speed is about 14.0.
        float g = -Physics.gravity.y * Vector3.Distance(To, From) / Mathf.Sin(2 * angle * Mathf.Deg2Rad);
        List<Vector3> points = Trajectory(From, To, Mathf.Sqrt(g), Vector3.Distance(To, From), angle, precision, sign, axis);
        return points;
    }

    public static List<Vector3> Trajectory(Vector3 origin, Vector3 target, float force, float distance, float angle, float precision = 1, int sign = 1, Axis axis = Axis.y)
    {
        List<Vector3> points = new List<Vector3>();
        Vector3 pointPosition = Vector3.zero;
        float time = 0;

        Vector3 right = Vector3.Cross(target - origin, Vector3.up).normalized;
        Vector3 rotA;
        if (axis == Axis.x)
            rotA = sign * Vector3.up;
        else
            rotA = sign * right;
        
        // The launch direction is the straight line to the target rotated by angle about rotA,
        // which is the sideways axis by default or world up for Axis.x; sign flips the rotation.
        Vector3 d = Quaternion.AngleAxis(angle, rotA) * (target - origin).normalized;

        Debug.DrawRay(origin, Vector3.Cross((target - origin).normalized,Vector3.right),Color.green);
        Debug.DrawRay(origin, d,Color.cyan);
        d.Normalize();
        d *= force;

        points.Add(origin);

        // The loop stops after the first sample beyond distance, so the last point lies slightly
        // past the target range.
        while ((points[points.Count - 1] - origin).magnitude <= distance)
        {
            // precision scales the time step, so larger values give fewer, more widely spaced
            // points.
            time += Time.fixedDeltaTime * precision;
            Vector3 s = Vector3.Cross(target - origin, rotA).normalized;
            Debug.DrawRay(origin, s.normalized, Color.blue);
            // Acceleration points along s, perpendicular to both the target line and rotA, with a
            // fixed magnitude of 9.81 rather than Physics.gravity.
            pointPosition = origin + d * time + 0.5f * s.normalized * 9.81f * time * time;
            // With identical endpoints, the loop adds one sample and stops.
            if (target == origin)
            {
                points.Add(pointPosition);
                break;
            }
            else
            {
                points.Add(pointPosition);
            }
        }
        return points;
    }

    public static void ShowCurve(List<Vector3> points)
    {
        if (points.Count > 0)
        {
            Vector3 prevPoint = points[0];
            foreach (Vector3 point in points)
            {
                Debug.DrawLine(prevPoint, point,Color.blue);
                prevPoint = point;
            }
        }
    }
}
