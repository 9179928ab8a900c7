using System.Windows.Input;
using Prism.Events;
using Telvibex.MVVM;
using Telvibex.PrismServices;

namespace Telvibex.Common.App.UI.ViewModels
{
    /// <summary>
    /// Base of a module's main view model: zoom, copyright text, build configuration, the event aggregator and the
    /// options command, whose work the module supplies.
    /// </summary>
    public class CommonAppMainViewModel : BaseViewmodel
    {
        private ICommand _cmdOptions;
        private string _copyRightText;
        private double _scale = 1;

        public CommonAppMainViewModel(string language) : base(language)
        {
            EventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
        }

        public ICommand CmdOptions => _cmdOptions ??= new RelayCommand(CmdOptions_Execute);

        public string CopyRightText
        {
            get => _copyRightText;
            set => SetField(ref _copyRightText, value);
        }

        public IEventAggregator EventAggregator { get; }

#if DEBUG
        public bool IsDebugConfiguration => true;
#else
        public bool IsDebugConfiguration => false;
#endif

        /// <summary>
        /// Zoom factor of the module's views (1 = 100 %).
        /// </summary>
        public double Scale
        {
            get => _scale;
            set => SetField(ref _scale, value);
        }

        public virtual void Dispose()
        {
        }

        protected virtual void CmdOptions_Execute(object obj)
        {
        }
    }
}
