/*
 * Holds the project header fields shown in a view, plus a flow-direction choice whose labels are
 * localized. Each setter stores its value and raises change notification for binding. The flow
 * choice is kept as an index, and SelectedFlow is always taken from Flow at that index. A
 * LanguageChanged event rebuilds Flow from MainViewModel.dict and re-selects the same index, so
 * the choice survives a language switch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using AlvoFen.Events;

namespace AlvoFen.ViewModels
{
	public class ProjectInfoViewModel : PropertyChangedBase, IShell, IHandle<LanguageChanged>
	{
		private readonly IEventAggregator events;

		#region Private fields

		/// <summary>
		/// The date defaults to the moment the view model is created.
		/// </summary>
		private DateTime _projectDate = DateTime.Now;
		private string _customerName;
		private string _projectName;
		private string _preparedBy;
		private string _systemName;

		private int _selectedFlowIndex;
		private List<string> _flow;
		private string _selectedFlow;

		#endregion private fields

		[ImportingConstructor]
		public ProjectInfoViewModel(IEventAggregator events)
		{
			this.events = events;
			// Subscribing here lets HandleAsync(LanguageChanged) receive language changes on the
			// publishing thread.
			events.SubscribeOnPublishedThread(this);
		}

		public DateTime ProjectDate
		{
			get => _projectDate;
			set
			{
				_projectDate = value;
				NotifyOfPropertyChange(() => ProjectDate);
			}
		}

		public string CustomerName
		{
			get => _customerName;
			set
			{
				_customerName = value;
				NotifyOfPropertyChange(() => CustomerName);
			}
		}

		public string ProjectName
		{
			get => _projectName;
			set
			{
				_projectName = value;
				NotifyOfPropertyChange(() => ProjectName);
			}
		}

		public string PreparedBy
		{
			get => _preparedBy;
			set
			{
				_preparedBy = value;
				NotifyOfPropertyChange(() => PreparedBy);
			}
		}

		public string SystemName
		{
			get => _systemName;
			set
			{
				_systemName = value;
				NotifyOfPropertyChange(() => SystemName);
			}
		}

		public int SelectedFlowIndex
		{
			get => _selectedFlowIndex;
			set
			{
				// A selector reports -1 while its list is being replaced; ignoring it keeps the
				// last index for SetLabels to reuse.
				if (value == -1) return;
				
				_selectedFlowIndex = value;
				NotifyOfPropertyChange(() => SelectedFlowIndex);

				// For example, index 2 selects the third label, the localized "exhaust" entry.
				SelectedFlow = Flow[SelectedFlowIndex];
			}
		}
		public List<string> Flow
		{
			get => _flow;
			set
			{
				_flow = value;
				NotifyOfPropertyChange(() => Flow);
			}
		}
		public string SelectedFlow
		{
			get => _selectedFlow;
			set
			{
				_selectedFlow = value;
				NotifyOfPropertyChange(() => SelectedFlow);
			}
		}

		private void SetLabels()
		{
			// Label order fixes what each index means: 0 supply, 1 outdoor, 2 exhaust, 3 extract.
			Flow = new List<string>()
			{
				MainViewModel.dict["supply"].ToString(),
				MainViewModel.dict["outdoor"].ToString(),
				MainViewModel.dict["exhaust"].ToString(),
				MainViewModel.dict["extract"].ToString(),
			};
			SelectedFlow = Flow[SelectedFlowIndex];
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{
			SetLabels();

			return Task.FromResult(false);
		}
	}
}
