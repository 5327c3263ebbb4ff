using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.Events;
using AlvoFen.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
	/// <summary>
	/// Only DataMember properties are serialized; the selected diameter and length are not.
	/// </summary>
	[DataContract]
	public class DimensionsAGSViewModel : PropertyChangedBase, IShell, Interfaces.IDimensions, IHandle<LanguageChanged>
	{
		private readonly IEventAggregator events;

		private int selectedDiameterIndex;

		private List<string> maxFixD;

		private string selectedMaxFixD;

		private int selectedSilencerConnectionDiameter;
		
		private List<int> silencerLength;

		private int selectedSilencerLength;

		private List<string> maxFixL;

		private string selectedMaxFixL;

		private int selectedLengthIndex;

		[ImportingConstructor]
		public DimensionsAGSViewModel(IEventAggregator events)
		{
			this.events = events;
			// LanguageChanged is handled on the thread that publishes it.
			events.SubscribeOnPublishedThread(this);

			// The diameter is set first because its setter creates SilencerLength. Index 5 is 315,
			// which gives lengths 900 and 1200.
			SelectedSilencerConnectionDiameter = SilencerConnectionDiameter[5];
			SelectedSilencerLength = SilencerLength.FirstOrDefault();
		}

		#region TOP DIMENSIONS
		[DataMember(EmitDefaultValue = false)]
		public int SelectedDiameterIndex
		{
			get { return selectedDiameterIndex; }
			set
			{
				// -1 means no selection. Ignoring it keeps an index that SetLabels and
				// DiameterType can use.
				if (value == -1)
					return;

				selectedDiameterIndex = value;

				NotifyOfPropertyChange(() => SelectedDiameterIndex);
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public List<string> MaxFixD
		{
			get
			{
				return maxFixD;
			}
			set
			{
				maxFixD = value;
				NotifyOfPropertyChange(() => MaxFixD);
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public string SelectedMaxFixD
		{
			get { return selectedMaxFixD; }
			set
			{
				selectedMaxFixD = value;

				NotifyOfPropertyChange(() => SelectedMaxFixD);
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public List<int> SilencerConnectionDiameter
		{
			get
			{
				// A new list is built on every read, so changes made to it are not kept.
				return new List<int> { 100, 125, 160, 200, 250, 315, 400, 500, 630 };
			}
		}

		public int SelectedSilencerConnectionDiameter
		{
			get { return selectedSilencerConnectionDiameter; }
			set
			{
				selectedSilencerConnectionDiameter = value;

				// 100–160 allow 600 and 900, 315–630 allow 900 and 1200, and 200 and 250 allow all
				// three.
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

		#region BOTTOM DIMENSIONS
		[DataMember(EmitDefaultValue = false)]
		public List<int> SilencerLength
		{
			get
			{
				return silencerLength;
			}
			set
			{
				silencerLength = value;

				// Keeps the chosen length while it is still offered. For example, 600 chosen at
				// 250 becomes 900 after switching to 400.
				if (!value.Contains(SelectedSilencerLength))
					SelectedSilencerLength = SilencerLength.FirstOrDefault();

				NotifyOfPropertyChange(() => SilencerLength);
			}
		}

		public int SelectedSilencerLength
		{
			get { return selectedSilencerLength; }
			set
			{
				selectedSilencerLength = value;

				NotifyOfPropertyChange(() => SelectedSilencerLength);
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public List<string> MaxFixL
		{
			get
			{
				return maxFixL;
			}
			set
			{
				maxFixL = value;
				NotifyOfPropertyChange(() => MaxFixL);
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public string SelectedMaxFixL
		{
			get { return selectedMaxFixL; }
			set
			{
				selectedMaxFixL = value;

				NotifyOfPropertyChange(() => SelectedMaxFixL);
			}
		}

		[DataMember(EmitDefaultValue = false)]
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

		/// <summary>
		/// The list index is cast directly, so the MaxFixL order must follow DimensionType.
		/// </summary>
		public DimensionType LengthType
		{
			get
			{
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

		/// <summary>
		/// The label lists are filled only here, so they stay null until a LanguageChanged message
		/// arrives.
		/// </summary>
		private void SetLabels()
		{
			MaxFixD = new List<string> { 
				MainViewModel.dict["maxD"].ToString(), 
				MainViewModel.dict["fixedD"].ToString() };

			SelectedMaxFixD = MaxFixD[SelectedDiameterIndex];
			
			MaxFixL = new List<string> { 
				MainViewModel.dict["maxL"].ToString(), 
				MainViewModel.dict["fixedL"].ToString() };

			SelectedMaxFixL = MaxFixL[SelectedLengthIndex];
		}

		public Task HandleAsync(LanguageChanged message, CancellationToken cancellationToken)
		{

			SetLabels();

			return Task.FromResult(false);
		}
	}
}
