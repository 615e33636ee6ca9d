using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// The SpriteBatch every screen draws with. Its Begin takes the parameter names the callers use.
    /// </summary>
    public class spriteBatchInterface : SpriteBatch
    {
        public spriteBatchInterface(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        public new void Begin(SpriteSortMode SpriteSortMode = SpriteSortMode.Deferred, BlendState BlendState = null, SamplerState SamplerState = null,
            DepthStencilState DepthStencilState = null, RasterizerState RasterizerState = null, Effect Effect = null, Matrix? transformMatrix = null)
        {
            base.Begin(SpriteSortMode, BlendState, SamplerState, DepthStencilState, RasterizerState, Effect, transformMatrix);
        }
    }
}
