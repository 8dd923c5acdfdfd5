/*
 * Builds a transition effect whose pixel shader is loaded from the URI that MakePackUri builds for
 * Effects/CompiledEffects/FadeTransitionEffect.ps.
 */
using System.Windows.Media.Effects;

namespace TransitionEffects
{
    public class FadeTransitionEffect : TransitionEffect
    {
        public FadeTransitionEffect()
        {
            PixelShader Shader = new PixelShader();
            Shader.UriSource = Effects.Global.MakePackUri("Effects/CompiledEffects/FadeTransitionEffect.ps");
            PixelShader = Shader;
        }
    }
}
