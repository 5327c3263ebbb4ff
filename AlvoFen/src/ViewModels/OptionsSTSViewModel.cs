using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using CalcSilence.Enums;
using AlvoFen.Events;

namespace AlvoFen.ViewModels
{
	/// <summary>
	/// View model for the silencer construction options. Each option is kept as a localized label
	/// list, the selected label and the selected index. The index is the state that decides
	/// behaviour; the labels are rebuilt from it whenever the language changes.
	/// Only the four selection indexes are serialized. With EmitDefaultValue off, an index of 0 is
	/// not written and reads back as the default 0.
	/// </summary>
	[DataContract]
	public partial class OptionsSTSViewModel : PropertyChangedBase, IShell, IHandle<SilencerModelChanged>, IHandle<LanguageChanged>, IHandle<IntegratedChanged>
	{

		private readonly IEventAggregator events;

		#region Private fields

		private List<string> _cleaningOption;
		private string _selectedCleaningOption;
		private int _selectedCleaningOptionIndex;

		private List<string> _splitterMetal;
		private string _selectedSplitterMetal;
		private int _selectedSplitterMetalIndex;

		private List<string> _splitterStuffing;
		private string _selectedSplitterStuffing;
		private int _selectedSplitterStuffingIndex;

		private int _selectedSplitterCoatingIndex;

		private bool _isCoatingGlassFabric;
		private bool _isIntegrated;
		private bool _isVisible = true;
		private bool _isSTS = true;

		#endregion private fields

		/// <summary>
		/// Handlers run on whichever thread publishes the event.
		/// </summary>
		[ImportingConstructor]
		public OptionsSTSViewModel(IEventAggregator events)
		{
			this.events = events;
			events.SubscribeOnPublishedThread(this);
		}

		public List<string> CleaningOption
		{
			get => _cleaningOption;
			set
			{
				_cleaningOption = value;
				NotifyOfPropertyChange(() => CleaningOption);
			}
		}
		public string SelectedCleaningOption
		{
			get => _selectedCleaningOption;
			set
			{
				_selectedCleaningOption = value;
				NotifyOfPropertyChange(() => SelectedCleaningOption);
			}
		}
		[DataMember(EmitDefaultValue = false)]
		public int SelectedCleaningOptionIndex
		{
			get => _selectedCleaningOptionIndex;
			set
			{
				// A bound selector reports -1 when it has no selection, for example while its list
				// is replaced. Ignoring -1 keeps the stored choice across a language change.
				// A combo box reports -1 while its item list is being replaced (as SetLabels
				// does). Ignoring it keeps the last real choice, so SetLabels can index the new
				// list with it.
				if (value == -1) return;

				_selectedCleaningOptionIndex = value;
				// Cleaning index 1 means cleanable. Every accepted value is published, even when
				// it has not changed.
				// The clean/no-clean state is published before AllowGlassFabric runs. Subscribers
				// therefore learn of the new cleaning choice even if the coating is reset
				// afterwards.
				PublishCleanableChanged();
				NotifyOfPropertyChange(() => SelectedCleaningOptionIndex);

				// Rechecked here as well as on a stuffing change, because either index can arrive
				// first when restored.
				AllowGlassFabric();
			}
		}

		public List<string> SplitterMetal
		{
			get => _splitterMetal;
			set
			{
				_splitterMetal = value;
				NotifyOfPropertyChange(() => SplitterMetal);
			}
		}
		public string SelectedSplitterMetal
		{
			get => _selectedSplitterMetal;
			set
			{
				_selectedSplitterMetal = value;
				NotifyOfPropertyChange(() => SelectedSplitterMetal);
			}
		}
		[DataMember(EmitDefaultValue = false)]
		public int SelectedSplitterMetalIndex
		{
			get => _selectedSplitterMetalIndex;
			set
			{
				if (value == -1) return;

				_selectedSplitterMetalIndex = value;
				NotifyOfPropertyChange(() => SelectedSplitterMetalIndex);
			}
		}

		public List<string> SplitterStuffing
		{
			get => _splitterStuffing;
			set
			{
				_splitterStuffing = value;
				NotifyOfPropertyChange(() => SplitterStuffing);
			}
		}
		public string SelectedSplitterStuffing
		{
			get => _selectedSplitterStuffing;
			set
			{
				_selectedSplitterStuffing = value;
				NotifyOfPropertyChange(() => SelectedSplitterStuffing);
			}
		}
		[DataMember(EmitDefaultValue = false)]
		public int SelectedSplitterStuffingIndex
		{
			get => _selectedSplitterStuffingIndex;
			set
			{
				if (value == -1) return;

				_selectedSplitterStuffingIndex = value;
				NotifyOfPropertyChange(() => SelectedSplitterStuffingIndex);

				AllowGlassFabric();
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public int SelectedSplitterCoatingIndex
		{
			get => _selectedSplitterCoatingIndex;
			set
			{
				if (value == -1) return;

				_selectedSplitterCoatingIndex = value;
				NotifyOfPropertyChange(() => SelectedSplitterCoatingIndex);
			}
		}

		public bool IsCoatingGlassFabric
		{
			get => _isCoatingGlassFabric;
			set
			{
				_isCoatingGlassFabric = value;
				NotifyOfPropertyChange(() => IsCoatingGlassFabric);
			}
		}

		/// <summary>
		/// Glass fabric coating (index 1) is only offered with stuffing index 0. When the stuffing
		/// rules it out, the coating drops back to 0.
		/// </summary>
		private void AllowGlassFabric()
		{
			IsCoatingGlassFabric = SelectedSplitterStuffingIndex == 0;
			if (SelectedSplitterCoatingIndex == 1 && !IsCoatingGlassFabric)
			{
				SelectedSplitterCoatingIndex = 0;
			}
		}

		public bool IsVisible
		{
			get => _isVisible;
			set
			{
				_isVisible = value;
				NotifyOfPropertyChange(() => IsVisible);
			}
		}

		public bool IsSTS
		{
			get => _isSTS;
			set
			{
				_isSTS = value;
				NotifyOfPropertyChange(() => IsSTS);
			}
		}

		/// <summary>
		/// STS shows the panel in STS mode, SLHS and SLVS show it without STS mode, and every other
		/// model hides it.
		/// </summary>
		public Task HandleAsync(SilencerModelChanged message, CancellationToken cancellationToken)
		{
			if (message.SilencerModel == SilencerModel.STS)
			{
				IsVisible = true;
				IsSTS = true;
			}
			else if ((message.SilencerModel == SilencerModel.SLHS) || (message.SilencerModel == SilencerModel.SLVS))
			{
				IsVisible = true;
				IsSTS = false;
			}
			else
			{
				IsVisible = false;
				IsSTS = false;
			}

			// The handler works synchronously and returns a completed task.
			return Task.FromResult(false);
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{
			SetLabels();

			return Task.FromResult(false);
		}

		public void PublishCleanableChanged()
		{
			// DataContract deserialization skips the constructor, so events is null while restored
			// index setters run.
			// Publishing is skipped when there is no aggregator, so the index setter still works
			// without one.
			if (events == null)
				return;
			events.PublishOnUIThreadAsync(new CleanableChanged()
			{
				IsCleanable = SelectedCleaningOptionIndex == 1
			});
		}

		public bool IsIntegrated
		{
			get => _isIntegrated;
			set
			{
				_isIntegrated = value;
				if (value)
				{
					// Integrated forces cleaning index 0, which also publishes a not-cleanable
					// event.
					SelectedCleaningOptionIndex = 0;
				}
				NotifyOfPropertyChange(() => IsIntegrated);
			}
		}

		public Task HandleAsync(IntegratedChanged message, CancellationToken cancellationToken)
		{
			IsIntegrated = message.IsIntegrated;

			return Task.FromResult(false);
		}
	}
}
