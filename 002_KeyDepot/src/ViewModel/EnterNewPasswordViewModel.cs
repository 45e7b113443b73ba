/*
 * Backs the dialog that replaces one entry's password. Each change to NewPassword or
 * RepeatPassword updates the strength Score, the MatchPw flag and SaveActive. SaveNewPassword
 * encrypts NewPassword with the entry's own salt, writes it into the entry held by
 * PasswordEntryFormViewModel.Instance and closes EnterNewPasswordWindow.Instance. Instance always
 * points to the most recently constructed view model.
 */
using System;
using System.Security;
using System.Windows.Input;
using AbGui.Commands;
using AbSettings;
using KeyDepot.Utils;
using KeyDepot.Controls.Windows;

namespace KeyDepot.ViewModel
{
    class EnterNewPasswordViewModel : ViewModelBase
    {
        bool _saveActive;
        bool _matchPw;
        SecureString _newPassword;
        SecureString _repeatPassword;
        PasswordStrengthMeter.PasswordScore _score;

        public static EnterNewPasswordViewModel Instance
        {
            get;
            set;
        }

        public EnterNewPasswordViewModel()
        {
            Instance = this;
        }

        public bool SaveActive
        {
            get { return _saveActive; }
            set
            {
                _saveActive = value;
                InvokePropertyChanged("SaveActive");
            }
        }

        public bool MatchPw
        {
            get { return _matchPw; }
            set
            {
                _matchPw = value;
                InvokePropertyChanged("MatchPw");
            }
        }

        public PasswordStrengthMeter.PasswordScore Score
        {
            get { return _score; }
            set
            {
                _score = value;
                InvokePropertyChanged("Score");
                InvokePropertyChanged("ScoreInt");
            }
        }

        public int ScoreInt
        {
            get
            {
                // Same scale as Score inverted: 5 minus the score's numeric value.
                return (5 - (int)_score);
            }
        }

        public SecureString NewPassword
        {
            get { return _newPassword; }
            set
            {
                // An empty input is stored too, resets the score and disables Save, so a cleared
                // field cannot match the repeat field later.
                if (value.Length > 0)
                {
                    _newPassword = value;
                    // Strength is measured only for a non-empty value.
                    Score = PasswordStrengthMeter.CheckStrength(value.SecureStringToString());
                    MatchPw = CheckMatchPassword();
                    if (MatchPw)
                    {
                        SaveActive = true;
                    }
                    else
                    {
                        SaveActive = false;
                    }
                    InvokePropertyChanged("NewPassword");
                }
                else
                {
                    _newPassword = value;
                    Score = PasswordStrengthMeter.PasswordScore.Blank;
                    // Save stays off until both fields are filled again and match.
                    SaveActive = false;
                }
                
            }
        }

        public SecureString RepeatPassword
        {
            get { return _repeatPassword; }
            set
            {
                _repeatPassword = value;
                InvokePropertyChanged("RepeatPassword");
                // The meter also scores the repeat field, so it shows the strength of whichever
                // field changed last.
                Score = PasswordStrengthMeter.CheckStrength(value.SecureStringToString());
                MatchPw = CheckMatchPassword();
                if (MatchPw)
                {
                    SaveActive = true;
                }
                else
                {
                    SaveActive = false;
                }

            }
        }

        public bool CheckMatchPassword()
        {
            // Both fields must be non-null and non-empty and their plain-text forms equal, so two
            // empty fields never count as a match.
            if(NewPassword != null && RepeatPassword != null && NewPassword.Length > 0 && RepeatPassword.Length >0 &&  NewPassword.SecureStringToString().Equals(RepeatPassword.SecureStringToString()))
            {
                return true;
            }
            return false;
        }

        public ICommand SaveNewPassword
        {
            get
            {
                // A new command is built each time the property is read.
                return new DelegateCommand((param) =>
                {
                    try
                    {
                        var formViewModel = PasswordEntryFormViewModel.Instance;
                        // Encrypted with the entry's existing passwordsalt, the same salt
                        // AesDecryption uses when the password is later copied.
                        formViewModel.PasswordEntry.password = SimpleAes.AesEncryption(NewPassword.SecureStringToString(),
                            formViewModel.PasswordEntry.passwordsalt);
                        formViewModel.InvokePropertyChanged("password");
                        // The window closes only after the entry was updated; on an exception it
                        // stays open and the error is logged.
                        EnterNewPasswordWindow.Instance.Close();
                    }
                    catch (Exception ex)
                    {
                        G.log("Something goes wrong to save the new Password to PasswordEntry. Error:"+ex.GetBaseException());
                    }        
                });
            }

        }

    }
}
