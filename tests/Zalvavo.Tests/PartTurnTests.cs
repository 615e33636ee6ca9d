using Xunit;
using Zalvavo.Weapons;

namespace Zalvavo.Tests
{
    public class PartTurnTests
    {
        /// <summary>
        /// A cart facing Right takes a part on its middle box from above; turned, the box and the
        /// side it takes the part on turn with it (the sides are the bits of Directs).
        /// </summary>
        [Theory]
        [InlineData(Directs.Right, 3, 1, 1, 0, Directs.Up)]
        [InlineData(Directs.Down, 1, 3, 0, 1, Directs.Right)]
        [InlineData(Directs.Left, 3, 1, 1, 0, Directs.Down)]
        [InlineData(Directs.Up, 1, 3, 0, 1, Directs.Left)]
        public void CartTakesAPartOnItsTurnedSide(Directs facing, int width, int height, int x, int y, Directs side)
        {
            CollagingTool cart = new CollagingToolFactory().Produce(AllTools.Cart, facing);

            Assert.Equal(width, cart.BoxNumOfWidth);
            Assert.Equal(height, cart.BoxNumOfHeight);
            Assert.Equal(new[] { side }, cart.ShapeBoxes[x, y].BeConnectedDirect);
        }
    }
}
