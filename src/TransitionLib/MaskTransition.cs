namespace TransitionLib
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Controls;
	using System.Windows.Markup;
	
	using Effects;

	/// <summary>
	/// Base class for transitions that use DrawingBrush opacity masks.<br/>
	/// This class contains helper methods to scale such masks to the transition rectangle.
	/// </summary>
	public abstract class MaskTransition : Transition
	{
		#region Constants

 		/// <summary>
		/// Size of the mask template rectangle. The brush viewport scales it up to the transition rectangle.
		/// </summary>
		protected enum Const
		{
			/// <summary>
			/// Width of the mask template rectangle.
			/// </summary>
			RectangleWidth = 10,
			
			/// <summary>
			/// Height of the mask template rectangle.
			/// </summary>
			RectangleHeight = 10,
		};

		#endregion

		/// <summary>
		/// Constructor to store some details about construction.
		/// </summary>
		public MaskTransition(Duration ADuration, Rect ATransitionRect) : base(ADuration, ATransitionRect)
		{
		}

		/// <summary>
		/// Scale mask brush to transition rectangle size.
		/// </summary>
		/// <param name="Brush">Brush that will be assigned to mask.</param>
		protected DrawingBrush SetupDrawingBrush(DrawingBrush Brush)
		{
			// Absolute units map the 10 by 10 template onto TransitionRect in presenter
			// coordinates rather than onto each element's own bounds.
			Brush.ViewportUnits = BrushMappingMode.Absolute;
			// With a TransitionRect of 0,0,800,600, one template unit becomes 80 by 60 pixels.
			Brush.Viewport = TransitionRect;

			return Brush;
		}
	}
}
