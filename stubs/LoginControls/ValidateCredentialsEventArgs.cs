// Stands in for the LoginControls library's ValidateCredentialsEventArgs (an outside WinForms control library, no
// package serves it): the credentials typed into the LoginDialog; the handler sets Valid or an ErrorMessage.
using System;

namespace LoginControls
{
	public class ValidateCredentialsEventArgs : EventArgs
	{
		public string Username;
		public string Password;
		public bool RememberMe;
		public bool Valid;
		public string ErrorMessage;

		public ValidateCredentialsEventArgs(string username, string password, bool rememberMe)
		{
			Username = username;
			Password = password;
			RememberMe = rememberMe;
		}
	}
}
