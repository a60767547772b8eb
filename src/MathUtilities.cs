using System.Runtime.CompilerServices;
using UnityEngine;

public static class MathUtilities
{

    public static float Snap(float val, float step)
    {
        // The int cast truncates toward zero: Snap(-7, 5) is -5, not -10.
        return ((int)(val / step)) * step;
    }

    /// <summary>
    /// Treats the points as an infinite line in XY; the hits can be outside the segment. t1 is the
    /// far root and t2 the near one along the line.
    /// </summary>
    public static bool LineCircleIntersection(Vector3 LineP1, Vector3 LineP2, Vector3 CircleCenter, float Radius, out Vector3 firstHit, out Vector3 secondHit)
    {
        firstHit = secondHit = Vector3.zero;

        Vector3 p1 = LineP1 - CircleCenter;
        Vector3 p2 = LineP2 - CircleCenter;

        // get paramaters
        Vector3 d = p2 - p1;

        float a = d.x * d.x + d.y * d.y;
        float b = 2 * (d.x * p1.x + d.y * p1.y);
        float c = p1.x * p1.x + p1.y * p1.y - Radius * Radius;

        // check discriminant
        float disc = b * b - 4 * a * c;

        // miss
        if (disc < 0)
            return false;

        // On a tangent only firstHit is set; secondHit stays at zero.
        if (Mathf.Approximately(0, disc))
        {
            // tangent

            float t = (-b) / (2 * a);
            firstHit = LineP1 + t * d;
            return true;
        }

        if (disc > 0)
        {
            // 2 hits, take the first one when flying the other way around
            // second hit is the first intersection

            float sqrt = Mathf.Sqrt(disc);

            float t1 = (-b + sqrt) / (2 * a);
            float t2 = (-b - sqrt) / (2 * a);

            firstHit = LineP1 + t1 * d;
            secondHit = LineP1 + t2 * d;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Normal in the XZ plane; the y parts of the inputs are ignored.
    /// </summary>
    public static Vector3 CalculateNormal(Vector3 left, Vector3 right)
    {
        Vector3 p1 = left;
        Vector3 p2 = right;

        float dx = p2.x - p1.x;
        float dz = p2.z - p1.z;

        // raw normal
        return (new Vector3(-dz, 0, dx)).normalized;
    }

    /// <summary>
    /// Radian difference in the XZ plane, not wrapped to [-π, π].
    /// </summary>
    public static float RadianAngle(Vector3 v1, Vector3 v2)
    {
        return Mathf.Atan2(v2.z, v2.x) - Mathf.Atan2(v1.z, v1.x);
    }

    public static bool DoCirclesIntersect(Vector3 c1Pos, float c1Radius, Vector3 c2Pos, float c2Radius)
    {
        c1Pos.z = 0;
        c2Pos.z = 0;

        return (c2Pos - c1Pos).sqrMagnitude <= (c1Radius+c2Radius) * (c1Radius + c2Radius);
    }

    /// <summary>
    /// Negative when the circles overlap; unlike DoCirclesIntersect, z is counted here.
    /// </summary>
    public static float DistanceBetweenCircles(Vector3 c1Pos, float c1Radius, Vector3 c2Pos, float c2Radius)
    {
        //Calculate the distance between the two points.
        return (c2Pos - c1Pos).magnitude - c1Radius - c2Radius;
    }

    public static bool IntersectCircleSegment(Vector2 c, float r, Vector2 p1, Vector2 p2)
    {

        // start to end of line segment
        Vector2 segment = p2 - p1;
        // start of line segment to center of circle
        Vector2 delta = c - p1;

        // find the t value of the closest point to the circle on the segment
        float t = Vector2.Dot(delta, segment) / Vector2.Dot(segment, segment);

        // clamp t from 0 to 1 to handle points outside the segment
        if (t < 0) t = 0;
        if (t > 1) t = 1;


        // closest point is on the segment, debug
        Vector2 closestPoint = p1 + t * segment;

        // get distance from closest point on segment to circle center
        Vector2 closestVec = c - closestPoint;

        // circle intersecs or not
        float distanceSqrt = Vector2.Dot(closestVec, closestVec);
        return distanceSqrt <= r*r;
    }

    public static Vector2 Perpendicular(Vector2 v)
    {
        return new Vector2(-v.y, v.x);
    }	

    /// <summary>
    /// 2D cross product: positive when b lies counter-clockwise of a.
    /// </summary>
    static public float perp_dot(Vector2 a, Vector2 b)
	{
		return (-a.y * b.x) + (a.x * b.y);
	}
	
		
	static int sign(float value)
	{
		return (value<0)?-1:(value>0)?1:0;
	}
	
	/// <summary>
	/// Returns -1, 0 or 1 for the turn direction from a→b to b→c.
	/// </summary>
	static public float LeftOrRight(Vector2 a, Vector2 b, Vector2 c)
	{
		Vector2 ab = b-a;
		Vector2 bc = c-b;
		
		return sign(MathUtilities.perp_dot(ab, bc));
	}

    static public float GetAngle(Vector2 up, Vector2 direction)
    {
        // Adds the direction's angle to the up angle minus 90° instead of subtracting it; results
        // are in radians and not wrapped.
        float start_angle = Mathf.Atan2(up.y, up.x)-Mathf.PI/2;
        float add = Mathf.Atan2(direction.y, direction.x);
        float dif = start_angle + add;
        return dif;
    }

    /// <summary>
    /// Turns clockwise-from-up degrees into counter-clockwise-from-+x; e.g. 0 becomes 90 and 90
    /// becomes 0.
    /// </summary>
    public static float DegreesToMathfSpace(float angle)
    {
        return -(angle-90);
    }

    public static float MathfSpaceToDegrees(float angle)
    {
        // Inverse of DegreesToMathfSpace, brought into [0,360) for angle inputs above -450.
        return (-angle+90+360) % 360;
    }

    /// <summary>
    /// Signed radians from v1 to v2, not wrapped; the result can reach ±2π.
    /// </summary>
    public static float AngleBetween(Vector2 v1, Vector2 v2)
    {
        float angle = Mathf.Atan2(v2.y, v2.x) - Mathf.Atan2(v1.y, v1.x);
        return angle;
    }

    public static Vector2 Rotate(Vector2 vector, Vector2 aroundPoint, float radians)
    {
        return new Vector2(
            (vector.x - aroundPoint.x) * Mathf.Cos(radians) - (vector.y - aroundPoint.y) * Mathf.Sin(radians) + aroundPoint.x, 
            (vector.y - aroundPoint.y) * Mathf.Cos(radians) + (vector.x - aroundPoint.x) * Mathf.Sin(radians) + aroundPoint.y);
    }
}
