/*
 * Holds one licensed product as a list row. Only ProductName and HostKey raise PropertyChanged;
 * every other property is plain, so it must be set before the view reads it. IsExpired compares
 * ExpirationDate with local time on each read.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Velnonor.Licensing.UI.ViewModels;

public class ProductItemViewModel : INotifyPropertyChanged
{
    private string _productName;
    private string _hostKey;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills the name when the caller omits it; the setters here pass nameof
    /// explicitly.
    /// </summary>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public int EmsId { get; set; }

    public string ProductName
    {
        get => _productName;
        set
        {
            _productName = value;
            NotifyPropertyChanged(nameof(ProductName));
        }
    }

    public string LicenseType { get; set; }

    public string DaysLeftText { get; set; }

    public int DaysLeft { get; set; }

    public string HostKey
    {
        get => _hostKey;
        set
        {
            _hostKey = value;
            NotifyPropertyChanged(nameof(HostKey));
        }
    }

    public string HostName { get; set; }

    public string Scope { get; set; }

    public bool LoggedIn { get; set; }

    public string ToolTip { get; set; }

    public DateTime ExpirationDate { get; set; }

    /// <summary>
    /// The comparison is inclusive: a date equal to now counts as expired, and an unset date
    /// (DateTime.MinValue) always does.
    /// </summary>
    public bool IsExpired => ExpirationDate <= DateTime.Now;

    public bool IsSelected { get; set; }
}
