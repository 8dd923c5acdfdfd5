/*
 * Masks the old slide with a box scaled about a chosen centre. Out shows the old slide only inside
 * a shrinking box, and In cuts a growing box-shaped hole in it. CreateBoxBrush builds the mask and
 * stores its ScaleTransform in RectTransform. ProgressChanged drives that transform, and
 * OnTransitionEnd releases it along with the mask.
 */
namespace TransitionLib
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;

	public class BoxTransition : MaskTransition
	{
		#region Constants
		public const BoxDirection DefaultBoxDirection = BoxDirection.Out;

		public const BoxCenterPosition DefaultBoxCenterPosition = BoxCenterPosition.Center;
		#endregion

		private ScaleTransform RectTransform;

		public BoxTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
			BoxDirection = DefaultBoxDirection;
			BoxCenterPosition = DefaultBoxCenterPosition;
		}

		protected override void ProgressChanged()
		{
			// Check against [stupid] programmers :-)
			if (IsConnected() && OldSlideHost.OpacityMask != null)
			{
				// Out shrinks the box from full size, and In grows it from zero. For example, Out
				// at Progress 0.25 about the middle gives a box covering the central 75% of each
				// side.
				double s = (BoxDirection == BoxDirection.Out) ? 1 - Progress : Progress;
				RectTransform.ScaleX = s;
				RectTransform.ScaleY = s;
			}
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionStart()
		{
			if (HasOldContent)
			{
				OldSlideHost.OpacityMask = CreateBoxBrush();
			}

			ProgressChanged();
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionEnd()
		{
			OldSlideHost.OpacityMask = null;
			RectTransform = null;
		}

		protected Brush CreateBoxBrush()
		{
			Rect TransitionRect = new Rect(0, 0, (double)Const.RectangleWidth, (double)Const.RectangleHeight);
			DrawingGroup Group = new DrawingGroup();
			// This transparent full-size rectangle keeps the drawing's bounds at the whole
			// template while the white box changes size, so the brush keeps mapping the template
			// onto the same area.
			GeometryDrawing Drawing = new GeometryDrawing();
			Drawing.Geometry = new RectangleGeometry(TransitionRect);
			Drawing.Brush = Brushes.Transparent;
			
			Group.Children.Add(Drawing);
			
			CombinedGeometry Combined = new CombinedGeometry();
			Combined.Geometry1 = new RectangleGeometry(TransitionRect);
			Combined.Geometry2 = new RectangleGeometry(TransitionRect);
			Drawing = new GeometryDrawing();
			Drawing.Geometry = Combined;
			Drawing.Brush = Brushes.White;

			Group.Children.Add(Drawing);

			// Intersect leaves white only inside the scaled box, and Exclude leaves white
			// everywhere except inside it.
			Combined.GeometryCombineMode = (BoxDirection == BoxDirection.Out) ?
				GeometryCombineMode.Intersect : GeometryCombineMode.Exclude;
			
			double Scale = (BoxDirection == BoxDirection.Out) ? 1.0 : 0.0;
			// The middle of the template stays the centre for BoxCenterPosition.Center and for any
			// value the switch does not list.
			Point Center = new Point((double)Const.RectangleWidth / 2, (double)Const.RectangleHeight / 2);
			switch (BoxCenterPosition)
			{
				case BoxCenterPosition.RightTopCorner:
					Center = new Point((double)Const.RectangleWidth, 0);
					break;

				case BoxCenterPosition.RightBottomCorner:
					Center = new Point((double)Const.RectangleWidth, (double)Const.RectangleHeight);
					break;

				case BoxCenterPosition.LeftTopCorner:
					Center = new Point(0, 0);
					break;

				case BoxCenterPosition.LeftBottomCorner:
					Center = new Point(0, (double)Const.RectangleHeight);
					break;
			}
			
			RectTransform = new ScaleTransform(Scale, Scale, Center.X, Center.Y);
			
			Combined.Geometry2.Transform = RectTransform;
			return SetupDrawingBrush(new DrawingBrush(Group));
		}

		public BoxDirection BoxDirection { get; set; }

		public BoxCenterPosition BoxCenterPosition { get; set; }
	}
}
