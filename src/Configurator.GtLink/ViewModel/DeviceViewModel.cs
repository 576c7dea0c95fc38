/*
 * One bindable device row holding number, type, ID, version, signal, battery, connection state and
 * alerts; every setter stores its value and then raises PropertyChanged with that property's name
 * so a bound view can refresh.
 */
using NorbeRex.GtLink.Model;
using System.ComponentModel;

namespace NorbeRex.GtLink.ViewModel;

public class DeviceViewModel : INotifyPropertyChanged
{
  private int _n;
  /// <summary>
  /// The string fields start as null until assigned, so bound text shows empty until the first set.
  /// </summary>
  private string _deviceType;
  private string _id;
  private int _version;
  private int _signal;
  private string _battery;
  private bool _connected;
  private string _alerts;

  /// <summary>
  /// Like every setter here, it raises the notification even when the new value equals the old one,
  /// so setting N to 3 twice fires two events.
  /// </summary>
  public int N { get => _n; 
    set
    {
      _n = value;
      OnPropertyChanged (nameof (N));
    }
  }
  public string DeviceType { get => _deviceType; 
    set
    {
      _deviceType = value;
      OnPropertyChanged (nameof (DeviceType));
    }
  }
  public string ID { get => _id;      
    set
    {
      _id = value;
      OnPropertyChanged (nameof (ID));
    }
  }
  public int Version { get => _version; 
    set
    {
      _version = value;
      OnPropertyChanged (nameof (Version));
    }
  }
  public int Signal { get => _signal; 
    set
    {
      _signal = value;
      OnPropertyChanged (nameof (Signal));
    }
  }
  public string Battery { get => _battery; 
    set
    {
      _battery = value;
      OnPropertyChanged (nameof (Battery));
    }
  }
  public bool Connected { get => _connected; 
    set
    {
      _connected = value;
      OnPropertyChanged (nameof (Connected));
    }
  }
  public string Alerts { get => _alerts; 
    set
    {
      _alerts = value;
      OnPropertyChanged (nameof (Alerts));
    }
  }

  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// The null-conditional call makes raising an event with no subscribers do nothing instead of
  /// throwing.
  /// </summary>
  protected void OnPropertyChanged (string name)
  {
    PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (name));
  }
}
