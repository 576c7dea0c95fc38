/*
 * Code-behind for a WPF view that loads its markup, exposes a settable flag, and clears any
 * password box whose entry is not exactly four characters when that box loses focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorbeRex.Lun11Mod3.UI.View
{
    /// <summary>
    /// GroupsView.xaml
    /// </summary>
    public partial class GroupsView 
    {
        public Boolean NeedChangeSelectedGroups { get; set; }

        public GroupsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the control from the sender, so one handler can serve several password boxes;
        /// senders of any other type are ignored.
        /// </summary>
        private void EventLostFocusCode(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                var testString = passwordBox.Password;
                // For example, 123 or 12345 is wiped and 1234 is kept; an empty entry has length
                // 0, so it is cleared and stays empty.
                if (testString.Length != 4) passwordBox.Clear();
            }
        }

        private void lstGroups_KeyDown(object sender, KeyEventArgs e)
        {
          
         
        }
    }
}
