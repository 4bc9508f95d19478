/*
 * Abstract base that view models inherit to get property-change notification, a pair of busy
 * flags, a read-only flag, a title and message dialogs. The IsBusy, IsNotBusy and Title setters
 * raise PropertyChanged only when the value really changes, while IsReadOnly raises it on every
 * assignment. Dialog helpers pass straight through to Framework.AppContext.Current. Derived
 * classes must implement Refresh.
 */
namespace TormeVo.WpfApp.ViewModels
{
	using System;

	using System.ComponentModel;
	using System.Windows;

	using TormeVo.WpfApp.Models;
	using TormeVo.WpfApp.Framework;

	/// <summary>
	/// Base class for View Model
	/// </summary>
	public abstract class _ViewModelBase : INotifyPropertyChanged
	{
		#region Members
		private bool _isReadOnly = true;
		private bool _isBusy;
		/// <summary>
		/// Starts false like _isBusy, so both flags read false until SetIsBusy or a setter runs.
		/// </summary>
		private bool _isNotBusy;
		private string _title = "Default";
		#endregion

		#region Constructor
		public _ViewModelBase()
		{ }
		#endregion

		#region Events
		/// <summary>
		/// Occurs when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Method that raises PropertyChanged for specfied property
		/// </summary>
		/// <param name="propertyName">Name of property</param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// With no subscribers nothing is raised and no event args are built.
			if (this.PropertyChanged != null)
			{
				PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, e);
			}
		}
		#endregion

		/// <summary>
		/// A derived class will provide an implementation of this method.
		/// </summary>
		public abstract void Refresh();


		/// <summary>
		/// Sets both flags from one value, e.g. SetIsBusy(true) gives IsBusy true and IsNotBusy
		/// false, and each flag raises PropertyChanged only if it changed.
		/// </summary>
		public void SetIsBusy(bool isBusy)
		{
			this.IsBusy = isBusy;
			this.IsNotBusy = !isBusy;
		}

		#region Properties
		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				if (_isBusy != value)
				{
					_isBusy = value;
					SendPropertyChanged("IsBusy");
				}
			}
		}
		public bool IsNotBusy
		{
			get { return _isNotBusy; }
			set
			{
				if (_isNotBusy != value)
				{
					_isNotBusy = value;
					SendPropertyChanged("IsNotBusy");
				}
			}
		}
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				// There is no equality check here, so each assignment raises PropertyChanged even
				// when the value is the same.
				_isReadOnly = value;
				SendPropertyChanged("IsReadOnly");
			}
		}
		public virtual String Title
		{
			get
			{
				return _title;
			}
			set
			{
				// String equality compares content, so assigning an equal string raises no event.
				if (_title == value)
					return;

				_title = value;
				SendPropertyChanged("Title");
			}
		}
		#endregion

		/// <summary>
		/// These helpers read Framework.AppContext.Current on each call, so it must be set before
		/// any of them runs.
		/// </summary>
		protected void ShowInformationMessage(String title, String message)
		{
			Framework.AppContext.Current.ShowInformationMessage(title, message);
		}
		protected void ShowWarningMessage(string title, string message)
		{
			Framework.AppContext.Current.ShowWarningMessage(title, message);
		}
		protected void ShowErrorMessage(string title, string message)
		{
			Framework.AppContext.Current.ShowErrorMessage(title, message);
		}
		/// <summary>
		/// The Yes/No helpers are public and return the MessageBoxResult the context reports.
		/// </summary>
		public MessageBoxResult ShowQuestionYesNo(String title, String message)
		{
			return Framework.AppContext.Current.ShowQuestionYesNo(title, message);
		}
		public MessageBoxResult ShowWarningYesNo(string title, string message)
		{
			return Framework.AppContext.Current.ShowWarningYesNo(title, message);
		}
	}
}
