/*
 * Sets up a generator tool that draws a looping clip and takes its fixtures from the base shape.
 * Its fixtures are filtered so they stay clear of other Cat1 fixtures. ToolUpdate adds nothing
 * beyond the base.
 */
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo.Weapons
{
    public class GameGenerator : GameTool
    {
        const float MAXLIFE = 100f;

        public GameGenerator(World world, Directs direct, ExplosionManager explosionManager) :
            base(world, direct, explosionManager)
        {

        }

        public override void Initialization()
        {
            _animation = new Clip("Generator", Art.Game_Generator, 10, 3, new Vector2(1f, 1f), 2, 0, 9, WrapModel.Loop);
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            base.CreateFixtureFromTexture(body, offset);
            // The mask excludes Cat1, so these fixtures never collide with any Cat1 fixture,
            // whatever that fixture's own mask is. UserData holds this tool, so a fixture found in
            // a contact or query leads back to it.
            foreach (Fixture fixture in _fixtures)
            {
                fixture.UserData = this;
                fixture.CollisionCategories = Category.Cat1;
                fixture.CollidesWith = Category.All & ~Category.Cat1;
            }
        }


        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }


    }

}
