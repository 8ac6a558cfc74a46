// Stand-in for FlatRedBall's shapes: circles and the rotated rectangles that Polygon.CreateRectangle
// makes, with real overlap tests and bounces, and the shape manager's list.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FlatRedBall.Math.Geometry
{
    /// <summary>
    /// Empty here: FlatRedBall's AxisAlignedRectangle has a size and collision methods, none of
    /// which this stub gives.
    /// </summary>
    public class AxisAlignedRectangle : PositionedObject
    {
    }

    public class Polygon : PositionedObject
    {
        private Vector2[] points;

        public static Polygon CreateRectangle(float scaleX, float scaleY)
        {
            var polygon = new Polygon();
            polygon.points = new[]
            {
                new Vector2(-scaleX, scaleY), new Vector2(scaleX, scaleY),
                new Vector2(scaleX, -scaleY), new Vector2(-scaleX, -scaleY)
            };
            return polygon;
        }

        internal Vector2[] WorldPoints()
        {
            UpdateDependencies();
            Matrix turn = Matrix.CreateRotationZ(RotationZ);
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++)
                world[i] = new Vector2(X, Y) + Vector2.Transform(points[i], turn);
            return world;
        }
    }

    public class Circle : PositionedObject
    {
        public float Radius { get; set; }

        public bool CollideAgainst(Polygon polygon)
        {
            return Overlap(polygon, out _, out _);
        }

        public bool CollideAgainstBounce(Circle other, float thisMass, float otherMass, float elasticity)
        {
            UpdateDependencies();
            other.UpdateDependencies();
            Vector2 between = new Vector2(X - other.X, Y - other.Y);
            float distance = between.Length();
            float depth = Radius + other.Radius - distance;
            if (depth <= 0)
                return false;
            Vector2 normal = distance > 0 ? between / distance : Vector2.UnitX;
            Bounce(other, normal, depth, thisMass, otherMass, elasticity);
            return true;
        }

        public bool CollideAgainstBounce(Polygon polygon, float thisMass, float otherMass, float elasticity)
        {
            if (!Overlap(polygon, out Vector2 normal, out float depth))
                return false;
            Bounce(polygon, normal, depth, thisMass, otherMass, elasticity);
            return true;
        }

        /// <summary>
        /// Whether the circle overlaps the polygon; normal points from the polygon towards the circle
        /// and depth is how far the circle must move along it to stand clear.
        /// </summary>
        private bool Overlap(Polygon polygon, out Vector2 normal, out float depth)
        {
            UpdateDependencies();
            Vector2 center = new Vector2(X, Y);
            Vector2[] points = polygon.WorldPoints();
            Vector2 closest = center;
            float closestDistance = float.MaxValue;
            bool inside = true;
            float side = 0;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 a = points[i];
                Vector2 b = points[(i + 1) % points.Length];
                Vector2 edge = b - a;
                float cross = edge.X * (center.Y - a.Y) - edge.Y * (center.X - a.X);
                if (side == 0)
                    side = System.Math.Sign(cross);
                else if (cross != 0 && System.Math.Sign(cross) != side)
                    inside = false;
                float along = MathHelper.Clamp(Vector2.Dot(center - a, edge) / edge.LengthSquared(), 0, 1);
                Vector2 onEdge = a + edge * along;
                float distance = Vector2.Distance(center, onEdge);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = onEdge;
                }
            }

            Vector2 away = center - closest;
            normal = closestDistance > 0 ? away / closestDistance : Vector2.UnitY;
            if (inside)
            {
                normal = -normal;
                depth = Radius + closestDistance;
                return true;
            }
            depth = Radius - closestDistance;
            return depth > 0;
        }

        /// <summary>
        /// Moves the two apart and turns their velocities along the normal; each side takes the
        /// other's share of the mass, so a side of mass 0 does all the moving.
        /// </summary>
        private void Bounce(PositionedObject other, Vector2 normal, float depth, float thisMass, float otherMass, float elasticity)
        {
            PositionedObject thisTop = TopParent;
            PositionedObject otherTop = other.TopParent;
            float total = thisMass + otherMass;
            float thisShare = total == 0 ? .5f : otherMass / total;
            float otherShare = total == 0 ? .5f : thisMass / total;
            Vector3 normal3 = new Vector3(normal, 0);

            thisTop.Position += normal3 * depth * thisShare;
            otherTop.Position -= normal3 * depth * otherShare;

            float approach = Vector3.Dot(thisTop.Velocity - otherTop.Velocity, normal3);
            if (approach < 0)
            {
                float impulse = -(1 + elasticity) * approach;
                thisTop.Velocity += normal3 * impulse * thisShare;
                otherTop.Velocity -= normal3 * impulse * otherShare;
            }
        }
    }

    public static class ShapeManager
    {
        internal static readonly List<PositionedObject> Shapes = new List<PositionedObject>();

        public static void AddPolygon(Polygon polygon)
        {
            Shapes.Add(polygon);
        }

        public static void Remove(Circle circle)
        {
            Shapes.Remove(circle);
        }

        public static void Remove(Polygon polygon)
        {
            Shapes.Remove(polygon);
        }
    }
}
