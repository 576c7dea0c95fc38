/*
 * Every setter stores its value and then calls OnPropertyChanged with the property's name, raising
 * PropertyChanged even when the value is unchanged. Updated and Refreshed are plain events that
 * derived classes fire through RaiseUpdated and RaiseRefreshed, and Update is an empty hook for
 * them to override. Image and the three flags carry XmlIgnore, so of the members declared here
 * XmlSerializer writes only DisplayName.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.CommonViewModel
{
    /// <summary>
    /// Base class of every view model: property change notification,
    /// publisher/subscriber of model updates and the undo/expert-mode flags.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IPublisher, ISubscriber
    {
        private string _displayName;
        private object _image;
        private bool _isUndo;
        private bool _isUndoImeiRead;
        private bool _isParamsExtend;

        public ViewModelBase()
        {
        }

        public ViewModelBase(string displayName)
        {
            _displayName = displayName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Updated and Refreshed carry only EventArgs.Empty, so listeners learn which object fired
        /// from the sender.
        /// </summary>
        public event EventHandler Updated;

        public event EventHandler Refreshed;

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        [XmlIgnore]
        public virtual object Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        [XmlIgnore]
        public bool IsUndo
        {
            get { return _isUndo; }
            set
            {
                _isUndo = value;
                OnPropertyChanged("IsUndo");
            }
        }

        [XmlIgnore]
        public bool IsUndoImeiRead
        {
            get { return _isUndoImeiRead; }
            set
            {
                _isUndoImeiRead = value;
                OnPropertyChanged("IsUndoImeiRead");
            }
        }

        [XmlIgnore]
        public bool IsParamsExtend
        {
            get { return _isParamsExtend; }
            set
            {
                _isParamsExtend = value;
                OnPropertyChanged("IsParamsExtend");
            }
        }

        /// <summary>
        /// Refreshes the view model from its model (ISubscriber).
        /// </summary>
        public virtual void Update()
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the event once. A handler removed on another thread
            // between the check and the call therefore cannot cause a null reference, and with no
            // subscribers nothing happens.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Re-raises PropertyChanged for all properties of the given view model,
        /// so every binding to it reads its values again.
        /// </summary>
        protected void UpdateBinding(object vm)
        {
            // Any object may be passed; null or a non-ViewModelBase returns without effect. The
            // call goes through the target's OnPropertyChanged, so overrides in its type run too.
            var viewModel = vm as ViewModelBase;
            if (viewModel == null)
                return;
            viewModel.OnPropertyChanged(string.Empty);
        }

        protected void RaiseUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseRefreshed()
        {
            Refreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
