// The screen stand-in: turns the page on display into lines of text, each tied to the element a
// finger would touch there.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CommunityToolkit.Maui.Views;

namespace ZalvaZo.Host
{
    /// <summary>A line of the screen: its text, the element it shows and, inside a list, the item.</summary>
    public record Line(string Text, Element Element, object Item = null, Element Owner = null, Element ItemRoot = null, bool Printed = true);

    public static class Screen
    {
        /// <summary>Views made from a list's item template, one per item, kept so that taps reach them; a new ItemsSource makes them anew.</summary>
        static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> realized = new();

        public static List<Line> Lines(Page page)
        {
            var lines = new List<Line>();
            foreach (var item in page.ToolbarItems) lines.Add(new Line($"[toolbar: {item.Text}]", item));
            var title = page.Parent is NavigationPage ? NavigationPage.GetTitleView(page) : Shell.GetTitleView(page);
            if (title != null) Walk(title, lines, null);
            Walk(page is ContentPage content ? content.Content : page, lines, null);
            return lines;
        }

        static void Walk(Element element, List<Line> lines, Line item)
        {
            // Every visible element is read, however long the page is; a phone's screen shows only
            // what fits and needs scrolling for the rest.
            if (element is null or VisualElement { IsVisible: false }) return;
            var text = Describe(element);
            if (!string.IsNullOrWhiteSpace(text)) lines.Add(new Line(text, element, item?.Item, item?.Owner, item?.ItemRoot));
            switch (element)
            {
                case ListView list:
                    Header(list.Header, list, lines);
                    Items(list, list.ItemsSource, list.ItemTemplate, lines);
                    Header(list.Footer, list, lines);
                    return;
                case ItemsView items:
                    if (items is StructuredItemsView structured) Header(structured.Header, items, lines);
                    Items(items, items.ItemsSource, items.ItemTemplate, lines);
                    if (items.ItemsSource is null || !items.ItemsSource.Cast<object>().Any()) Header(items.EmptyView, items, lines);
                    if (items is StructuredItemsView structuredEnd) Header(structuredEnd.Footer, items, lines);
                    return;
            }
            foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
                Walk(child, lines, item);
        }

        static void Header(object header, Element owner, List<Line> lines)
        {
            if (header is View view) Walk(view, lines, null);
            else if (header is string text) lines.Add(new Line(text, owner));
        }

        /// <summary>Each item is shown through its template, numbered, as the list would draw it.</summary>
        static void Items(Element owner, IEnumerable source, DataTemplate template, List<Line> lines)
        {
            if (source == null) return;
            // Keeps one view per item for as long as the ItemsSource stays, where a real list
            // recycles a few views as it scrolls. Items that are equal share a single view, and so
            // one set of lines.
            var views = realized.GetValue(owner, o =>
            {
                var made = new Dictionary<object, Element>();
                // As on the phone, item views are the list's children, and a new ItemsSource lets the old ones go.
                o.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName != "ItemsSource") return;
                    foreach (var view in made.Values.OfType<Element>()) { o.RemoveLogicalChild(view); view.BindingContext = null; }
                    made.Clear();
                };
                return made;
            });
            int number = 0;
            foreach (var item in source.Cast<object>().ToList())
            {
                number++;
                if (!views.TryGetValue(item, out var root))
                {
                    root = Realize(owner, item, template);
                    views[item] = root;
                }
                var itemLines = new List<Line>();
                var line = new Line(null, root, item, owner, root);
                if (root != null) Walk(root, itemLines, line);
                var texts = itemLines.Where(l => l.Printed && l.Element is not Image).Select(l => l.Text.Trim())
                    .DefaultIfEmpty(itemLines.FirstOrDefault(l => l.Printed)?.Text ?? item.ToString());
                lines.AddRange(itemLines.Select(l => l with { Printed = false }));
                lines.Add(new Line($"  {number}. " + string.Join(" | ", texts), root ?? owner, item, owner, root));
            }
        }

        static Element Realize(Element owner, object item, DataTemplate template)
        {
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, owner);
            if (template?.CreateContent() is not Element content) return null;
            if (content is ViewCell cell) content = cell.View;
            content.BindingContext = item;
            owner.AddLogicalChild(content);
            return content;
        }

        static string Describe(Element element) => element switch
        {
            Label label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text,
            Button button => $"[{button.Text}]",
            ImageButton image => $"[image: {Source(image.Source)}]",
            RadioButton radio => $"({(radio.IsChecked ? "x" : " ")}) {radio.Content}",
            CheckBox check => $"[{(check.IsChecked ? "x" : " ")}] {Name(check)}",
            Switch toggle => $"{Name(toggle)}: {(toggle.IsToggled ? "on" : "off")}",
            Entry { IsPassword: true } entry => $"[{Name(entry)}] = {new string('*', entry.Text?.Length ?? 0)}",
            InputView input => $"[{Name(input)}] = {input.Text}",
            Picker picker => $"{Name(picker)}: {picker.SelectedItem}",
            Slider slider => $"{Name(slider)}: {slider.Value}",
            Image image => image.Source == null ? null : $"image: {Source(image.Source)}",
            WebView web => "web: " + Web(web.Source),
            MediaElement media => $"media: {media.Source}",
            ActivityIndicator { IsRunning: true } => "(loading)",
            TextCell cell => cell.Text,
            _ => null
        };

        static string Source(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => source?.ToString()
        };

        static string Web(WebViewSource source)
        {
            if (source is UrlWebViewSource url) return url.Url;
            if (source is not HtmlWebViewSource html || html.Html == null) return "";
            // Shows the page's text with scripts, styles and tags dropped, cut at 300 characters,
            // rather than a rendered page; a URL source is shown as the URL alone.
            var text = Regex.Replace(Regex.Replace(html.Html, "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", RegexOptions.Singleline), "\\s+", " ").Trim();
            return text.Length > 300 ? text[..300] + "..." : text;
        }

        /// <summary>The x:Name an element was given, else its placeholder; a field inside one of the app's controls goes by the control's x:Name first.</summary>
        public static string Name(Element element)
        {
            string control = null;
            for (var e = element.Parent; e != null && e is not Page && control == null; e = e.Parent)
                if (e is ContentView && e.GetType() != typeof(ContentView)) control = e.StyleId ?? "";
            var placeholder = (element as InputView)?.Placeholder ?? (element as Picker)?.Title;
            return new[] { control, control == null ? element.StyleId : null, placeholder, element.StyleId }.FirstOrDefault(n => !string.IsNullOrWhiteSpace(n))?.Trim() ?? "";
        }
    }
}
