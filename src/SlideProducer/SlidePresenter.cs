namespace SlideProducer
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using TransitionLib;

	using System.Windows.Media.Animation;

	/// <summary>
	/// Descendant of UserControl that hosts two contents.
	/// The control manages ZOrder for these contents.
	/// </summary>
	internal class SlidePresenter : UserControl
	{
		/// <summary>
		/// Create new instance of the class.
		/// </summary>
		public SlidePresenter()
		{
			// Assemble the whole structure.
			// Grid is the root element in the SlidePresenter.Content.
			MainGrid = new Grid();
			// The grid becomes the only content, so both hosts share one cell and overlap at the
			// same size.
			Content = MainGrid;

			// Both hosts are created once and kept; slides are swapped by changing their content,
			// never the hosts.
			NewHost = new SlideHost();
			OldHost = new SlideHost();

			// Children order sets the default stacking, so with equal ZIndex the new host, added
			// last, draws on top.
			MainGrid.Children.Add(OldHost);
			MainGrid.Children.Add(NewHost);
		}

		/// <summary>
		/// Root Grid element that actually hosts other subelements.
		/// </summary>
		public Grid MainGrid { get; private set; }

		/// <summary>
		/// Element that contains new slide content.
		/// </summary>
		public ContentPresenter NewHost { get; private set; }

		/// <summary>
		/// Element that contains old slide content.
		/// </summary>
		public ContentPresenter OldHost { get; private set; }

		/// <summary>
		/// Gets or sets new element as proper ContentPresenter content.
		/// </summary>
		public UIElement NewElement
		{
			get
			{
				return NewHost.Content as UIElement;
			}

			set
			{
				NewHost.Content = value;
			}
		}

		/// <summary>
		/// Gets or sets old element as proper ContentPresenter content.
		/// </summary>
		public UIElement OldElement
		{
			get
			{
				return OldHost.Content as UIElement;
			}

			set
			{
				OldHost.Content = value;
			}
		}

		/// <summary>
		/// Gets or sets topmost element in the presenter that hosts one of the given contentes.
		/// Property is tightly dependent to ZOrder attached property accotiated with both hosts.
		/// </summary>
		public TopmostHost TopmostHost
		{
			get
			{
				// Only a ZIndex of exactly 1 on the old host counts as old on top; every other
				// value, including the unset 0, reads as New.
				if (Panel.GetZIndex(OldHost) == 1)
				{
					return TopmostHost.Old;
				}
				else
				{
					return TopmostHost.New;
				}
			}

			set
			{
				switch (value)
				{
					// Both hosts are set each time so the pair never ends with equal ZIndex
					// values.
					case TopmostHost.New:
						// Hide the old one, show the new one
						Panel.SetZIndex(OldHost, 0);
						Panel.SetZIndex(NewHost, 1);
						break;

					case TopmostHost.Old:
						// Hide the new one, show the old one
						Panel.SetZIndex(NewHost, 0);
						Panel.SetZIndex(OldHost, 1);
						break;

					// Values outside the enumeration leave the current stacking untouched.
					default:
						// nothing
						break;
				}
			}
		}
	}
}
