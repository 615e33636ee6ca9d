// Replacement for Farseer Physics 3.5 over Aether.Physics2D: settings, geometry tools, debug view.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using AC = nkast.Aether.Physics2D.Common;

namespace FarseerPhysics
{
    public static class Settings
    {
        public static int VelocityIterations = 8;
        public static int PositionIterations = 3;
    }

    [System.Flags]
    public enum DebugViewFlags
    {
        Shape = 1, Joint = 2, AABB = 4, Pair = 8, CenterOfMass = 16, DebugPanel = 32, ContactPoints = 64,
        ContactNormals = 128, PolygonPoints = 256, PerformanceGraph = 512, Controllers = 1024
    }
}

namespace FarseerPhysics.DebugView
{
    /// <summary>
    /// Only flags and content loading pass through here; Farseer's DebugViewXNA also renders the
    /// world through RenderDebugData, which this stub cannot do.
    /// </summary>
    public class DebugViewXNA
    {
        private readonly nkast.Aether.Physics2D.Diagnostics.DebugView _view;
        public DebugViewXNA(Dynamics.World world) { _view = new nkast.Aether.Physics2D.Diagnostics.DebugView(world.A); }
        public void AppendFlags(DebugViewFlags flags) { _view.AppendFlags((nkast.Aether.Physics2D.Diagnostics.DebugViewFlags)flags); }
        public void LoadContent(GraphicsDevice device, ContentManager content) { _view.LoadContent(device, content); }
    }
}

namespace FarseerPhysics.Common
{
    public class Vertices : AC.Vertices
    {
        public Vertices() { }
        public Vertices(IEnumerable<Vector2> vertices) : base(vertices) { }
    }

    public static class PolygonTools
    {
        public static Vertices CreatePolygon(uint[] data, int width, bool holeDetection)
        {
            return new Vertices(AC.PolygonTools.CreatePolygon(data, width, holeDetection));
        }
    }
}

namespace FarseerPhysics.Common.PolygonManipulation
{
    public static class SimplifyTools
    {
        public static Vertices ReduceByDistance(Vertices vertices, float distance)
        {
            return new Vertices(AC.PolygonManipulation.SimplifyTools.ReduceByDistance(vertices, distance));
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    public enum TriangulationAlgorithm { Earclip, Bayazit, Flipcode, Seidel, SeidelTrapezoids, Delauny }

    public static class Triangulate
    {
        public static List<Vertices> ConvexPartition(Vertices vertices, TriangulationAlgorithm algorithm, bool discardAndFixInvalid = true, float tolerance = 0.001f)
        {
            var list = new List<Vertices>();
            foreach (var part in AC.Decomposition.Triangulate.ConvexPartition(vertices, (AC.Decomposition.TriangulationAlgorithm)algorithm, discardAndFixInvalid, tolerance))
                list.Add(new Vertices(part));
            return list;
        }
    }
}
