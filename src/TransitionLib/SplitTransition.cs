/*
 * Splits the old slide along one axis with a four-stop linear gradient opacity mask. In closes
 * transparent bands from both edges toward the centre, and Out opens a transparent gap from the
 * centre outward. OnTransitionStart builds the mask when the old host has content, and
 * ProgressChanged moves the stops whenever Progress changes.
 */
namespace TransitionLib
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;

	public class SplitTransition : Transition
	{
		public const SplitDirection DefaultSplitDirection = SplitDirection.VertIn;

		public const double DefaultGradientSize = 0.03;

		public SplitTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
			SplitDirection = DefaultSplitDirection;
			GradientSize = DefaultGradientSize;
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionStart()
		{
			if (HasOldContent)
			{
				OldSlideHost.OpacityMask = CreateOpacityMask();
			}
			ProgressChanged();
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionEnd()
		{
			OldSlideHost.OpacityMask = null;
		}

		private double Range(double d, double MinValue, double MaxValue)
		{
			return Math.Min(Math.Max(d, MinValue), MaxValue);
		}

		protected override void ProgressChanged()
		{
			if (IsConnected() && OldSlideHost.OpacityMask != null)
			{
				LinearGradientBrush lbrush = OldSlideHost.OpacityMask as LinearGradientBrush;
				// Scaling by 0.5 + GradientSize lets the trailing stop v1 reach the centre exactly
				// at Progress 1. At Progress 0 both values clamp to 0 and the mask is fully
				// opaque. For example, GradientSize 0.03 and Progress 0.5 give v0 0.265 and v1
				// 0.235.
				double v0 = Progress * (0.5 + GradientSize);
				double v1 = v0 - GradientSize;
				v0 = Range(v0, 0, 0.5);
				v1 = Range(v1, 0, 0.5);

				double[] vals = null;
				switch (SplitDirection)
				{
					case SplitDirection.HorzIn:
					case SplitDirection.VertIn:
						// The stops mirror about 0.5. With the example values, In gives 0.235,
						// 0.265, 0.735 and 0.765, opaque between the middle pair. Out yields the
						// same offsets with its colours swapped.
						vals = new double[] { v1, v0, 1 - v0, 1 - v1 };
						break;

					case SplitDirection.HorzOut:
					case SplitDirection.VertOut:
						vals = new double[] { 0.5 - v0, 0.5 - v1, 0.5 + v1, 0.5 + v0 };
						break;
				}

				lbrush.GradientStops[0].Offset = vals[0];
				lbrush.GradientStops[1].Offset = vals[1];
				lbrush.GradientStops[2].Offset = vals[2];
				lbrush.GradientStops[3].Offset = vals[3];
			}
		}

		protected LinearGradientBrush CreateBrush()
		{
			LinearGradientBrush brush = new LinearGradientBrush();
			Color[] colorIn = new Color[] { Colors.Transparent, Colors.White, Colors.White, Colors.Transparent };
			Color[] colorOut = new Color[] { Colors.White, Colors.Transparent, Colors.Transparent, Colors.White };
			Color[] colors = null;
			switch (SplitDirection)
			{
				case SplitDirection.HorzIn:
				case SplitDirection.VertIn:
					colors = colorIn;
					break;

				case SplitDirection.HorzOut:
				case SplitDirection.VertOut:
					colors = colorOut;
					break;
			}

			foreach (Color c in colors)
			{
				// All stops start at offset 0, and ProgressChanged sets their real positions right
				// after the mask is assigned.
				brush.GradientStops.Add(new GradientStop(c, 0));
			}

			return brush;
		}

		protected Brush CreateOpacityMask()
		{
			LinearGradientBrush Brush = CreateBrush();
			return SetupBrush(Brush);
		}

		protected LinearGradientBrush SetupBrush(LinearGradientBrush Brush)
		{
			// Absolute points span the transition rectangle along its top edge for the Horz
			// directions or along its left edge for the Vert ones.
			Brush.MappingMode = BrushMappingMode.Absolute;
			Brush.StartPoint = TransitionRect.TopLeft;
			if (SplitDirection == SplitDirection.HorzIn || SplitDirection == SplitDirection.HorzOut)
			{
				Brush.EndPoint = TransitionRect.TopRight;
			}
			else
			{
				Brush.EndPoint = TransitionRect.BottomLeft;
			}

			return Brush;
		}

		public SplitDirection SplitDirection { get; set; }

		public double GradientSize { get; set; }
	}
}
