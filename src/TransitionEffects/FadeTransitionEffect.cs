using System.Windows.Media.Effects;

namespace TransitionEffects
{
    /// <summary>
    /// Fade between slides, drawn by a compiled pixel shader loaded from the application's
    /// resources.
    /// </summary>
    public class FadeTransitionEffect : TransitionEffect
    {
        public FadeTransitionEffect()
        {
            PixelShader p2 = new PixelShader();
            // The .ps file must be included as a resource under this path, or the shader cannot be
            // loaded.
            p2.UriSource = Effects.Global.MakePackUri("Effects/CompiledEffects/FadeTransitionEffect.ps");
            PixelShader = p2;
        }
    }
}
