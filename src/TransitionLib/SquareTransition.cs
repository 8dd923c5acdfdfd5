/*
 * Hides the old slide square by square in random order, using a mask of 10 by 10 white squares of
 * which a share matching Progress is turned transparent. SquareList holds the squares that are
 * still opaque. ProgressChanged removes random ones from it, and both CreateDrawingBrush and
 * OnTransitionEnd empty it.
 */
namespace TransitionLib
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;

	public class SquareTransition : MaskTransition
	{
		
		#region Constants

		private const int PassCount = 3;
		
		/// <summary>
		/// Horizontal square count.
		/// </summary>
		private const int HorzCount = 10;
 
		/// <summary>
		/// Vertical square count.
		/// </summary>
		private const int VertCount = 10;

		/// <summary>
		/// Size of generator rectangle.
		/// </summary>
		private static Size RectSize = new Size(10, 10);

		#endregion

		#region Data
		/// <summary>
		/// List of squeare geometry (as pair of Brush,Pen combine GeometryDrawing)
		/// </summary>
		protected List<GeometryDrawing> SquareList;
		
		protected Random Random;

		#endregion

		public SquareTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
			Random = new Random();
			SquareList = new List<GeometryDrawing>(SquareCount);
		}

		public override void OnTransitionStart()
		{
			if (HasOldContent)
			{
				OldSlideHost.OpacityMask = CreateDrawingBrush();
			}
			ProgressChanged();
		}

		public override void OnTransitionEnd()
		{
			OldSlideHost.OpacityMask = null;
			SquareList.Clear();
		}

		protected override void ProgressChanged()
		{
			// Check against incorrect prior-to-transition call
			if (IsConnected() && OldSlideHost.OpacityMask != null)
			{
				// For example, Progress 0.375 truncates 37.5 to 37, leaving 63. Squares already
				// hidden are not restored if Progress falls.
				int SquareRemainCount = SquareCount - (int)(SquareCount * Progress);
				while (SquareList.Count > SquareRemainCount)
				{
					// NextDouble returns a value below 1, so the index stays within 0..Count-1.
					int i = (int)(Random.NextDouble() * SquareList.Count);
					// A new brush is assigned because Brushes.White is frozen and cannot be
					// changed in place.
					SquareList[i].Brush = new SolidColorBrush(Colors.Transparent);
					SquareList[i].Pen = new Pen(Brushes.Transparent, 1);
					SquareList.RemoveAt(i);
				}
			}
		}

		protected int SquareCount
		{
			get
			{
				return HorzCount * VertCount;
			}
		}

		protected DrawingBrush CreateDrawingBrush()
		{
			SquareList.Clear();
			DrawingGroup dgroup = new DrawingGroup();
			for (int y = 0; y < VertCount; y++)
			{
				for (int x = 0; x < HorzCount; x++)
				{
					GeometryDrawing gdrawing = new GeometryDrawing();
					gdrawing.Geometry = new RectangleGeometry(
						new Rect(
							x * RectSize.Width,
							y * RectSize.Height,
							RectSize.Width, RectSize.Height));
					gdrawing.Brush = Brushes.White;
					// The 1-unit pen extends each square half a unit past its edges, so
					// neighbouring squares overlap.
					gdrawing.Pen = new Pen(Brushes.White, 1);
					SquareList.Add(gdrawing);
					dgroup.Children.Add(gdrawing);
				}
			}

			return SetupDrawingBrush(new DrawingBrush(dgroup));
		}
	}
}
