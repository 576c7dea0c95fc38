using System.ComponentModel;

namespace Configurator.ViewModel
{
    //базовый класс модели представления
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        //событие, возниокающее в случае изменения значении хотя бы одного бинден свойства
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                //вызов события
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
