/*
 * Lets the user pick a PEC setting from the service's list and apply it, with applying allowed
 * only while the service reports power off. The constructor subscribes to the service's changes
 * and loads the current setting by running activation directly.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;
using ComTalk.Services;
using System.ComponentModel;
using ComTalk.Common;
using ComTalk.Enums;
using System.Windows.Threading;

namespace ComTalk.ViewModels
{
    public class PecCalibrationViewModel : Screen
    {
        #region Fields

        private readonly IPecCalibrationService _service;
        Pec100Settings selectedPecSetting;

        #endregion

        #region Constructors

        public PecCalibrationViewModel(IPecCalibrationService service)
        {
            // Rejects a null service before the handler is attached.
            Guard.NotNull(() => service, service);

            _service = service;
            _service.PropertyChanged += new PropertyChangedEventHandler(_service_PropertyChanged);
            OnActivateAsync(System.Threading.CancellationToken.None);
        }

        #endregion

        #region Event Handlers

        private void _service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a PowerOn change can alter CanSetPecSetting, so only that one re-raises it.
            if (_service.IsChangedProperty(e, x => x.PowerOn))
            {
                NotifyOfPropertyChange(() => CanSetPecSetting);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read copies the service list into a new collection, so adding to or removing from
        /// it never reaches the service.
        /// </summary>
        public ObservableCollection<Pec100Settings> PecSettings 
        {
            get
            {
                return new ObservableCollection<Pec100Settings>(_service.PecSettingsList);
            }
        }

        public Pec100Settings SelectedPecSetting 
        {
            get
            {
                return selectedPecSetting;
            }
            set
            {
                selectedPecSetting = value;
                NotifyOfPropertyChange(() => SelectedPecSetting);
            }
        }

        /// <summary>
        /// By Caliburn.Micro convention this guards the SetPecSetting action, disabling it while
        /// power is on.
        /// </summary>
        public bool CanSetPecSetting
        {
            get
            {
                return !_service.PowerOn;
            }
        }

        #endregion

        #region Public Methods

        public void SetPecSetting()
        {
            _service.SetPec100Setting(SelectedPecSetting);
        }

        public void GetPecSetting()
        {
            SelectedPecSetting = _service.GetPec100Setting();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Reads the current setting back from the service every time the screen activates, before
        /// base activation runs.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            GetPecSetting();
            return base.OnActivateAsync(cancellationToken);
        }

        #endregion
    }


   
}
