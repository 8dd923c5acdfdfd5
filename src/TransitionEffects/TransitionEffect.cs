/*
 * Base for the pixel-shader transitions: it exposes two brush inputs and a progress number as
 * dependency properties, each wired to a shader register. It sets no PixelShader itself, so each
 * derived transition supplies its own, and animating Progress drives the shader.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace TransitionEffects
{
    /// <summary>
    /// Base of the shader transitions: the shader samples OldImage (s0) and NewImage (s1) and
    /// reads Progress from constant register c0.
    /// </summary>
    public abstract class TransitionEffect : ShaderEffect
    {
        public static readonly DependencyProperty OldImageProperty =
            RegisterPixelShaderSamplerProperty("OldImage", typeof(TransitionEffect), 0);

        public static readonly DependencyProperty NewImageProperty =
            RegisterPixelShaderSamplerProperty("NewImage", typeof(TransitionEffect), 1);

        /// <summary>
        /// Progress starts at 0.0, and PixelShaderConstantCallback(0) copies each later change into
        /// register c0.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(TransitionEffect),
            new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));

        /// <summary>
        /// The register callbacks only fire when a value changes, so these calls push the defaults
        /// into the shader at construction; without them the shader reads nothing until each
        /// property is first set.
        /// </summary>
        protected TransitionEffect()
        {
            UpdateShaderValue(OldImageProperty);
            UpdateShaderValue(NewImageProperty);
            UpdateShaderValue(ProgressProperty);
        }

        public Brush OldImage
        {
            get { return (Brush)GetValue(OldImageProperty); }
            set { SetValue(OldImageProperty, value); }
        }

        public Brush NewImage
        {
            get { return (Brush)GetValue(NewImageProperty); }
            set { SetValue(NewImageProperty, value); }
        }

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }
    }
}
