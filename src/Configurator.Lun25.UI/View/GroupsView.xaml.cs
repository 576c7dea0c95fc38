/*
 * Code-behind for a WPF user control that loads its markup and enforces a four-character length on
 * password box entries when they lose focus. It also exposes a settable boolean property and a
 * key-down handler.
 */
namespace NorbeRex.Lun25.UI.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using NorbeRex.Lun25;

    /// <summary>Interaction logic for GroupsView.xaml</summary>
    public partial class GroupsView : UserControl
    {
        #region Public Constructors

        public GroupsView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        public bool NeedChangeSelectedGroups { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on focus loss and ignores any sender that is not a PasswordBox.
        /// </summary>
        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            var txt = sender as PasswordBox;
            if (txt != null)
            {
                var str = txt.Password;

                // A password of exactly 4 characters is kept, while "123" or "12345" is wiped, so
                // the box holds either four characters or nothing.
                if (str.Length != 4)
                {
                    txt.Clear();
                }
            }
        }
	    private void lstGroups_KeyDown(object sender, KeyEventArgs e)
	    {
		    
	    }

	    #endregion
    }
}
