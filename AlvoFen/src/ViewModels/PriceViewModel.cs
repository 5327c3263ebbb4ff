/*
 * Keeps the price shown for the selected silencer. It subscribes to the event aggregator on the
 * publishing thread and takes the price from SelectedSilencerChanged or PriceChanged, whichever
 * arrived last. PriceVisibility starts Hidden and only changes when it is set from outside.
 */
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using AlvoFen.Events;

namespace AlvoFen.ViewModels
{
	/// <summary>
	/// Price of the selected silencer on the printout; MainViewModel.ShowPrintout sets its
	/// visibility.
	/// </summary>
	public class PriceViewModel : PropertyChangedBase, IShell, IHandle<SelectedSilencerChanged>, IHandle<PriceChanged>
	{
		private readonly IEventAggregator events;

		private double _price;
		/// <summary>
		/// Hidden keeps the control's layout space while not showing it.
		/// </summary>
		private Visibility _priceVisibility = Visibility.Hidden;

		[ImportingConstructor]
		public PriceViewModel(IEventAggregator events)
		{
			this.events = events;
			events.SubscribeOnPublishedThread(this);
		}

		public double Price
		{
			get => _price;
			set
			{
				_price = value;
				NotifyOfPropertyChange(() => Price);
			}
		}

		public Visibility PriceVisibility
		{
			get => _priceVisibility;
			set
			{
				_priceVisibility = value;
				NotifyOfPropertyChange(() => PriceVisibility);
			}
		}

		public Task HandleAsync(SelectedSilencerChanged message, CancellationToken cancellationToken)
		{
			// A missing silencer gives a price of 0.
			Price = message.Silencer?.Price ?? 0;
			return Task.FromResult(false);
		}

		public Task HandleAsync(PriceChanged message, CancellationToken cancellationToken)
		{
			Price = message.Price;
			return Task.FromResult(false);
		}
	}
}
