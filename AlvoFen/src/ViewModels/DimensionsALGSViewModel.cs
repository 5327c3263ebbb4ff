/*
 * Holds the connection diameter and insulation choices for a silencer type that has no length
 * choice. Each of the two dimensions also carries a two-entry label choice from
 * MainViewModel.dict. The constructor sets a starting diameter and insulation and subscribes to
 * the event aggregator. The label lists are filled only when LanguageChanged is handled. Unlike
 * the other dimension models, changing the diameter here updates nothing else.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Interfaces;
using Caliburn.Micro;
using System.Linq;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
	[DataContract]
	public class DimensionsALGSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
	{
		readonly IEventAggregator events;

		#region Diameter
		int selectedDiameterIndex;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedDiameterIndex
		{
			get { return selectedDiameterIndex; }
			set
			{
				// Ignoring -1 keeps the stored index valid for MaxFixD[SelectedDiameterIndex] in
				// SetLabels.
				if (value == -1)
					return;
				selectedDiameterIndex = value;
				NotifyOfPropertyChange(() => SelectedDiameterIndex);
			}
		}

		List<string> maxFixD;
		public List<string> MaxFixD
		{
			get { return maxFixD; }
			set
			{
				maxFixD = value;
				NotifyOfPropertyChange(() => MaxFixD);
			}
		}
		string selectedMaxFixD;
		public string SelectedMaxFixD
		{
			get { return selectedMaxFixD; }
			set
			{
				selectedMaxFixD = value;
				NotifyOfPropertyChange(() => SelectedMaxFixD);
			}
		}

		public List<int> SilencerConnectionDiameter
		{
			get
			{
				// A fresh list each read; this set has no 100, 355 or 450, so position 4 is 315
				// here.
				return new List<int>() { 125, 160, 200, 250, 315, 400, 500, 630 };
			}
		}
		int selectedSilencerConnectionDiameter;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedSilencerConnectionDiameter
		{
			get { return selectedSilencerConnectionDiameter; }
			set
			{
				// Only stores and notifies; no dependent list is rebuilt for this type.
				selectedSilencerConnectionDiameter = value;
				NotifyOfPropertyChange(() => SelectedSilencerConnectionDiameter);
			}
		}
		#endregion

		#region Insulation
		public List<int> SilencerInsulation
		{
			get
			{
				return new List<int>() { 50, 100 };
			}
		}
		int selectedSilencerInsulation;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedSilencerInsulation
		{
			get { return selectedSilencerInsulation; }
			set
			{
				selectedSilencerInsulation = value;
				NotifyOfPropertyChange(() => SelectedSilencerInsulation);
			}
		}

		List<string> maxFixI;
		public List<string> MaxFixI
		{
			get { return maxFixI; }
			set
			{
				maxFixI = value;
				NotifyOfPropertyChange(() => MaxFixI);
			}
		}
		string selectedMaxFixI;
		public string SelectedMaxFixI
		{
			get { return selectedMaxFixI; }
			set
			{
				selectedMaxFixI = value;
				NotifyOfPropertyChange(() => SelectedMaxFixI);
			}
		}

		int selectedInsulationIndex;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedInsulationIndex
		{
			get { return selectedInsulationIndex; }
			set
			{
				// A -1 is ignored so MaxFixI can still be indexed with the stored value.
				if (value == -1)
					return;
				selectedInsulationIndex = value;
				NotifyOfPropertyChange(() => SelectedInsulationIndex);
			}
		}
		#endregion

		[ImportingConstructor]
		public DimensionsALGSViewModel(IEventAggregator events)
		{
			this.events = events;
			events.SubscribeOnPublishedThread(this);

			// Index 4 picks 315, and insulation starts at 50.
			SelectedSilencerConnectionDiameter = SilencerConnectionDiameter[4];
			SelectedSilencerInsulation = SilencerInsulation.FirstOrDefault();
		}

		public DimensionType DiameterType
		{
			get
			{
				// The raw index becomes the enum value, so 0 maps to the first label (max) and 1
				// to the second (fixed).
				return (DimensionType)SelectedDiameterIndex;
			}
		}

		public DimensionType InsulationType
		{
			get
			{
				return (DimensionType)SelectedInsulationIndex;
			}
		}

		void SetLabels()
		{
			// The list is set before the selected string so the selection refers to the freshly
			// built items. An index outside 0–1 throws here.
			MaxFixD = new List<string>() { MainViewModel.dict["maxD"].ToString(), MainViewModel.dict["fixedD"].ToString() };
			SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
			MaxFixI = new List<string>() { MainViewModel.dict["maxI"].ToString(), MainViewModel.dict["fixedI"].ToString() };
			SelectedMaxFixI = MaxFixI[SelectedInsulationIndex];
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{
			SetLabels();
			// The handler finishes synchronously, so an already-completed task is returned.
			return Task.FromResult(false);
		}
	}
}
