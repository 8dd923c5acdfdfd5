namespace TransitionLib
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;
	using System.IO;
	using System.Windows.Markup;

	public class TestTransition : Transition
	{
		/// <summary>
		/// The mask rotates from 5 degrees at progress 0 to -45 at progress 1; at 0.5 the angle is
		/// -20.
		/// </summary>
		private const double DoubleRotateWipe_StartAngle = 5;

		private const double DoubleRotateWipe_EndAngle = -45;

		static TestTransition()
		{
			// Overriding the default only for this type puts the new slide on top, because this
			// effect masks the new host rather than the old one.
			TestTransition.IsNewContentTopmostProperty.OverrideMetadata(typeof(TestTransition), 
			                                                           new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Create new instance of the class.
		/// </summary>
		public TestTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
		}

		protected override void ProgressChanged()
		{
			// Progress can change before ConnectTo, or outside the transition while there is no mask,
			// so without this check the hosts or the mask would be null.
			if (!IsConnected() || NewSlideHost.OpacityMask == null)
			{
				return;
			}

			// Expects the brush loaded by CreateDoubleRotateWipeBrush, with a DrawingGroup whose
			// first two children carry a brush with a RotateTransform.
			DrawingBrush DBrush = NewSlideHost.OpacityMask as DrawingBrush;

			DrawingGroup DGroup = (DrawingGroup)DBrush.Drawing;
			double RotateAngle = DoubleRotateWipe_StartAngle +
				(DoubleRotateWipe_EndAngle - DoubleRotateWipe_StartAngle) * Progress;
			((DGroup.Children[0] as GeometryDrawing).Brush.Transform
				as RotateTransform
				).Angle = RotateAngle;

			((DGroup.Children[1] as GeometryDrawing).Brush.Transform
				as RotateTransform
				).Angle = RotateAngle;
		}

		public override void OnTransitionStart()
		{
			NewSlideHost.OpacityMask = CreateDoubleRotateWipeBrush();
			// Applies the starting angle at once so the first frame does not show the angle stored
			// in the resource.
			ProgressChanged();
		}

		public override void OnTransitionEnd()
		{
			NewSlideHost.OpacityMask = null;
		}

		/// <summary>
		/// Create brusho to better transition effect.
		/// </summary>
		protected Brush CreateDoubleRotateWipeBrush()
		{
			Uri UriMask = Effects.Global.MakePackUri(@"TransitionLib/Masks/DoubleRotateWipe.xml");
			// The stream is read fully by XamlReader.Load before it is closed, so the brush does
			// not depend on it afterwards.
			Stream MaskStream = Application.GetResourceStream(UriMask).Stream;
			DrawingBrush DrawingBrush = (DrawingBrush)XamlReader.Load(MaskStream);
			MaskStream.Close();

			return DrawingBrush;
		}
	}
}
