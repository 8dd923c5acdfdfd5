/*
 * Wipes the old slide away with a two-stop linear gradient opacity mask whose soft edge,
 * GradientSize wide, moves across it with Progress. CreateOpacityMask picks the colours and axis
 * from WipeDirection, and ProgressChanged places the edge.
 */
namespace TransitionLib
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;

	public class WipeTransition : Transition
	{
		public const WipeDirection DefaultWipeDirection = WipeDirection.BottomToTop;

		public const double DefaultGradientSize = 0.06;

		public WipeTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
			WipeDirection = DefaultWipeDirection;
			GradientSize = DefaultGradientSize;
		}

		/// <summary>
		/// Transition stuff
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
		/// Transition stuff
		/// </summary>
		public override void OnTransitionEnd()
		{
			OldSlideHost.OpacityMask = null;
		}

		protected override void ProgressChanged()
		{
			if (IsConnected() && OldSlideHost.OpacityMask != null)
			{
				LinearGradientBrush lgbrush = OldSlideHost.OpacityMask as LinearGradientBrush;
				double x = Progress;
				// For these directions the white end is at 0, so the edge moves from 1 toward 0.
				// For example, BottomToTop with GradientSize 0.06 at Progress 0.3 gives x 0.7 and
				// stops at 0.67 and 0.73, so the old slide is opaque above and transparent below.
				if (WipeDirection == WipeDirection.RightToLeft || WipeDirection == WipeDirection.BottomToTop)
				{
					x = 1 - x;
				}

				// The stops are centred on x and pass beyond 0 or 1 by half the gradient at the
				// ends.
				lgbrush.GradientStops[0].Offset = x - GradientSize / 2;
				lgbrush.GradientStops[1].Offset = x + GradientSize / 2;
			}
		}

		protected Brush CreateOpacityMask()
		{
			LinearGradientBrush result = null;
			switch (WipeDirection)
			{
				case WipeDirection.LeftToRight:
					// Points are relative to the host's bounds, and the transparent end is where
					// the wipe begins.
					result = new LinearGradientBrush(Colors.Transparent, Colors.White,
					                                 new Point(0, 0), new Point(1, 0));
					break;

				case WipeDirection.RightToLeft:
					result = new LinearGradientBrush(Colors.White, Colors.Transparent,
					                                 new Point(0, 0), new Point(1, 0));
					break;

				case WipeDirection.TopToBottom:
					result = new LinearGradientBrush(Colors.Transparent, Colors.White,
					                                 new Point(0, 0), new Point(0, 1));
					break;

				case WipeDirection.BottomToTop:
					result = new LinearGradientBrush(Colors.White, Colors.Transparent,
					                                 new Point(0, 0), new Point(0, 1));
					break;
			}

			return result;
		}

		public WipeDirection WipeDirection { get; set; }

		public double GradientSize { get; set; }
	}
}
