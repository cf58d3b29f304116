/*
 * Defines a bare View that exposes a bindable collection of EntityClass items and an ItemSelected
 * event.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace FenraRen
{
    public class ExtendedListView: View
    {
        public ExtendedListView()
        {
        }

        /// <summary>
        /// The default collection is created per instance, so every instance without its
        /// own Items gets its own.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(ObservableCollection<EntityClass>), typeof(ExtendedListView), null, defaultValueCreator: bindable => new ObservableCollection<EntityClass>());

        public ObservableCollection<EntityClass> Items
        {
            get { return (ObservableCollection<EntityClass>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        /// <summary>
        /// Raises ItemSelected with this view as sender, and only when a handler is attached.
        /// </summary>
        public void NotifyItemSelected(object item)
        {
            if (ItemSelected != null)
                ItemSelected(this, new SelectedItemChangedEventArgs(item));
        }

        public void NotifyAdapterDatasetChanged()
        {

        }
    }
}
