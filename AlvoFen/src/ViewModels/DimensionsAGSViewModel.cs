/*
 * Holds the dimension choices for one silencer type: connection diameter, length and insulation
 * thickness. Each dimension also has a two-entry choice whose labels come from the maxD/fixedD,
 * maxL/fixedL and maxI/fixedI entries of MainViewModel.dict. Choosing a diameter replaces the list
 * of allowed lengths. The constructor then picks a diameter, then the first length and the first
 * insulation. The label lists stay null until a LanguageChanged event arrives, when SetLabels
 * rebuilds them and selects the entry matching each stored index.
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
	public partial class DimensionsAGSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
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
				// A value of -1 is dropped, so the stored index keeps its last position. SetLabels
				// uses it to index the two-entry label list, and -1 would throw there.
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

		/// <summary>
		/// Builds a new list on every read. The constructor picks its start value by position, so
		/// reordering these sizes changes the default diameter.
		/// </summary>
		public List<int> SilencerConnectionDiameter
		{
			get
			{
				return new List<int>() { 100, 125, 160, 200, 250, 315, 355, 400, 450, 500, 630 };
			}
		}
		int selectedSilencerConnectionDiameter;
		/// <summary>
		/// With EmitDefaultValue off, a diameter of 0 is left out of the serialized data.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int SelectedSilencerConnectionDiameter
		{
			get { return selectedSilencerConnectionDiameter; }
			set
			{
				selectedSilencerConnectionDiameter = value;

				// Diameters up to 160 allow 600 and 900, diameters from 315 up allow 900 and 1200,
				// and only 200 and 250 allow all three lengths. For example, 250 gives 600, 900
				// and 1200, while 400 gives 900 and 1200.
				if (value <= 160)
					SilencerLength = new List<int> { 600, 900 };
				else if(value >= 315)
					SilencerLength = new List<int> { 900, 1200 };
				else
					SilencerLength = new List<int> { 600, 900, 1200 };

				NotifyOfPropertyChange(() => SelectedSilencerConnectionDiameter);
			}
		}
		#endregion

		#region Length
		int selectedSilencerLength;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedSilencerLength
		{
			get { return selectedSilencerLength; }
			set
			{
				selectedSilencerLength = value;
				NotifyOfPropertyChange(() => SelectedSilencerLength);
			}
		}

		List<string> maxFixL;
		public List<string> MaxFixL
		{
			get { return maxFixL; }
			set
			{
				maxFixL = value;
				NotifyOfPropertyChange(() => MaxFixL);
			}
		}
		string selectedMaxFixL;
		public string SelectedMaxFixL
		{
			get { return selectedMaxFixL; }
			set
			{
				selectedMaxFixL = value;
				NotifyOfPropertyChange(() => SelectedMaxFixL);
			}
		}

		int selectedLengthIndex;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedLengthIndex
		{
			get { return selectedLengthIndex; }
			set
			{
				// Dropping -1 keeps SelectedLengthIndex usable both as a position in MaxFixL and
				// as a DimensionType value.
				if (value == -1)
					return;
				selectedLengthIndex = value;
				NotifyOfPropertyChange(() => SelectedLengthIndex);
			}
		}
		#endregion

		#region Insulation
		/// <summary>
		/// A new two-value list on each read, so bound controls and the constructor always see 50
		/// then 100.
		/// </summary>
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
				if (value == -1)
					return;
				selectedInsulationIndex = value;
				NotifyOfPropertyChange(() => SelectedInsulationIndex);
			}
		}
		#endregion

		[ImportingConstructor]
		public DimensionsAGSViewModel(IEventAggregator events)
		{
			this.events = events;
			// Caliburn.Micro calls HandleAsync on the thread that publishes LanguageChanged.
			events.SubscribeOnPublishedThread(this);

			// Index 5 is 315. Length and insulation start at their first values, 900 and 50.
			SelectedSilencerConnectionDiameter = SilencerConnectionDiameter[5];
			// This must follow the diameter assignment above, because that setter is what fills
			// SilencerLength for FirstOrDefault to read.
			SelectedSilencerLength = SilencerLength.FirstOrDefault();
			SelectedSilencerInsulation = SilencerInsulation.FirstOrDefault();
		}

		public DimensionType LengthType
		{
			get
			{
				// The index is cast straight to the enum. Entry 0 of MaxFixL (the max label) and
				// entry 1 (the fixed label) must therefore line up with DimensionType's numeric
				// values.
				return (DimensionType)SelectedLengthIndex;
			}
		}

		public DimensionType DiameterType
		{
			get
			{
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
			// Each list is assigned before its selected string, so the selection is one of the new
			// items. An index of 1 selects the fixedD text. Any index other than 0 or 1 would
			// throw ArgumentOutOfRangeException.
			MaxFixD = new List<string>() { MainViewModel.dict["maxD"].ToString(), MainViewModel.dict["fixedD"].ToString() };
			SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
			MaxFixL = new List<string>() { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
			SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
			MaxFixI = new List<string>() { MainViewModel.dict["maxI"].ToString(), MainViewModel.dict["fixedI"].ToString() };
			SelectedMaxFixI = MaxFixI[SelectedInsulationIndex];
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{
			SetLabels();
			// The message content is not read. A completed task is returned because the work above
			// runs synchronously.
			return Task.FromResult(false);
		}
	}
}
