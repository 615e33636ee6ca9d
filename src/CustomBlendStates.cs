using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// Shared instances are built once in the static constructor.
    /// </summary>
    public static class CustomBlendStates
    {
        public static BlendState Multiplicative { get; private set; }
        public static BlendState WriteToAlpha { get; private set; }
        public static BlendState MultiplyWithAlpha { get; private set; }

        static CustomBlendStates()
        {
            // Result = destination * source colour. For example, source 0.5 over backbuffer 0.8
            // gives 0.4, so white leaves the scene unchanged and black darkens it fully.
            Multiplicative = new BlendState()
            {
                // C = (A*B)

                // COLOR#A = "what r,g,b color is drawn (the texture, probably)"
                // ALPHA#A = "what alpha channel value is drawn (also from the texture)"

                ColorSourceBlend = Blend.Zero,
                AlphaSourceBlend = Blend.Zero,

                // COLOR#B = "the r,g,b color already in the backbuffer"
                // ALPHA#B = "the alpha already in the backbuffer"

                ColorDestinationBlend = Blend.SourceColor,
                AlphaDestinationBlend = Blend.SourceColor,

                /* COLOR = (COLOR#A*COLOR#B) */
                ColorBlendFunction = BlendFunction.Add,

                /* ALPHA = (ALPHA#A*ALPHA#B) */
                AlphaBlendFunction = BlendFunction.Add
            };
            // Only alpha reaches the backbuffer, and the colour channels stay untouched. Default
            // factors write the source alpha as-is.
            WriteToAlpha = new BlendState()
            {
                ColorWriteChannels = ColorWriteChannels.Alpha,
            };
            // Result = source * destination alpha + destination. For example, destination alpha
            // 0.5 and source 0.8 adds 0.4, so earlier alpha, such as one written with
            // WriteToAlpha, masks what is added.
            MultiplyWithAlpha = new BlendState
            {
                ColorDestinationBlend = Blend.One,
                AlphaDestinationBlend = Blend.One,

                ColorSourceBlend = Blend.DestinationAlpha,
                AlphaSourceBlend = Blend.DestinationAlpha
            };
        }
    }
}
