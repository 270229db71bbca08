using System.ComponentModel;

namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
    /// <summary>
    /// The BeanHopper message classes' base: the XML handling of the ITSO entity base, as a self
    /// serializing object that reports its property changes.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD")]
    public class EntityBase<T> : Selleno.Velrirel.BeanHopper.ITSO.Entities.EntityBase<T>, ISelfSerializing, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
