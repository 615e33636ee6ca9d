/*
 * Builds static Farseer terrain bodies from vertex lists and adjusts contacts against them during
 * the physics step. GenerateBodies turns a closed outline into a compound polygon body, and
 * GenerateEdgeBodies turns an open vertex chain into one body of chained edge fixtures; both put
 * their bodies in Category.Cat6. The constructor hooks PreSolve and PostSolve into the world's
 * ContactManager, so every contact in that world passes through them. PreSolve pushes Cat1 and
 * Cat7 bodies off a Cat6 edge when their center lies behind it, and PostSolve pushes the bodies
 * stored in the ProblemContact list when a matching contact carries a large normal impulse.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// Record that PostSolve matches against: C is compared by reference with the solved contact, V
    /// with the direction of the solver normal, and B is the body that receives the push-back
    /// impulse.
    /// </summary>
    public class ProblemContact
    {
        public Contact C;
        public Vector2 V;
        public Body B;
        public ProblemContact(Contact c, Vector2 vec, Body b)
        {
            C = c;
            V = vec;
            B = b;
        }
    }

    /// <summary>
    /// 持有开放式世界
    /// </summary>
    public class Tiled
    {

        #region
        int _count;

        int[] _bodyID = new int[205];
        List<ProblemContact> _pc = new List<ProblemContact>();

        World _world;
        public Tiled(World world)
        {
            _world = world;
            // From here on the handlers run for every contact in the world, not only for bodies
            // this class created; PreSolve filters on Cat6 itself.
            world.ContactManager.PreSolve += PreSolve;
            world.ContactManager.PostSolve += PostSolve;
        }

        public void GenerateBodies(World world, Vector2 position, List<Vector2> vertices)
        {
            Body b;

            Vertices newVertices = new Vertices(vertices);

            // Negating the centroid and translating by it moves the outline so its centroid sits
            // at the origin; the body position is set back to the original centroid at the end, so
            // the shape keeps its place in the world.
            Vector2 centroid = -newVertices.GetCentroid();
            newVertices.Translate(ref centroid);


            // ReduceByDistance drops vertices closer than 4 units to a neighbour, then the outline
            // is cut into convex pieces with the Bayazit algorithm, since each polygon fixture
            // must be convex.
            List<Vertices> vertList = FarseerPhysics.Common.Decomposition.Triangulate.ConvexPartition(FarseerPhysics.Common.PolygonManipulation.SimplifyTools.ReduceByDistance(newVertices, 4),
                FarseerPhysics.Common.Decomposition.TriangulationAlgorithm.Bayazit, true, 0.001f);

            // The pieces are still in display units; scaling both axes by ToSimUnits(1) converts
            // them to simulation units.
            Vector2 currentSize = new Vector2(ConvertUnits.ToSimUnits(1));
            foreach (var vertex in vertList)
            {
                vertex.Scale(ref currentSize);
            }

            // Density 1 is passed, but the body is static, so it does not move under any force.
            b = BodyFactory.CreateCompoundPolygon(world, vertList, 1, BodyType.Static);

            // Cat6 is the category PreSolve looks for to recognise the terrain side of a contact.
            b.CollisionCategories = Category.Cat6;
            b.CollidesWith = Category.All;
            b.UserData = Category.All;

            b.BodyType = BodyType.Static;
            // centroid holds the negated centroid, so -centroid is the outline's original center,
            // converted here to simulation units.
            b.Position = ConvertUnits.ToSimUnits(-centroid);
        }

        private Vector2 NextVertex(int index, int count, List<Vector2> vertices)
        {
            // Wraps past the end: with 5 vertices, index 3 and count 2 give (3 + 2) % 5 = 0, the
            // first vertex.
            return vertices[(index + count) % vertices.Count];
        }

        private Vector2 PrevVertex(int index, int count, List<Vector2> vertices)
        {
            // Adding Count before the modulo keeps the index non-negative while count is at most
            // Count: index 0, count 1, Count 5 gives (0 - 1 + 5) % 5 = 4, the last vertex.
            return vertices[(index - count + vertices.Count) % vertices.Count];
        }

        public void GenerateEdgeBodies(Vector2 position, List<Vector2> vertices, float friction)
        {
            Fixture currentSegment;
            List<Vector2> vertList = new List<Vector2>();
            for (int i = 0; i < vertices.Count; i++)
            {
                // The first three input vertices are always kept; each later one is kept only when
                // its Distantce from the input vertex before it exceeds ToSimUnits(10). At least
                // three input vertices are needed, since vertList[2] is read below.
                if (vertList.Count > 2)
                {
                    if (vertices[i].Distantce(vertices[i - 1]) > ConvertUnits.ToSimUnits(10))
                    {
                        vertList.Add(ConvertUnits.ToSimUnits(vertices[i]));
                    }
                }
                else
                {
                    vertList.Add(ConvertUnits.ToSimUnits(vertices[i]));
                }
            }


            Body body = BodyFactory.CreateBody(_world);
            // The first segment runs from vertex 0 to vertex 1 and has no Vertex0; Vertex3 is the
            // next chain vertex, a ghost vertex Farseer uses to smooth collisions across the joint
            // between neighbouring edges.
            EdgeShape edgeShape = new EdgeShape(vertList[0], vertList[1]);
            edgeShape.HasVertex3 = true;
            edgeShape.Vertex3 = vertList[2];


            currentSegment = body.CreateFixture(edgeShape);
            // Segments whose ends differ in X get double the given friction; vertical segments get
            // none, so bodies slide freely along walls.
            if (vertList[0].X != vertList[1].X)
            {
                currentSegment.Friction = friction * 2;
            }
            else
            {
                currentSegment.Friction = 0;
            }

            // Builds the remaining segments (i, i + 1) for i from 1 to Count - 2, so the chain
            // stays open with no segment back to vertex 0. Example with 4 vertices: after segment
            // 0-1 the loop makes 1-2 and 2-3.
            for (int i = 1; i < vertList.Count - 1; ++i)
            {
                Vector2 prevVertex = PrevVertex(i, 1, vertList);
                Vector2 vertex = vertList[i];
                Vector2 nextVertex = NextVertex(i, 1, vertList);
                Vector2 next2Vertex = NextVertex(i, 2, vertList);
                // The same EdgeShape instance is reset for each segment, so its ghost vertex flags
                // carry over from the previous fixture unless they are set again.
                edgeShape.Set(vertex, nextVertex);
                edgeShape.HasVertex0 = true;
                edgeShape.Vertex0 = prevVertex;
                // On the last segment NextVertex(i, 2) would wrap to vertex 0 of this open chain,
                // so Vertex3 is not assigned and keeps the value set for the previous segment.
                if (i != vertList.Count - 2)
                {
                    edgeShape.HasVertex3 = true;
                    edgeShape.Vertex3 = next2Vertex;
                }
                currentSegment = body.CreateFixture(edgeShape);
                if (vertex.X != nextVertex.X)
                {
                    currentSegment.Friction = friction * 2;
                }
                else
                {
                    currentSegment.Friction = 0;
                }
            }
            // Category, UserData and static type are set the same way as in GenerateBodies.
            body.CollisionCategories = Category.Cat6;
            body.CollidesWith = Category.All;
            body.UserData = Category.All;
            body.BodyType = BodyType.Static;
        }

        public void ResetPC()
        {
            // Empties the list PostSolve scans; until this is called its entries keep being
            // checked against every solved contact.
            _pc.Clear();
        }

        /// <summary>
        /// Returns true in every case; the normal, edge and perpendicular it derives are local
        /// values that do not change the result.
        /// </summary>
        public bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            FarseerPhysics.Common.FixedArray2<Vector2> _points;
            Vector2 normal = Vector2.Zero;
            contact.GetWorldManifold(out normal, out _points);


            Vector2 facing = Vector2.Zero;


            EdgeShape edge = new EdgeShape(Vector2.Zero, Vector2.Zero);
            if (contact.FixtureA == f1)
            {
                if (contact.FixtureA.Shape.ShapeType == ShapeType.Edge)
                {
                    edge = (EdgeShape)contact.FixtureA.Shape;
                    Vector2 collisionDir = contact.FixtureB.Shape.MassData.Centroid;
                }
            }
            else
            {
                if (contact.FixtureB.Shape.ShapeType == ShapeType.Edge)
                {
                    edge = (EdgeShape)contact.FixtureB.Shape;
                    Vector2 collisionDir = contact.FixtureA.Shape.MassData.Centroid;
                }
            }

            Vector2 edgeDir = new Vector2(edge.Vertex2.Y - edge.Vertex1.Y, -(edge.Vertex2.X - edge.Vertex1.X));
            return true;
        }

        public void PreSolve(Contact contact, ref Manifold oldManifold)
        {
            // Only contacts with one side in Cat6 are handled; the Cat6 fixture's shape is cast to
            // EdgeShape, so that fixture must be an edge.
            if (contact.FixtureA.CollisionCategories == Category.Cat6 || contact.FixtureB.CollisionCategories == Category.Cat6)
            {
                FarseerPhysics.Common.FixedArray2<Vector2> _points;
                Vector2 normal = Vector2.Zero;
                contact.GetWorldManifold(out normal, out _points);

                if (contact.FixtureA.CollisionCategories == Category.Cat6)
                {
                    //铁丝网不会感受到robot
                    Body body1 = contact.FixtureB.Body;
                    EdgeShape edge1 = (EdgeShape)contact.FixtureA.Shape;
                    // a1 and a2 run from the other body's world center to the two edge end points.
                    Vector2 a1 = body1.WorldCenter - edge1.Vertex1;
                    Vector2 a2 = body1.WorldCenter - edge1.Vertex2;

                    // A center within 0.05 of either end point is skipped, leaving the contact
                    // untouched near edge joints.
                    if (a1.Length() < 0.05f || a2.Length() < 0.05f)
                    {
                        return;
                    }

                    float a = Vector2.Dot(a1, normal);
                    float b = Vector2.Dot(a2, normal);
                    // Both dot products are negative when the center lies behind both end points
                    // along the manifold normal; only then is the body pushed and the normal
                    // flipped.
                    if (a < 0 && b < 0)
                    {
                        if (contact.FixtureB.CollisionCategories == Category.Cat1 || contact.FixtureB.CollisionCategories == Category.Cat7)
                        {
                            // t divides the cross product of a1 and the edge vector by the edge
                            // length, which for the usual 2D cross product is the center's
                            // distance from the edge line. Example: edge (0,0)-(2,0), center
                            // (1,-0.1): |1*0 - (-0.1)*2| / 2 = 0.1, inside the 0.05 to 0.15 band,
                            // so the body gets an impulse of 6 against the normal.
                            float t = (float)System.Math.Abs(a1.CrossProduct(edge1.Vertex2 - edge1.Vertex1) / (edge1.Vertex2 - edge1.Vertex1).Length());
                            if (t <= 0.15f && t > 0.05f)
                            {
                                body1.ApplyLinearImpulse(-normal * 6);
                            }
                            else if (t <= 0.05)
                            {
                                // Within 0.05 of the line, the Cat1 or Cat7 fixture's UserData
                                // must be a Weapons.GameTool; a tool with Life above 0 has it set
                                // to 0 and gets the smaller impulse of 3, and one already at 0
                                // gets 6.
                                Weapons.GameTool gameTool = (Weapons.GameTool)contact.FixtureB.UserData;
                                if (gameTool.Life > 0)
                                {
                                    gameTool.Life = 0;
                                    body1.ApplyLinearImpulse(-normal * 3);
                                }
                                else
                                {
                                    body1.ApplyLinearImpulse(-normal * 6);
                                }
                            }
                        }

                        // Runs for any category once the center is behind the edge, reversing the
                        // local normal the solver uses for this contact in this step.
                        contact.Manifold.LocalNormal = -contact.Manifold.LocalNormal;
                    }
                }
                else if (contact.FixtureB.CollisionCategories == Category.Cat6)
                {
                    //铁丝网不会感受到robot
                    Body body1 = contact.FixtureA.Body;
                    EdgeShape edge1 = (EdgeShape)contact.FixtureB.Shape;
                    Vector2 a1 = body1.WorldCenter - edge1.Vertex1;
                    Vector2 a2 = body1.WorldCenter - edge1.Vertex2;
                    float a = Vector2.Dot(a1, normal);
                    float b = Vector2.Dot(a2, normal);
                    // Same test as the branch above with A and B swapped, except the early return
                    // comes after the dot products.
                    if (a1.Length() < 0.05f || a2.Length() < 0.05f)
                    {
                        return;
                    }

                    if (a < 0 && b < 0)
                    {
                        if (contact.FixtureA.CollisionCategories == Category.Cat1 || contact.FixtureA.CollisionCategories == Category.Cat7)
                        {
                            float t = (float)System.Math.Abs(a1.CrossProduct(edge1.Vertex2 - edge1.Vertex1) / (edge1.Vertex2 - edge1.Vertex1).Length());
                            // Here any t up to 0.25 takes the GameTool path; there is no separate
                            // 0.05 to 0.15 band.
                            if (t <= 0.25f)
                            {
                                Weapons.GameTool gameTool = (Weapons.GameTool)contact.FixtureA.UserData;
                                if (gameTool.Life > 0)
                                {
                                    gameTool.Life = 0;
                                    body1.ApplyLinearImpulse(-normal * 3);
                                }
                                else
                                {
                                    body1.ApplyLinearImpulse(-normal * 6);
                                }
                            }
                        }

                        contact.Manifold.LocalNormal = -contact.Manifold.LocalNormal;
                    }
                }

            }
        }

        public void PostSolve(Contact contact, ContactVelocityConstraint impulse)
        {
            foreach (ProblemContact pc in _pc)
            {
                // An entry applies only when its stored contact is the one just solved and its V
                // has a positive dot product with the solver normal, so it points within 90
                // degrees of it.
                if (pc.C == contact && Vector2.Dot(impulse.normal, pc.V) > 0)
                {
                    float actualimpact = 0;
                    int pointCount = contact.Manifold.PointCount;

                    for (int j = 0; j < pointCount; ++j)
                    {
                        // Keeps the largest normal impulse over the manifold's points. Example:
                        // impulses 4 and 12 give 12, which exceeds 10, so pc.B gets -normal * 36.
                        actualimpact = System.Math.Max(actualimpact, impulse.points[j].normalImpulse);
                    }
                    if (actualimpact > 10)
                    {
                        pc.B.ApplyLinearImpulse(-impulse.normal * actualimpact * 3);
                    }
                }
            }
        }

        public void AfterCollision(Fixture fixtureA, Fixture fixtureB, Contact contact, ContactVelocityConstraint impulse)
        {
            // Acts only when fixtureB is Cat1, then reads the world normal the same way PreSolve
            // does.
            if (fixtureB.CollisionCategories == Category.Cat1)
            {
                FarseerPhysics.Common.FixedArray2<Vector2> _points;
                Vector2 normal = Vector2.Zero;
                contact.GetWorldManifold(out normal, out _points);

                if (contact.FixtureA.CollisionCategories == Category.Cat6)
                {
                    //铁丝网不会感受到robot
                    Body body1 = contact.FixtureB.Body;

                    // A speed of 0.01 or less is treated as zero before it is projected onto the
                    // normal.
                    Vector2 robotVel = body1.LinearVelocity.Length() > 0.01 ? body1.LinearVelocity : Vector2.Zero;


                    float forwardness = Vector2.Dot(robotVel, normal);

                    if (forwardness > 0)
                    {
                        int pointCount = contact.Manifold.PointCount;
                        for (int i = 0; i < pointCount; ++i)
                        {
                        }


                        return;
                    }

                }
                else if (contact.FixtureB.CollisionCategories == Category.Cat6)
                {
                    Body body1 = contact.FixtureA.Body;

                    float forwardness = Vector2.Dot(body1.LinearVelocity, normal);
                    if (forwardness > 0)
                    {
                        int pointCount = contact.Manifold.PointCount;
                        for (int i = 0; i < pointCount; ++i)
                        {
                        }
                    }
                }
            }

        }
        #endregion
    }
}
