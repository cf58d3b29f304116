// Stands in for the Android head's start (MainActivity: Forms.Init, LoadApplication(new App())) and for the user at the
// phone: it starts the app headless against the stand-in server and drives it with text commands.
//
// Commands (one a line; names match x:Name or the visible text/placeholder, case-insensitive; exact before partial;
// only the layer on top is reachable: a popup over the side menu over the page):
//   type <entry> <text>     type into an Entry/Editor/SearchBar (focus, text, leave); `type <list> <n> <text>`: the
//                           entry in row n of a list
//   tap <text|name> [n]     tap a button, a view with a tap recognizer (or the label in it), a toolbar item, a tab, a
//                           list row, an entry (it gets and loses the focus); n: the nth of several with that text
//                           (`tap VIEW 2`)
//   enter <entry>           the keyboard's return/search key on an Entry (Completed) or SearchBar (search pressed)
//   pick <picker> <item>    pick an item of a Picker (or a date/time of a DatePicker/TimePicker)
//   check <name>            tick/untick a CheckBox or Switch, choose a RadioButton
//   answer <button|text>    answer the alert/confirm/action sheet on top by its button; a prompt: the text to enter,
//                           or its cancel button
//   back                    the phone's back button, handed to the page as Android does: it closes a popup, pops a
//                           page; on Home the app asks whether to exit (the side menu, open or not, is not closed: tap
//                           a menu entry instead); where no page answers it, the app closes
//   menu                    open the side menu
//   row <list> <n>          tap row n (from 1, as numbered on the screen) of a list; `row <n>` when one list shows
//   scroll <list>           scroll a ListView through all its rows (each row's ItemAppearing)
//   network on|off          the phone's network (Xamarin.Essentials Connectivity)
//   gps on|off              the phone's GPS (ISettingsService) and its position (Xamarin.Essentials; --location)
//   screen                  print the screen again
//   wait                    wait until the app is idle for a second (each command already waits until no work is
//                           queued for 0.1 s, no HTTP call is out and no new timer of up to 2.5 s is pending)
//   quit                    end the program
// The screen: "== title ==" (and "(back)" when a page can be popped), "toolbar: [..]", then the page: text lines,
// [button or tap target], {entry name "placeholder": text}, <picker: selected | items>, [x]/[ ] check boxes,
// (o)/( ) radio buttons, "list name:" with numbered rows ("# header" for groups), "-- side menu --", "-- popup X --",
// "(web <file or address>)" a web view, ".. loading ..", ">> " notices (server outbox SMS/e-mail, what the phone opened) and "!! " open dialogs.
// "tabs: [a] [*b*]" shows a tabbed page's tabs (the current one in stars).
// In tests: `using var app = AppDriver.Start(platform: "Android", dataDir: null, seed: db => ...)` (a fresh data folder
// and an in-process server per start), app.Do(command) (throws when the target is not on the screen or the app threw),
// app.Screen(), app.SignIn(user, password), app.Db (the server's data), app.Closed (why the app ended, else null).
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using FenraRen.Custom;
using FenraRen.Services;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FenraRen.Host
{
    /// <summary>The host's settings (command-line options or environment variables; see README).</summary>
    public class Settings
    {
        /// <summary>--server / FENRAREN_SERVER: the stand-in server's address; empty: start one in process on a free 127.0.0.1 port.</summary>
        public string Server;
        /// <summary>--platform / FENRAREN_PLATFORM: Android (default) or iOS.</summary>
        public string Platform = "Android";
        /// <summary>--data / FENRAREN_DATA: the local data folder; empty: a fresh temporary folder, removed at the end.</summary>
        public string DataDir;
        /// <summary>--azure / FENRAREN_AZURE: the Azure storage connection string; empty: Azurite when installed; "none": no blob storage.</summary>
        public string Azure;
        /// <summary>--docs / FENRAREN_DOCS: where the documents of the app's fixed *.example document hosts are fetched from; empty: the server's /files.</summary>
        public string Docs;
        /// <summary>--location / FENRAREN_LOCATION: the phone's GPS position "LAT,LON"; "none": the GPS finds no fix.</summary>
        public string Location = "18.5204,73.8567";
    }

    public class AppDriver : IDisposable
    {
        public static AppDriver Current { get; private set; }
        static bool started;

        /// <summary>The in-process server's data (null when a server address was given).</summary>
        public StandInServer.Db Db { get; private set; }
        public string ServerUrl { get; private set; }
        public string AzureConnection { get; private set; }
        public string DataDir => Phone.DataDir;
        /// <summary>Why the app ended (it closed itself, quit, or back at its root), else null.</summary>
        public string Closed { get; private set; }
        public Application App { get; private set; }

        readonly UiLoop loop = new();
        WebApplication server;
        bool ownData;
        List<Page> shown = new();
        readonly List<object> dialogs = new();
        int outboxMark, noticeMark, openedMark;

        public static AppDriver Start(string platform = "Android", string dataDir = null, Action<StandInServer.Db> seed = null) =>
            Start(new Settings { Platform = platform, DataDir = dataDir }, seed);

        public static AppDriver Start(Settings settings, Action<StandInServer.Db> seed = null)
        {
            Current?.Dispose();
            var d = new AppDriver();
            Current = d;
            d.Init(settings, seed);
            return d;
        }

        void Init(Settings s, Action<StandInServer.Db> seed)
        {
            // the local data folder; SpecialFolder.Personal (HOME/Documents) is where SQLite_Android keeps RBPdb.db3
            ownData = string.IsNullOrEmpty(s.DataDir);
            Phone.DataDir = Path.GetFullPath(ownData ? Path.Combine(Path.GetTempPath(), "fenraren-" + Guid.NewGuid().ToString("N")) : s.DataDir);
            Directory.CreateDirectory(Path.Combine(Phone.DataDir, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Phone.DataDir);

            if (string.IsNullOrEmpty(s.Server))
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                // no watching of configuration files (each watcher takes one of the machine's few inotify instances)
                Environment.SetEnvironmentVariable("DOTNET_hostBuilder__reloadConfigOnChange", "false");
                server = StandInServer.Server.Start(ServerUrl);
                Db = StandInServer.Server.Current;
                seed?.Invoke(Db);
            }
            else ServerUrl = s.Server.TrimEnd('/');
            SavePdfStandIn.DocsUrl = (string.IsNullOrEmpty(s.Docs) ? ServerUrl + "/files" : s.Docs).TrimEnd('/');
            if (Db != null) outboxMark = Db.Outbox.Count;
            AzureConnection = s.Azure == "none" ? null : string.IsNullOrEmpty(s.Azure) ? Azurite.Start() : s.Azure;

            // Forms.Init
            Device.PlatformServices = new PlatformServices(loop, s.Platform == "iOS" ? Device.iOS : Device.Android, Path.Combine(Phone.DataDir, "store"));
            Ticker.SetDefault(null);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<ISQLite, FenraRen.Droid.SQLite_Android>();
            DependencyService.Register<ISavePdf, SavePdfStandIn>();
            DependencyService.Register<ISettingsService, SettingsStandIn>();
            DependencyService.Register<IVideoCompress, VideoCompressStandIn>();
            DependencyService.Register<ICloseApplication, CloseApplicationStandIn>();
            UiLoop.WatchHttp();
            if (started) ResetStatics();
            started = true;
            var ll = s.Location.Split(',').Select(v => double.TryParse(v, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray();
            Phone.Location = ll.Length == 2 && !ll.Any(double.IsNaN) ? new Xamarin.Essentials.Location(ll[0], ll[1]) : null;
            Phone.AutoTime = true;
            Phone.Gps(true);
            lock (Phone.Notices) Phone.Notices.Clear();
            lock (Xamarin.Essentials.StandIn.Opened) Xamarin.Essentials.StandIn.Opened.Clear();

            GlobalClass.servicePath = ServerUrl + "/svc";
            GlobalClass.MvcServicePath = ServerUrl + "/mvc/";
            GlobalClass.DMSServicePath = ServerUrl + "/dms/";
            GlobalClass.DSOservicePath = ServerUrl + "/dso";
            if (AzureConnection != null) FenraRen.Services.AzureStorage.ConnectionString = AzureConnection;

            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => dialogs.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => dialogs.Add(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => dialogs.Add(a));

            loop.AfterEach = () => Pass();
            Application.Current = null;
            OnLoop(() =>
            {
                App = new App();
                App.SendStart();
            });
            Settle();
        }

        static readonly string[] resetPrefixes = { "FenraRen", "Acr.", "Rg.", "Plugin.", "FFImageLoading", "ZXing.Net.Mobile", "Microsoft.AppCenter", "Xamarin.Essentials", "Xamarin.Forms.Maps", "Xamarin.Forms.Expander" };

        /// <summary>A new start in the same process: the app's and the plugin stand-ins' static state back to its first values, as a new process has it.</summary>
        static void ResetStatics()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var n = asm.GetName().Name;
                if (!resetPrefixes.Any(n.StartsWith) || n == "FenraRen.Host" || n == "FenraRen.StandInServer") continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    var statics = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    // bindable properties keep their identity (compiled code holds them)
                    if (t.Name.Contains('<') || t.IsGenericTypeDefinition || statics.Any(f => typeof(BindableProperty).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(BindablePropertyKey))) continue;
                    foreach (var f in statics)
                        if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
                            try { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); } catch (Exception) { }
                    if (t.TypeInitializer is ConstructorInfo cctor)
                        try
                        {
                            // a reflection Invoke of a type initializer that ran already does nothing: call it from IL
                            var dm = new System.Reflection.Emit.DynamicMethod("reinit", null, Type.EmptyTypes, t.Module, true);
                            var il = dm.GetILGenerator();
                            il.Emit(System.Reflection.Emit.OpCodes.Call, cctor);
                            il.Emit(System.Reflection.Emit.OpCodes.Ret);
                            ((Action)dm.CreateDelegate(typeof(Action)))();
                        }
                        catch (Exception) { }
                }
            }
        }

        void OnLoop(Action a)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(loop);
            loop.MainThreadId = Environment.CurrentManagedThreadId;
            try { a(); }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
        }

        /// <summary>The renderer's pass: pages that came on the screen are rendered and appear, pages that left disappear.</summary>
        bool Pass()
        {
            bool changed = false;
            for (int i = 0; i < 5; i++)
            {
                var now = Scene.Shown(App);
                var gone = shown.Where(p => !now.Contains(p)).Reverse().ToList();
                var come = now.Where(p => !shown.Contains(p)).ToList();
                if (gone.Count == 0 && come.Count == 0) break;
                changed = true;
                shown = now;
                foreach (var p in gone) ((IPageController)p).SendDisappearing();
                foreach (var p in come) Scene.Render(p);
                foreach (var p in come) ((IPageController)p).SendAppearing();
            }
            return changed;
        }

        /// <summary>Runs the app until it is idle (no work queued for idleMs, no HTTP call out).</summary>
        void Settle(int idleMs = 100, int maxMs = 20000)
        {
            for (int i = 0; i < 5; i++)
            {
                OnLoop(() => Pass());
                loop.Drain(idleMs, maxMs);
                bool changed = false;
                OnLoop(() => changed = Pass());
                if (!changed) break;
            }
        }

        public void Close(string why) => Closed ??= why;

        /// <summary>Signs in on the Login page as a user does.</summary>
        public void SignIn(string user, string password)
        {
            Do("type txtUserName " + user);
            Do("type txtPassword " + password);
            Do("tap buttonLogin");
        }

        // ---------- the screen ----------

        public string Screen()
        {
            string text = null;
            OnLoop(() => text = string.Join("\n", Build().Lines));
            return text;
        }

        Scene Build()
        {
            var notes = new List<string>();
            if (Db != null) lock (Db.Outbox) notes.AddRange(Db.Outbox.Skip(outboxMark).Select(m => "message " + m));
            lock (Phone.Notices) notes.AddRange(Phone.Notices.Skip(noticeMark));
            lock (Xamarin.Essentials.StandIn.Opened) notes.AddRange(Xamarin.Essentials.StandIn.Opened.Skip(openedMark).Select(o => "opened " + o));
            if (Closed != null) notes.Add("app ended: " + Closed);
            return new Scene(App, dialogs.Select(DialogLine), notes);
        }

        static string DialogLine(object d) => d switch
        {
            AlertArguments a => "!! alert " + TitlePrefix(a.Title) + (a.Message ?? "") + Buttons(a.Accept, a.Cancel),
            ActionSheetArguments s => "!! choose " + TitlePrefix(s.Title).TrimEnd() + Buttons(s.Buttons.Append(s.Destruction).Append(s.Cancel).ToArray()),
            PromptArguments p => "!! prompt " + TitlePrefix(p.Title) + (p.Message ?? "") + (string.IsNullOrEmpty(p.Placeholder) ? "" : " (" + p.Placeholder + ")") + Buttons(p.Accept, p.Cancel) + "  (answer <text> | answer " + p.Cancel + ")",
            _ => ""
        };
        static string TitlePrefix(string t) => string.IsNullOrEmpty(t) ? "" : "\"" + t + "\": ";
        static string Buttons(params string[] b) => " " + string.Join(" ", b.Where(x => !string.IsNullOrEmpty(x)).Select(x => "[" + x + "]"));

        // ---------- commands ----------

        /// <summary>Runs one command as typed at the host's prompt (see the list at the top of this file), then lets the app settle.</summary>
        public void Do(string command)
        {
            command = command?.Trim() ?? "";
            if (command.Length == 0) return;
            if (Db != null) lock (Db.Outbox) outboxMark = Db.Outbox.Count;
            lock (Phone.Notices) noticeMark = Phone.Notices.Count;
            lock (Xamarin.Essentials.StandIn.Opened) openedMark = Xamarin.Essentials.StandIn.Opened.Count;
            var sp = command.IndexOf(' ');
            var verb = (sp < 0 ? command : command[..sp]).ToLowerInvariant();
            var arg = sp < 0 ? "" : command[(sp + 1)..].Trim();
            if (Closed != null && verb != "screen" && verb != "quit") throw new InvalidOperationException("The app has ended (" + Closed + ")");
            if (dialogs.Count > 0 && verb is "type" or "tap" or "enter" or "pick" or "check" or "back" or "menu" or "row" or "scroll")
                throw new InvalidOperationException("A dialog is open, answer it first: " + DialogLine(dialogs[^1]));
            Exception error = null;
            OnLoop(() =>
            {
                try { Run(verb, arg); }
                catch (Exception e) { error = e; }
            });
            if (error != null) throw error;
            Settle(verb == "wait" ? 1000 : 100, verb == "wait" ? 60000 : 20000);
        }

        void Run(string verb, string arg)
        {
            switch (verb)
            {
                case "type":
                    {
                        // "type <list> <n> <text>": the entry in row n of a list
                        var r = System.Text.RegularExpressions.Regex.Match(arg, @"^(\S+) (\d+) ?(.*)$");
                        var s = Build();
                        var (n, text) = r.Success && Lists(s).Any(l => Eq(l.Name, r.Groups[1].Value))
                            ? (s.Nodes.FirstOrDefault(x => x.Kind == "entry" && x.Row == RowOf(s, r.Groups[1].Value, int.Parse(r.Groups[2].Value)))
                                ?? throw new ArgumentException("Row " + r.Groups[2].Value + " of " + r.Groups[1].Value + " has no entry"), r.Groups[3].Value)
                            : Split(arg, "entry", k => k == "entry");
                        var v = (VisualElement)n.El;
                        ((IElementController)v).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        ((InputView)v).Text = text;
                        ((IElementController)v).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                        break;
                    }
                case "tap":
                    {
                        var m = System.Text.RegularExpressions.Regex.Match(arg, @"^(.+) (\d+)$");
                        Tap(Find(arg, "tap target", k => k != "list", m.Success) ?? Find(m.Groups[1].Value, "tap target", k => k != "list", nth: int.Parse(m.Groups[2].Value)));
                        break;
                    }
                case "enter":
                    {
                        var n = Find(arg, "entry", k => k == "entry");
                        if (n.El is SearchBar sb) sb.OnSearchButtonPressed();
                        else if (n.El is Entry en) en.SendCompleted();
                        break;
                    }
                case "scroll":
                    {
                        var n = Find(arg, "list", k => k == "list");
                        if (n.El is ListView lv)
                            foreach (var c in lv.TemplatedItems.ToList()) lv.SendCellAppearing(c);
                        break;
                    }
                case "pick":
                    {
                        var (n, item) = Split(arg, "picker", k => k == "picker");
                        switch (n.El)
                        {
                            case Picker p:
                                var i = p.Items.ToList().FindIndex(x => string.Equals(x?.Trim(), item, StringComparison.OrdinalIgnoreCase));
                                if (i < 0) i = p.Items.ToList().FindIndex(x => x != null && x.Contains(item, StringComparison.OrdinalIgnoreCase));
                                if (i < 0) throw new ArgumentException($"'{item}' is not an item of {n.Name ?? p.Title}: {string.Join(", ", p.Items)}");
                                p.SelectedIndex = i;
                                break;
                            case DatePicker dp: dp.Date = DateTime.Parse(item); break;
                            case TimePicker tp: tp.Time = TimeSpan.Parse(item); break;
                        }
                        break;
                    }
                case "check":
                    {
                        var n = Find(arg, "check box", k => k == "check");
                        if (n.El is CheckBox cb) cb.IsChecked = !cb.IsChecked;
                        else if (n.El is Switch sw) sw.IsToggled = !sw.IsToggled;
                        else if (n.El is RadioButton rb) rb.IsChecked = true;
                        break;
                    }
                case "row":
                    {
                        var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 0 || !int.TryParse(parts[^1], out var k)) throw new ArgumentException("row <list> <n>");
                        Tap(RowOf(Build(), string.Join(" ", parts[..^1]), k));
                        break;
                    }
                case "answer": Answer(arg); break;
                case "back": Back(); break;
                case "menu":
                    {
                        var f = Scene.Flyout(App) ?? throw new InvalidOperationException("This screen has no side menu");
                        f.IsPresented = true;
                        break;
                    }
                case "network": Xamarin.Essentials.Connectivity.NetworkAccess = OnOff(arg) ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None; break;
                case "gps": Phone.Gps(OnOff(arg)); break;
                case "screen": case "wait": break;
                case "quit": Close("quit"); break;
                default: throw new ArgumentException($"Unknown command '{verb}' (type, tap, enter, pick, check, answer, back, menu, row, scroll, network, gps, screen, wait, quit)");
            }
        }

        /// <summary>The lists on the top layer.</summary>
        static List<Node> Lists(Scene s)
        {
            var top = s.Nodes.Count == 0 ? 0 : s.Nodes.Max(x => x.Layer);
            return s.Nodes.Where(x => x.Kind == "list" && x.Layer == top).ToList();
        }

        /// <summary>Row k (from 1) of the list called name (empty: the only list on the top layer).</summary>
        static Node RowOf(Scene s, string name, int k)
        {
            var lists = Lists(s);
            var list = name.Length == 0 ? (lists.Count == 1 ? lists[0] : throw new ArgumentException("Name the list: " + string.Join(", ", lists.Select(l => l.Name))))
                : lists.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException($"No list '{name}' on the screen (lists: {string.Join(", ", lists.Select(l => l.Name))})");
            return s.Nodes.Where(x => x.Kind == "row" && (x.List ?? (Element)x.Items) == list.El).ElementAtOrDefault(k - 1)
                ?? throw new ArgumentException($"List '{list.Name}' has no row {k}");
        }

        static bool OnOff(string a) => a.Equals("on", StringComparison.OrdinalIgnoreCase) ? true
            : a.Equals("off", StringComparison.OrdinalIgnoreCase) ? false : throw new ArgumentException("on or off");

        static bool Eq(string a, string b) => a != null && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);

        /// <summary>The best match on the top layer (the nth of its kind): the x:Name, then the whole text, then part of the text.</summary>
        Node Find(string what, string kind, Func<string, bool> kinds, bool quiet = false, Scene s = null, int nth = 1)
        {
            s ??= Build();
            var top = s.Nodes.Count == 0 ? 0 : s.Nodes.Max(x => x.Layer);
            var nodes = s.Nodes.Where(x => x.Layer == top && kinds(x.Kind)).ToList();
            var n = new Func<Node, bool>[] { x => Eq(x.Name, what), x => Eq(x.Text, what) && x.Kind != "label" && x.Kind != "row", x => Eq(x.Text, what),
                x => x.Kind != "row" && x.Text != null && x.Text.Contains(what, StringComparison.OrdinalIgnoreCase), x => x.Text != null && x.Text.Contains(what, StringComparison.OrdinalIgnoreCase) }
                .Select(t => nodes.Where(t).ToList()).FirstOrDefault(l => l.Count >= nth)?[nth - 1];
            if (n == null && !quiet) throw new ArgumentException($"No {kind} '{what}'{(nth > 1 ? " " + nth : "")} on the screen:\n{string.Join("\n", s.Lines)}");
            return n;
        }

        /// <summary>Splits "name words rest" at the longest name that matches.</summary>
        (Node, string) Split(string arg, string kind, Func<string, bool> kinds)
        {
            var words = arg.Split(' ');
            var s = Build();
            for (int i = words.Length - 1; i >= 1; i--)
            {
                var n = Find(string.Join(" ", words[..i]), kind, kinds, true, s);
                if (n != null) return (n, string.Join(" ", words[i..]));
            }
            if (words.Length == 1 && Find(arg, kind, kinds, true, s) is Node only) return (only, "");
            Find(words[0], kind, kinds);
            throw new ArgumentException($"{kind} and value expected: {arg}");
        }

        void Tap(Node n)
        {
            switch (n.Kind)
            {
                case "button":
                    if (n.El is Button b) b.SendClicked(); else ((ImageButton)n.El).SendClicked();
                    return;
                case "toolbar": ((IMenuItemController)n.Tool).Activate(); return;
                case "tab": ((TabbedPage)n.El.Parent).CurrentPage = (Page)n.El; return;
                case "check": Run("check", n.Name ?? n.Text); return;
                case "entry":
                    // a tap gives the entry the focus; the next tap elsewhere takes it away
                    ((IElementController)n.El).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    ((IElementController)n.El).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    return;
            }
            if (n.Span != null)
            {
                foreach (var g in n.Span.GestureRecognizers.OfType<TapGestureRecognizer>()) g.SendTapped((View)n.El);
                return;
            }
            // the view itself or the nearest one around it that takes taps
            for (var e = n.El; e != null && e is not Page && e != n.Row?.El; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
                {
                    if (!v.IsEnabled) return;
                    foreach (var g in taps) g.SendTapped(v);
                    return;
                }
            var row = n.Kind == "row" ? n : n.Row;
            if (row == null) throw new ArgumentException($"'{n.Text ?? n.Name}' can't be tapped");
            if (row.List is ListView lv)
            {
                if (!lv.IsEnabled) return;
                if (row.Group >= 0) lv.NotifyRowTapped(row.Group, row.Index, row.Cell);
                else lv.NotifyRowTapped(row.Index, row.Cell);
            }
            else if (row.Items is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None)
            {
                if (sv.SelectionMode == SelectionMode.Single) sv.SelectedItem = row.Item;
                else if (!sv.SelectedItems.Contains(row.Item)) sv.SelectedItems.Add(row.Item);
            }
        }

        void Answer(string arg)
        {
            if (dialogs.Count == 0) throw new InvalidOperationException("No dialog is open");
            var d = dialogs[^1];
            switch (d)
            {
                case AlertArguments a:
                    if (Eq(a.Accept, arg)) { dialogs.Remove(d); a.SetResult(true); }
                    else if (Eq(a.Cancel, arg) || (a.Accept == null && arg.Length == 0)) { dialogs.Remove(d); a.SetResult(false); }
                    else throw new ArgumentException($"The alert's buttons are{Buttons(a.Accept, a.Cancel)}");
                    break;
                case ActionSheetArguments s:
                    var pick = s.Buttons.Append(s.Destruction).Append(s.Cancel).FirstOrDefault(x => Eq(x, arg))
                        ?? throw new ArgumentException($"The choices are{Buttons(s.Buttons.Append(s.Destruction).Append(s.Cancel).ToArray())}");
                    dialogs.Remove(d);
                    s.SetResult(pick);
                    break;
                case PromptArguments p:
                    dialogs.Remove(d);
                    p.SetResult(Eq(p.Cancel, arg) ? null : arg);
                    break;
            }
        }

        void Back()
        {
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance;
            if (popups.PopupStack.Count > 0)
            {
                if (!popups.PopupStack[^1].SendBackButtonPressed()) popups.PopAsync();
                return;
            }
            var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) App.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (!App.MainPage.SendBackButtonPressed()) Close("back at the first page");
        }

        public void Dispose()
        {
            OnLoop(() => { try { App?.SendSleep(); } catch (Exception) { } });
            loop.Stopped = true;
            loop.Clear();
            loop.AfterEach = null;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            server?.StopAsync().GetAwaiter().GetResult();
            server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            server = null;
            if (ownData) try { Directory.Delete(Phone.DataDir, true); } catch (Exception) { }
            if (Current == this) Current = null;
        }
    }
}
