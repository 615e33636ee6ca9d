using System.Collections.Generic;
using System.IO;
using System.Linq;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Linq;

namespace Zalvavo
{
    /// <summary>
    /// Reads body shapes made with Physics Body Editor. Points are given with the image width as 1
    /// and y pointing down; scale is the width of the body in sim units.
    /// </summary>
    public class BodyEditorLoader
    {
        private JObject _model;

        public BodyEditorLoader(string path)
        {
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(path)))
            {
                _model = JObject.Parse(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Adds the named body's polygons to body, turned by rotation and placed at -offset
        /// (display units) like the other tools, and returns the new fixtures.
        /// </summary>
        public List<Fixture> attachFixture(Body body, string name, float scale, float rotation, float density, Vector2 offset)
        {
            JToken rigidBody = _model["rigidBodies"].First(b => (string)b["name"] == name);
            Vector2 origin = new Vector2((float)rigidBody["origin"]["x"], (float)rigidBody["origin"]["y"]);
            Vector2 position = -ConvertUnits.ToSimUnits(offset);
            List<Fixture> fixtures = new List<Fixture>();
            foreach (JToken polygon in rigidBody["polygons"])
            {
                Vertices vertices = new Vertices(polygon.Select(p => (new Vector2((float)p["x"], (float)p["y"]) - origin) * scale));
                vertices.Rotate(rotation);
                vertices.Translate(ref position);
                fixtures.Add(body.CreateFixture(new PolygonShape(vertices, density)));
            }
            return fixtures;
        }
    }
}
