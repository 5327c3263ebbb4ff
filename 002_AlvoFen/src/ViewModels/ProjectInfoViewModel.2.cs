using System;
using Caliburn.Micro;
using CalcSilence;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// Holds the project details shown with a selection. It has no subscriptions and no logic
    /// beyond change notification.
    /// </summary>
    public class ProjectInfoViewModel : PropertyChangedBase, IShell
    {
        /// <summary>
        /// New projects default to the moment this view model is created, not to when the project
        /// is saved or printed.
        /// </summary>
        private DateTime projectDate = DateTime.Now;
        public DateTime ProjectDate
        {
            get { return projectDate; }
            set
            {
                projectDate = value;
                NotifyOfPropertyChange(() => ProjectDate);
            }
        }

        private string customerName;
        public string CustomerName
        {
            get { return customerName; }
            set
            {
                customerName = value;
                NotifyOfPropertyChange(() => CustomerName);
            }
        }

        private string projectName;
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        private string preparedBy;
        public string PreparedBy
        {
            get { return preparedBy; }
            set
            {
                preparedBy = value;
                NotifyOfPropertyChange(() => PreparedBy);
            }
        }
    }
}
