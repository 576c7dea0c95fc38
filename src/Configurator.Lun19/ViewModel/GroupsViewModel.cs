/*
 * Builds the alarm-groups page: one GroupViewModel per group up to Lun19Consts.MaxGroups, all
 * sharing the same configuration model, and then calls CloneGroups on that model.
 */
using System.Collections.ObjectModel;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    public class GroupsViewModel : Lun11ViewModelBase
    {

        #region public propertis

        protected readonly ObservableCollection<GroupViewModel> _groups;
        public ObservableCollection<GroupViewModel> Groups
        {
            get { return _groups; }
        }

        #endregion

        #region constructors

        public GroupsViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _groups = new ObservableCollection<GroupViewModel>();
            CreateGroupViewModelList();
            _model.CloneGroups();
        }

        #endregion

        #region methods
        protected virtual void CreateGroupViewModelList()
        {
            for (var i = 0; i < Lun19Consts.MaxGroups; i++)
            {
                // Using _groups.Count as the index numbers groups 0, 1, 2… in creation order; the
                // as-cast passes null if the model is another proxy type.
                _groups.Add(new GroupViewModel(_model as Lun19ConfigurationProxy, (byte)_groups.Count));
            }
        }
        #endregion

    }
}
