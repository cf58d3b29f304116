// Stands in for Xamarin.Forms.Expander of Xamarin.Forms 4.x (dropped in 5.0), under the default XAML namespace as it
// was there: the Header shows always, the Content only while IsExpanded; tapping the Header toggles IsExpanded.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "Xamarin.Forms")]

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).ShowContent());

        View header, content;

        public Expander() => Spacing = 0;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public View Header
        {
            get => header;
            set
            {
                if (header != null) Children.Remove(header);
                header = value;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
                header.GestureRecognizers.Add(tap);
                Children.Insert(0, header);
            }
        }

        public View Content
        {
            get => content;
            set
            {
                if (content != null) Children.Remove(content);
                content = value;
                Children.Add(content);
                ShowContent();
            }
        }

        void ShowContent()
        {
            if (content != null) content.IsVisible = IsExpanded;
        }
    }
}
