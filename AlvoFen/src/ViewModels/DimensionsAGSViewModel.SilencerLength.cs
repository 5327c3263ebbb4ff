/*
 * Stores the offered silencer lengths and keeps the selected length within them before raising the
 * change notification.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlvoFen.ViewModels
{
	public partial class DimensionsAGSViewModel
	{
		private List<int> silencerLength;

		public List<int> SilencerLength
		{
			get
			{
				return silencerLength;
			}
			set
			{
				silencerLength = value;

				// An empty list sets the selection to 0, the int default returned by
				// FirstOrDefault.
				if (!value.Contains(SelectedSilencerLength))
					SelectedSilencerLength = SilencerLength.FirstOrDefault();

				NotifyOfPropertyChange(() => SilencerLength);
			}
		}
	}
}
