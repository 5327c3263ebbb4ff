/*
 * Holds the connection diameter and length choices for a silencer type with no insulation option.
 * The diameter setter rebuilds the allowed lengths. The SilencerLength setter moves the selected
 * length to the first allowed value when the old one is no longer offered. Max/fixed label lists
 * for both dimensions are rebuilt from MainViewModel.dict whenever LanguageChanged is handled.
 */
using System;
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
	public class DimensionsASTSViewModel : PropertyChangedBase, IShell, IDimensions, IHandle<LanguageChanged>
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
				// Skipping -1 keeps the stored index usable in SetLabels and as a DimensionType.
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
				// Positions matter: the constructor takes index 5, which is 315.
				return new List<int>() { 100, 125, 160, 200, 250, 315 };
			}
		}
		int selectedSilencerConnectionDiameter;
		[DataMember(EmitDefaultValue=false)]
		public int SelectedSilencerConnectionDiameter
		{
			get { return selectedSilencerConnectionDiameter; }
			set
			{
				selectedSilencerConnectionDiameter = value;
				// Only 100 is limited to 600 and 900; every other listed diameter allows 600, 900
				// and 1200.
				if (value == 100)
				{
					SilencerLength = new List<int>() { 600, 900 };
				}
				else
				{
					SilencerLength = new List<int>() { 600, 900, 1200 };
				}
				NotifyOfPropertyChange(() => SelectedSilencerConnectionDiameter);
			}
		}
		#endregion

		#region Length
		List<int> silencerLength;
		public List<int> SilencerLength
		{
			get { return silencerLength; }
			set
			{
				// The field is stored before the check so FirstOrDefault reads the new list. For
				// example, with 1200 selected, switching to diameter 100 gives {600, 900}, and the
				// selection falls back to 600.
				silencerLength = value;
				if (!value.Contains(SelectedSilencerLength))
				{
					// An empty list would make this 0.
					SelectedSilencerLength = SilencerLength.FirstOrDefault();
				}
				NotifyOfPropertyChange(() => SilencerLength);
			}
		}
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
				if (value == -1)
					return;
				selectedLengthIndex = value;
				NotifyOfPropertyChange(() => SelectedLengthIndex);
			}
		}
		#endregion

		[ImportingConstructor]
		public DimensionsASTSViewModel(IEventAggregator events)
		{
			this.events = events;
			events.SubscribeOnPublishedThread(this);

			// Picking 315 builds {600, 900, 1200}. The stored length 0 is not in it, so the setter
			// first resets it to 600.
			SelectedSilencerConnectionDiameter = SilencerConnectionDiameter[5];
			// Overrides that reset so the starting length is 900.
			SelectedSilencerLength = SilencerLength[1];
		}

		public DimensionType LengthType
		{
			get
			{
				// Casts the index directly, so the order of MaxFixL entries must match
				// DimensionType.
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

		void SetLabels()
		{
			// Each label list is replaced before its selected string is looked up by the stored
			// index. An index of 1 picks the fixed text, and anything beyond 1 throws.
			MaxFixD = new List<string>() { MainViewModel.dict["maxD"].ToString(), MainViewModel.dict["fixedD"].ToString() };
			SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
			MaxFixL = new List<string>() { MainViewModel.dict["maxL"].ToString(), MainViewModel.dict["fixedL"].ToString() };
			SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{
			// Rebuilding the lists in the new language is the only effect of the message.
			SetLabels();
			return Task.FromResult(false);
		}
	}
}
