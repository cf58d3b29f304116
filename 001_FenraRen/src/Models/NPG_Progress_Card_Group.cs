using System.Collections.ObjectModel;

namespace FenraRen.Models
{
    /// <summary>One quarter's progress cards, a group of the progress card list that its header expands or collapses.</summary>
    public class NPG_Progress_Card_Group : ObservableCollection<NPG_Progress_Card_Model>
    {
        public NPG_Progress_Card_Group(string title, bool expanded = false)
        {
            Title = title;
            Expanded = expanded;
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool Expanded { get; set; }
        public string StateIcon => Expanded ? "collapse.png" : "expand.png";
    }
}
