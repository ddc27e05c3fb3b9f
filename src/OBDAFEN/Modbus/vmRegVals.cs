/*
 * Wraps single Modbus register values as bindable objects: setting val stores it and raises
 * PropertyChanged for "val" so bound views refresh, while addr is a plain property with no
 * notification.
 */
namespace OBDAFEN.Modbus
{
    public class RegInt16Val : System.ComponentModel.INotifyPropertyChanged
    {
        private int _val;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public int addr { get; set; }
        public int val
        {
            get
            {
                return _val;
            }
            set
            {
                _val = value;
                // The event fires on every set, even when the value is unchanged; the null check
                // skips it when nobody has subscribed.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("val"));
                }
            }
        }
    };

    public class RegBoolVal : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _val;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public int addr { get; set; }
        public bool val
        {
            get
            {
                return _val;
            }
            set
            {
                // The value is stored before the event is raised, so a handler that reads val
                // during the event sees the new value.
                _val = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("val"));
                }
            }
        }
    };
}
