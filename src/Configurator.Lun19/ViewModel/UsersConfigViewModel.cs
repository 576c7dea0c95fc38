/*
 * Holds the 128 user rows of a Lun19 configuration and coordinates selection between them. A click
 * on a row raises OnKeyChanged. The handler looks at the previously selected row through the
 * shared VariablesGglobal, clears any password that its last validation marked as a duplicate, and
 * records the new selection as the old one for the next click. Update rebuilds the rows only when
 * the shared update flag is 1.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun19.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun19.ViewModel
{
    public class UsersConfigViewModel : Lun11ViewModelBase
    {
        private readonly ObservableCollection<UserConfigViewModel> _users = new ObservableCollection<UserConfigViewModel>();
        private VariablesGglobal _varG;

        public UsersConfigViewModel(VariablesGglobal varG, BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _varG = varG;
            CreateUserViewModelList();
            Update();
        }

        public ObservableCollection<UserConfigViewModel> Users
        {
            get { return _users; }
        }

        private void CreateUserViewModelList()
        {
            _users.Clear();
            // Rows 0 to 127; each row indexes the model's Users list by its slot, so that list
            // needs at least 128 entries.
            for (int i = 0; i < 128; i++)
            {
                var user = new UserConfigViewModel(_varG, _model, i);
                user.OnKeyChanged += OnKeyChangedEvent;
                _users.Add(user);
            }
        }
        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            // Выбрали новый пользователя, обнуляем пароли у пользователя, с которым работали, в случае если пароли с ошибками!
            if (_varG.TmpCodeOld > 0 && _users.Count > 0)
            {
                UserConfigViewModel usr = _users[_varG.TmpCodeOld - 1];

                // Clearing applies only when a 4-character password exists. "22222" clears the
                // main password, "33333" the duress one, and for "11111" CodeFlag picks the field
                // edited last.
                if (usr.Password.Length == 4 || usr.DuressPassword.Length == 4)
                {
                    if (usr.ResultValidationErr == "22222")
                        usr.Password = string.Empty;

                    if (usr.ResultValidationErr == "33333")
                        usr.DuressPassword = string.Empty;

                    if (usr.ResultValidationErr == "11111")
                    {
                        if (_varG.CodeFlag == 1)
                            usr.Password = string.Empty;

                        if (_varG.CodeFlag == 2)
                            usr.DuressPassword = string.Empty;

                        _varG.CodeFlag = 0;
                    }

                    usr.ResultValidationErr = string.Empty;
                }
                UpdateBinding(this);
            }

            // Runs even with no earlier selection, so the next click finds this row in TmpCodeOld.
            _varG.TmpCodeOld = _varG.TmpCodeNew;
        }

        public override void Update()
        {
            if (_varG.update == 1)
            {
                _varG.update = 0;
                CreateUserViewModelList();
            }
            // Reuses the selection handler to clean up the row currently recorded; the -1 argument
            // is never read.
            OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));

            RaiseRefreshed();

            UpdateBinding(this);
        }
    }
}
