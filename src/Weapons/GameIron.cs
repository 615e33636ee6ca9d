/*
 * Sets up an iron tool that only draws a looping clip and takes its fixtures from the base shape.
 * Its update logic comes entirely from the base.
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
    public class GameIron : GameTool
    {
        public GameIron(World world, Directs direct, ExplosionManager explosionManager) :
            base(world, direct, explosionManager)
        {

        }

        public override void Initialization()
        {
            _animation = new Clip("Iron", Art.Game_Iron, 8, 3, new Vector2(0.9f, 0.9f), 2, 0, 7, WrapModel.Loop);
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            base.CreateFixtureFromTexture(body, offset);
            // Excluding Cat1 from the mask keeps these fixtures from colliding with any Cat1
            // fixture, whatever that fixture's own mask is. UserData points each fixture back at
            // this tool.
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
