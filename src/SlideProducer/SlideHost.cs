namespace SlideProducer
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Descendant of ContentPresenter that may host any content.
	/// </summary>
	internal class SlideHost : ContentPresenter, ISlideHost
	{
		/// <summary>
		/// Check whether the control has content assigned.
		/// </summary>
		/// <returns><b>true</b> if <see cref="ContentPresenter.Content"/> is set to somthing.</returns>
		public bool HasContent()
		{
			// Returns false only while nothing is assigned; an element that draws nothing still
			// counts as content.
			return Content != null;
		}
	}
}
