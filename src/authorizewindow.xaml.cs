/*
 * Modal password dialog that trims the typed text and compares it with a fixed string. A match
 * sets DialogResult to true, which closes the dialog. A mismatch shows a message and keeps the
 * dialog open. The OK button and the Return key follow the same path. Cancel sets DialogResult to
 * false.
 */
using IxbeZo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxbeZo
{
    /// <summary>
    /// AuthorizeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeWindow : System.Windows.Window
    {
        public AuthorizeWindow()
        {
            InitializeComponent();
            FocusManager.SetFocusedElement(this, passwordBox_Super); //focus for the proper element
            passwordBox_Super.SelectAll();
            passwordBox_Super.Focus();
        }

        private Boolean CheckPassword()
        {
            // Writing the trimmed text back also updates what the box holds, so a second attempt
            // starts from the trimmed value.
            passwordBox_Super.Password = passwordBox_Super.Password.Trim(); //trim space automatically
            string inputStr = passwordBox_Super.Password;

            if (inputStr=="PASSWORD_PLACEHOLDER")
            {

                return true;
            }
            else
            {
                MessageBox.Show("Error input!", "Message", MessageBoxButton.OK);
                return false; 
            }
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPassword())
            {
                // Setting DialogResult works only when the window was opened with ShowDialog;
                // otherwise it throws InvalidOperationException.
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void passwordBox_Super_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers the check, and other keys pass through untouched.
            bool _uint_handled = (e.Key == Key.Return);
            if (_uint_handled)   
            { 
              if (CheckPassword())
                {
                    this.DialogResult = true;
                    this.Close();
                }
            }
        }
    }
}
