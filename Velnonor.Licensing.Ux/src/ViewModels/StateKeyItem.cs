/*
 * Wraps a rehostable key entry with the outcome of a transfer attempt, and raises PropertyChanged
 * whenever TransferFailed or ErrorMessage is set so that bound views refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Velnonor.Licensing.Ux.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class StateKeyItem : KeyItem, INotifyPropertyChanged
    {
	    private bool _transferFailed;
	    private string _errormessage;

		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		public bool TransferFailed
		{
			get { return _transferFailed; }
			set { _transferFailed = value; OnPropertyChanged("TransferFailed"); }
		}

		public string ErrorMessage
		{
			get { return _errormessage; }
			set { _errormessage = value; OnPropertyChanged("ErrorMessage"); }
		}

		public StateKeyItem()
		{
			TransferFailed = false;
		}
		/// <summary>
		/// Raises on every set, even when the value is unchanged, so the two setters above always
		/// notify.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
	    {
		    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	    }
    }
}
