// Stands in for the Android renderer's drawing: the pages on top as text, and the list of what a user can reach on them.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FenraRen.Host
{
    /// <summary>One thing on the screen a command can reach.</summary>
    class Node
    {
        public Element El;
        public string Kind, Name, Text;
        public int Layer;
        public Node Row;             // the list row it sits in
        public ListView List;        // rows of a ListView
        public int Group = -1, Index;
        public Cell Cell;
        public ItemsView Items;      // rows of a CollectionView
        public object Item;
        public ToolbarItem Tool;
        public Span Span;
    }

    class Scene
    {
        public readonly List<string> Lines = new();
        public readonly List<Node> Nodes = new();
        readonly Dictionary<object, string> names = new(ReferenceEqualityComparer.Instance);
        int layer;

        static readonly FieldInfo scopeValues = typeof(NameScope).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly ConditionalWeakTable<Type, FieldInfo[]> fieldsOf = new();

        /// <summary>The pages a device shows now, parent first: the main page's chain (or the top modal's) and the popups.</summary>
        public static List<Page> Shown(Application app)
        {
            var list = new List<Page>();
            if (app?.MainPage == null) return list;
            var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
            Chain(modal ?? app.MainPage, list);
            foreach (var p in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack) Chain(p, list);
            return list;
        }

        static void Chain(Page p, List<Page> list)
        {
            if (p == null) return;
            list.Add(p);
            if (p is FlyoutPage f) { Chain(f.Flyout, list); Chain(f.Detail, list); }
            else if (p is IPageContainer<Page> c) Chain(c.CurrentPage, list);
        }

        /// <summary>The page whose content is on the screen (the leaf of the chain).</summary>
        public static Page Leaf(Page p)
        {
            while (true)
            {
                if (p is FlyoutPage f) p = f.Detail;
                else if (p is IPageContainer<Page> c && c.CurrentPage != null) p = c.CurrentPage;
                else return p;
            }
        }

        public static FlyoutPage Flyout(Application app)
        {
            Page p = app?.MainPage;
            while (p != null)
            {
                if (p is FlyoutPage f) return f;
                p = p is IPageContainer<Page> c ? c.CurrentPage : null;
            }
            return null;
        }

        public static void Render(Element e)
        {
            // This only marks the element as platform-enabled and makes no native view, unlike the
            // Android renderers, which create one for each element.
            if (e is VisualElement v && !v.IsPlatformEnabled) v.IsPlatformEnabled = true;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList()) Render(c);
        }

        public Scene(Application app, IEnumerable<string> dialogs, IEnumerable<string> notes)
        {
            if (app?.MainPage == null) { Lines.Add("(no page)"); return; }
            var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
            var root = modal ?? app.MainPage;
            var page = Leaf(root);
            Render(root);
            var title = page.Title ?? (page.Parent as Page)?.Title;
            var nav = page.Parent as NavigationPage;
            Lines.Add("== " + (string.IsNullOrEmpty(title) ? page.GetType().Name : title + " (" + page.GetType().Name + ")") + " ==" + (nav != null && nav.Navigation.NavigationStack.Count > 1 ? "  (back)" : ""));
            var tools = new List<ToolbarItem>();
            for (Element p = page; p is Page pg; p = p.Parent) tools.AddRange(pg.ToolbarItems);
            if (tools.Count > 0)
            {
                Name(page);
                Lines.Add("toolbar: " + string.Join(" ", tools.Select(t => "[" + (t.Text ?? NameOf(t) ?? Src(t.IconImageSource)) + "]")));
                foreach (var t in tools) Nodes.Add(new Node { Kind = "toolbar", Tool = t, Text = t.Text ?? Src(t.IconImageSource), Name = NameOf(t), Layer = 0 });
            }
            if (page.Parent is TabbedPage tabs)
            {
                Lines.Add("tabs: " + string.Join(" ", tabs.Children.Select(t => t == page ? "[*" + t.Title + "*]" : "[" + t.Title + "]")));
                foreach (var t in tabs.Children) Nodes.Add(new Node { Kind = "tab", El = t, Text = t.Title, Layer = 0 });
            }
            Page(page);
            if (page.IsBusy) Lines.Add("(busy)");
            var fly = Flyout(app);
            if (fly != null && fly.IsPresented && modal == null)
            {
                layer = 1;
                Lines.Add("-- side menu (" + fly.Flyout.Title + ") --");
                Page(fly.Flyout);
            }
            foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack)
            {
                layer++;
                Render(popup);
                Lines.Add("-- popup " + popup.GetType().Name + " --");
                Page(popup);
            }
            if (Acr.UserDialogs.UserDialogs.LoadingText != null) Lines.Add(".. " + Acr.UserDialogs.UserDialogs.LoadingText + " ..");
            Lines.AddRange(notes.Select(n => ">> " + n));
            Lines.AddRange(dialogs);
        }

        void Page(Page page)
        {
            Name(page);
            if (page is ContentPage cp && cp.Content != null) Lines.AddRange(Walk(cp.Content, null).Select(l => "  " + l));
            else if (page is not ContentPage) Lines.AddRange(Walk(page, null).Select(l => "  " + l));
        }

        /// <summary>Learns the x:Names of an element's namescope and of its fields (XAML fields of pages and views).</summary>
        void Name(Element e)
        {
            if (NameScope.GetNameScope(e) is NameScope ns && scopeValues?.GetValue(ns) is Dictionary<object, string> vals)
                foreach (var kv in vals) names.TryAdd(kv.Key, kv.Value);
            var t = e.GetType();
            if (t.Assembly == typeof(Element).Assembly) return;
            var fields = fieldsOf.GetValue(t, ty =>
            {
                var list = new List<FieldInfo>();
                for (var x = ty; x != null && x.Assembly != typeof(Element).Assembly; x = x.BaseType)
                    list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => typeof(Element).IsAssignableFrom(f.FieldType) || typeof(ToolbarItem).IsAssignableFrom(f.FieldType)));
                return list.ToArray();
            });
            foreach (var f in fields)
                if (f.GetValue(e) is object v && !f.Name.Contains('<')) names.TryAdd(v, f.Name);
        }

        string NameOf(object e) => names.TryGetValue(e, out var n) ? n : (e as Element)?.AutomationId;

        static bool Tappable(View v) => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        Node Add(Element e, string kind, string text, Node row)
        {
            var n = new Node { El = e, Kind = kind, Name = NameOf(e), Text = text, Layer = layer, Row = row };
            Nodes.Add(n);
            return n;
        }

        /// <summary>An image's file, address, glyph or embedded resource name.</summary>
        public static string Src(ImageSource s)
        {
            var src = s switch
            {
                FileImageSource f => f.File,
                UriImageSource u => u.Uri?.ToString(),
                FontImageSource g => g.Glyph,
                StreamImageSource st => Captured(st.Stream, 3) ?? "image",
                _ => null
            };
            var i = src?.IndexOf("Resources.") ?? -1;
            return string.IsNullOrEmpty(src) ? null : i >= 0 ? src[(i + 10)..] : src;
        }

        /// <summary>The resource name a stream delegate (ImageSource.FromResource) holds.</summary>
        static string Captured(Delegate d, int depth)
        {
            if (d?.Target == null || depth == 0) return null;
            foreach (var f in d.Target.GetType().GetFields())
            {
                var v = f.GetValue(d.Target);
                if (v is string text) return text;
                if (v is Delegate inner && Captured(inner, depth - 1) is string found) return found;
            }
            return null;
        }

        /// <summary>The lines an element shows (a leaf is one line; rows of a horizontal layout or grid are joined).</summary>
        List<string> Walk(Element e, Node row)
        {
            var lines = new List<string>();
            if (e is VisualElement ve && !ve.IsVisible) return lines;
            Name(e);
            var off = e is VisualElement { IsEnabled: false } ? " (disabled)" : "";
            var box = e is View tv && Tappable(tv) && e is not Label && e is not Image ? Add(e, "tap", null, row) : null;
            switch (e)
            {
                case Label l:
                    var text = l.FormattedText?.ToString() ?? l.Text;
                    if (string.IsNullOrWhiteSpace(text)) return lines;
                    Add(e, Tappable(l) ? "tap" : "label", text, row);
                    if (l.FormattedText != null)
                        foreach (var s in l.FormattedText.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                        { var n = Add(e, "tap", s.Text, row); n.Span = s; }
                    lines.Add(Tappable(l) || l.FormattedText?.Spans.Any(s => s.GestureRecognizers.Count > 0) == true ? "[" + text.Trim() + "]" : text.Trim());
                    return lines;
                case Button b:
                    Add(e, "button", b.Text, row);
                    lines.Add("[" + b.Text + off + "]");
                    return lines;
                case ImageButton ib:
                    Add(e, "button", Src(ib.Source), row);
                    lines.Add("[img " + (NameOf(e) ?? Src(ib.Source)) + off + "]");
                    return lines;
                case InputView iv:
                    var ph = iv switch { Entry en => en.Placeholder, Editor ed => ed.Placeholder, SearchBar sb => sb.Placeholder, _ => null };
                    Add(e, "entry", ph, row);
                    var val = iv.Text ?? "";
                    if (iv is Entry { IsPassword: true }) val = new string('*', val.Length);
                    lines.Add("{" + string.Join(" ", new[] { NameOf(e), string.IsNullOrEmpty(ph) ? null : "\"" + ph + "\"" }.Where(x => x != null)) + ": " + val + off + "}");
                    return lines;
                case Picker p:
                    Add(e, "picker", p.Title, row);
                    lines.Add("<" + (NameOf(e) ?? p.Title) + ": " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-") + " | " + string.Join(", ", p.Items) + off + ">");
                    return lines;
                case DatePicker dp:
                    Add(e, "picker", null, row);
                    lines.Add("<" + NameOf(e) + ": " + dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format) + off + ">");
                    return lines;
                case TimePicker tp:
                    Add(e, "picker", null, row);
                    // Prints the raw TimeSpan and skips Format, unlike Forms, which shows the time
                    // in Format ("t" by default).
                    lines.Add("<" + NameOf(e) + ": " + tp.Time + off + ">");
                    return lines;
                case CheckBox cb:
                    Add(e, "check", null, row);
                    lines.Add((cb.IsChecked ? "[x] " : "[ ] ") + NameOf(e) + off);
                    return lines;
                case Switch sw:
                    Add(e, "check", null, row);
                    lines.Add((sw.IsToggled ? "[on] " : "[off] ") + NameOf(e) + off);
                    return lines;
                case RadioButton rb:
                    Add(e, "check", rb.Content?.ToString(), row);
                    lines.Add((rb.IsChecked ? "(o) " : "( ) ") + (rb.Content?.ToString() ?? NameOf(e)) + off);
                    return lines;
                case Image im:
                    var src = Src(im.Source);
                    if (Tappable(im)) { Add(e, "tap", src, row); lines.Add("[img " + (NameOf(e) ?? src) + "]"); }
                    else if (src != null) lines.Add("(img " + src + ")");
                    return lines;
                case ActivityIndicator ai:
                    if (ai.IsRunning) lines.Add("(busy)");
                    return lines;
                case ListView lv:
                    return List(lv, row);
                case ItemsView iv2:
                    return Items(iv2, row);
                case WebView wv:
                    // Shows only the address or a placeholder; no page is loaded, unlike Android's
                    // WebView.
                    lines.Add("(web " + ((wv as CustomWebView)?.Uri ?? (wv.Source is UrlWebViewSource u ? u.Url : "page")) + ")");
                    return lines;
                case ExtendedListView el:
                    lines.Add("list " + NameOf(el) + ":");
                    foreach (var it in el.Items ?? new())
                    {
                        lines.Add("  " + it.Title);
                        // a child without a title is a points statement: its fields, as the native list shows them
                        lines.AddRange((it.ChildItems ?? new()).Select(c => "    " + (c.Title ?? string.Join("  ", typeof(EntityClass).GetProperties()
                            .Where(p => p.PropertyType == typeof(string) && !p.Name.EndsWith("Icon") && p.GetValue(c) is string v && v != "")
                            .Select(p => p.Name + ": " + p.GetValue(c))))));
                    }
                    return lines;
            }
            var kids = ((IElementController)e).LogicalChildren.ToList();
            // Grid children are grouped by row only, with column, span and size left out, where
            // Android places each child by its measured bounds.
            var groups = e is Grid ? kids.GroupBy(k => Grid.GetRow(k)).OrderBy(x => x.Key).Select(x => x.ToList()).ToList()
                : e is StackLayout { Orientation: StackOrientation.Horizontal } ? new List<List<Element>> { kids }
                : kids.Select(k => new List<Element> { k }).ToList();
            foreach (var grp in groups)
            {
                var parts = grp.Select(k => Walk(k, row)).Where(p => p.Count > 0).ToList();
                if (parts.Count > 1 && parts.All(p => p.Count == 1)) lines.Add(string.Join("  ", parts.Select(p => p[0])));
                else foreach (var p in parts) lines.AddRange(p);
            }
            if (box != null && lines.Count > 0)
            {
                // a tap target around other views: [ ... ], its pictures left out when it has words
                var words = lines.Select(l => System.Text.RegularExpressions.Regex.Replace(l, @"\(img [^)]*\)\s*", "").Trim()).Where(l => l.Length > 0).ToList();
                if (words.Count > 0) lines = words;
                box.Text = string.Join(" ", lines);
                lines[0] = "[" + lines[0];
                lines[^1] += "]";
            }
            return lines;
        }

        List<string> List(ListView lv, Node row)
        {
            var lines = new List<string>();
            var n = Add(lv, "list", null, row);
            lines.Add("list " + (n.Name ?? "") + ":");
            if (lv.Header is View header) lines.AddRange(Walk(header, row).Select(l => "  " + l));
            ITemplatedItemsList<Cell> t = lv.TemplatedItems;
            int k = 0;
            // Every row is written out, where Android's list makes cells only for the rows in
            // view.
            if (lv.IsGroupingEnabled)
                for (int g = 0; g < t.Count; g++)
                {
                    var grp = t.GetGroup(g);
                    var head = grp.HeaderContent != null ? CellText(grp.HeaderContent, null) : lv.GroupDisplayBinding != null ? grp.BindingContext?.ToString() : null;
                    if (!string.IsNullOrEmpty(head)) lines.Add("  # " + head);
                    for (int i = 0; i < grp.Count; i++) lines.Add(Row(lv, g, i, grp[i], ++k));
                }
            else
                for (int i = 0; i < t.Count; i++) lines.Add(Row(lv, -1, i, t[i], ++k));
            if (lv.Footer is View footer) lines.AddRange(Walk(footer, row).Select(l => "  " + l));
            return lines;
        }

        string Row(ListView lv, int g, int i, Cell c, int k)
        {
            var n = Add(lv, "row", null, null);
            n.List = lv; n.Group = g; n.Index = i; n.Cell = c; n.Item = c.BindingContext; n.Name = null;
            var text = CellText(c, n);
            n.Text = text;
            return "  " + k + ". " + text;
        }

        string CellText(Cell c, Node row)
        {
            Name(c);
            switch (c)
            {
                case TextCell tc: return string.Join(" | ", new[] { tc.Text, tc.Detail }.Where(x => !string.IsNullOrEmpty(x)));
                case SwitchCell sc: return sc.Text + (sc.On ? " [on]" : " [off]");
                case EntryCell ec: return ec.Label + ": " + ec.Text;
                case ViewCell vc when vc.View != null: Render(vc.View); return string.Join(" | ", Walk(vc.View, row));
            }
            return c.BindingContext?.ToString();
        }

        List<string> Items(ItemsView iv, Node row)
        {
            var lines = new List<string>();
            var n = Add(iv, "list", null, row);
            lines.Add("list " + (n.Name ?? "") + ":");
            if (iv is StructuredItemsView { Header: View header }) lines.AddRange(Walk(header, row).Select(l => "  " + l));
            var src = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var grouped = iv is GroupableItemsView { IsGrouped: true } gv ? gv : null;
            int k = 0;
            foreach (var item in src)
            {
                if (grouped != null && item is IEnumerable members)
                {
                    // Group footers are not shown, though Android draws a GroupFooterTemplate.
                    if (grouped.GroupHeaderTemplate != null) lines.Add("  # " + string.Join(" | ", Walk(Create(grouped.GroupHeaderTemplate, item, iv), null)));
                    foreach (var m in members) lines.Add(ItemRow(iv, m, ++k));
                }
                else lines.Add(ItemRow(iv, item, ++k));
            }
            // Only a string EmptyView is shown; a View given as EmptyView, which Android displays,
            // is left out here.
            if (src.Count == 0 && iv.EmptyView is string empty) lines.Add("  " + empty);
            if (iv is StructuredItemsView { Footer: View footer }) lines.AddRange(Walk(footer, row).Select(l => "  " + l));
            return lines;
        }

        string ItemRow(ItemsView iv, object item, int k)
        {
            var n = Add(iv, "row", null, null);
            n.Items = iv; n.Item = item; n.Name = null;
            string text;
            if (iv.ItemTemplate == null) text = item?.ToString();
            else text = string.Join(" | ", Walk(Create(iv.ItemTemplate, item, iv), n));
            n.Text = text;
            return "  " + k + ". " + text;
        }

        static readonly ConditionalWeakTable<object, View> made = new();

        /// <summary>The view a template makes for an item (kept per item, as a renderer keeps its cells).</summary>
        static View Create(DataTemplate template, object item, ItemsView iv)
        {
            // Each item keeps its own view for reuse, whereas Android's RecyclerView hands views
            // from rows scrolled away to other items.
            if (item != null && made.TryGetValue(item, out var v) && v.Parent == iv) return v;
            if (template is DataTemplateSelector sel) template = sel.SelectTemplate(item, iv);
            v = template.CreateContent() as View ?? new Label { Text = item?.ToString() };
            v.BindingContext = item;
            v.Parent = iv;
            Render(v);
            if (item != null) made.AddOrUpdate(item, v);
            return v;
        }
    }
}
