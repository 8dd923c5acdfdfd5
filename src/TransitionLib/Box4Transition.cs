/*
 * Masks the old slide with one rectangle per Corner value, each scaled about its own corner as
 * Progress changes. With Out the old slide is cut away from the corners, and with In it shrinks
 * into them. OnTransitionStart builds the mask only when the old host has content and keeps each
 * rectangle's ScaleTransform in RectTransforms. ProgressChanged rescales those transforms, and
 * OnTransitionEnd drops both the mask and the list.
 */
namespace TransitionLib
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;
	
	public class Box4Transition : MaskTransition
	{
		#region Consts
		public const Box4Direction DefaultDirection = Box4Direction.Out;
		public const Box4TransitionType DefaultTransitionType = Box4TransitionType.Spiral;
		#endregion
		
		#region Data
		/// <summary>
		/// Transforms of the mask's corner rectangles in Corner enum order. In Spiral mode, even
		/// and odd indexes are scaled differently.
		/// </summary>
		private List<ScaleTransform> RectTransforms;
		#endregion

		public Box4Transition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
			Direction = DefaultDirection;
			TransitionType = DefaultTransitionType;
			RectTransforms = new List<ScaleTransform>(4);
		}

		protected override void ProgressChanged()
		{
			if (IsConnected() && OldSlideHost.OpacityMask != null)
			{
				// The value is halved because a corner rectangle reaches the template centre at
				// scale 0.5. For example, Out at Progress 0.4 gives 0.2, which is a 2x2 corner of
				// the 10x10 template.
				double size = ((Direction == Box4Direction.Out) ? Progress : 1 - Progress) / 2;
				for (int i = 0; i < RectTransforms.Count; i++)
				{
					bool even = (i % 2) == 0;
					ScaleTransform scale = RectTransforms[i];
					// In Spiral mode, odd rectangles keep half width and even ones keep half
					// height, so each grows along one axis only.
					scale.ScaleX = ((TransitionType == Box4TransitionType.Spiral && !even) ? 0.5 : size);
					scale.ScaleY = ((TransitionType == Box4TransitionType.Spiral && even) ? 0.5 : size);
				}
			}
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionStart()
		{
			if (HasOldContent)
			{
				OldSlideHost.OpacityMask = CreateMask();
			}
			ProgressChanged();
		}

		/// <summary>
		/// Transition staff :-)
		/// </summary>
		public override void OnTransitionEnd()
		{
			OldSlideHost.OpacityMask = null;
			// CreateMask appends to this list without clearing it, so without this the old
			// transforms would be rescaled again next time.
			RectTransforms.Clear();
		}

		protected Brush CreateMask()
		{
			Rect TransitionRect = new Rect(0, 0, (double)Const.RectangleWidth, (double)Const.RectangleHeight);
			System.Collections.Generic.Dictionary<Corner, Point> PosDict = new
				Dictionary<Corner, Point>() {
					{ Corner.LeftTop, new Point(0, 0) },
					{ Corner.RightTop, new Point((double)Const.RectangleWidth, 0) },
					{ Corner.RightBottom, new Point((double)Const.RectangleWidth, (double)Const.RectangleHeight) },
					{ Corner.LeftBottom, new Point(0, (double)Const.RectangleHeight) }
				};

			GeometryGroup Group = new GeometryGroup();
			Group.FillRule = FillRule.Nonzero;
			// For Out, a full rectangle under EvenOdd makes every area also covered by a corner
			// rectangle unfilled, so the old slide vanishes where those rectangles grow.
			if (Direction == Box4Direction.Out)
			{
				RectangleGeometry Rect;
				Rect = new RectangleGeometry(TransitionRect);
				Group.Children.Add(Rect);
				Group.FillRule = FillRule.EvenOdd;
			}
			
			foreach (Corner c in Enum.GetValues(typeof(Corner)))
			{
				double InitialSize = (Direction == Box4Direction.Out) ? 0 : 0.5;
				Point Pos = PosDict[c];
				ScaleTransform RectTransform = new ScaleTransform(InitialSize, InitialSize, Pos.X, Pos.Y);
				
				RectTransforms.Add(RectTransform);
				
				RectangleGeometry myRect = new RectangleGeometry(TransitionRect);
				myRect.Transform = RectTransform;
				Group.Children.Add(myRect);
			}

			GeometryDrawing Drawing = new GeometryDrawing();
			Drawing.Geometry = Group;
			Drawing.Brush = Brushes.White;

			return SetupDrawingBrush(new DrawingBrush(Drawing));
		}

		public Box4Direction Direction { get; set; }

		public Box4TransitionType TransitionType { get; set; }
	}
}
