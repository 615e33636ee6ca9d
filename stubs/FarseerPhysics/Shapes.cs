// Replacement for Farseer Physics 3.5 over Aether.Physics2D: shapes wrap Aether shapes.
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using AS = nkast.Aether.Physics2D.Collision.Shapes;

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType { Unknown = -1, Circle = 0, Edge = 1, Polygon = 2, Chain = 3, TypeCount = 4 }

    public class Shape
    {
        internal readonly AS.Shape S;
        internal Shape(AS.Shape shape) { S = shape; }

        internal static Shape Get(AS.Shape shape)
        {
            if (shape is AS.EdgeShape) return new EdgeShape((AS.EdgeShape)shape);
            if (shape is AS.CircleShape) return new CircleShape((AS.CircleShape)shape);
            // Only edge and circle shapes get their own wrapper, so a polygon comes back as a
            // plain Shape and PolygonShape.Clone gives no PolygonShape, unlike Farseer, where
            // Clone keeps the shape's type.
            return new Shape(shape);
        }

        public ShapeType ShapeType { get { return (ShapeType)S.ShapeType; } }
        public AS.MassData MassData { get { return S.MassData; } }
        public float Density { get { return S.Density; } set { S.Density = value; } }
        public Shape Clone() { return Get(S.Clone()); }
    }

    public class CircleShape : Shape
    {
        internal CircleShape(AS.CircleShape shape) : base(shape) { }
        public CircleShape(float radius, float density) : base(new AS.CircleShape(radius, density)) { }
    }

    public class PolygonShape : Shape
    {
        public PolygonShape(Vertices vertices, float density) : base(new AS.PolygonShape(vertices, density)) { }
    }

    public class EdgeShape : Shape
    {
        private AS.EdgeShape E { get { return (AS.EdgeShape)S; } }
        internal EdgeShape(AS.EdgeShape shape) : base(shape) { }
        public EdgeShape(Vector2 start, Vector2 end) : base(new AS.EdgeShape(start, end)) { }

        public void Set(Vector2 start, Vector2 end) { E.Set(start, end); }
        public bool HasVertex0 { get { return E.HasVertex0; } set { E.HasVertex0 = value; } }
        public bool HasVertex3 { get { return E.HasVertex3; } set { E.HasVertex3 = value; } }
        public Vector2 Vertex0 { get { return E.Vertex0; } set { E.Vertex0 = value; } }
        public Vector2 Vertex1 { get { return E.Vertex1; } }
        public Vector2 Vertex2 { get { return E.Vertex2; } }
        public Vector2 Vertex3 { get { return E.Vertex3; } set { E.Vertex3 = value; } }
    }
}
