// Replacement for Farseer Physics 3.5 over Aether.Physics2D: body and fixture factories (userData placed as Farseer did).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using AS = nkast.Aether.Physics2D.Collision.Shapes;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateBody(World world, Vector2 position = default(Vector2), float rotation = 0, object userData = null)
        {
            return new Body(world, position, rotation, userData);
        }

        public static Body CreateRectangle(World world, float width, float height, float density, object userData = null)
        {
            return CreateRectangle(world, width, height, density, Vector2.Zero, userData);
        }

        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position, object userData = null)
        {
            Body body = CreateBody(world, position, 0, userData);
            FixtureFactory.AttachRectangle(width, height, density, Vector2.Zero, body);
            return body;
        }

        public static Body CreateCircle(World world, float radius, float density, object userData = null)
        {
            Body body = CreateBody(world);
            body.CreateFixture(new CircleShape(radius, density)).UserData = userData;
            return body;
        }

        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density, object userData = null)
        {
            Body body = CreateBody(world);
            foreach (Vertices vertices in list)
                body.CreateFixture(new PolygonShape(vertices, density)).UserData = userData;
            return body;
        }
    }

    public static class FixtureFactory
    {
        public static Fixture AttachRectangle(float width, float height, float density, Vector2 offset, Body body, object userData = null)
        {
            var rectangle = nkast.Aether.Physics2D.Common.PolygonTools.CreateRectangle(width / 2, height / 2, offset, 0);
            Fixture fixture = body.CreateFixture(new PolygonShape(new Vertices(rectangle), density));
            fixture.UserData = userData;
            return fixture;
        }
    }
}
