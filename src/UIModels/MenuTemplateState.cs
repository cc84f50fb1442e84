/*
 * Gives the menu rows an item template built in code. Each subclass only names a row's template
 * and adds nothing, so every row looks the same.
 */
namespace ZalvaZo.Portable.UIModels
{
    /// <summary>
    /// The item template of a menu row built in code: the item's picture (_Img) over its
    /// description (_Description).
    /// </summary>
    public class MenuTemplateState
    {
        public object[] parentValues { get; set; }
        public object root { get; set; }

        /// <summary>
        /// Builds a new tree on each call, so items never share views. Both views are 150 wide, so
        /// the label wraps under the image.
        /// </summary>
        public object LoadDataTemplate()
        {
            var image = new Image { Aspect = Aspect.AspectFit, HeightRequest = 150, WidthRequest = 150 };
            image.SetBinding(Image.SourceProperty, "_Img");
            var label = new Label { HorizontalOptions = LayoutOptions.Center, WidthRequest = 150, LineBreakMode = LineBreakMode.WordWrap };
            label.SetBinding(Label.TextProperty, "_Description");
            // A dynamic resource, so a theme change restyles labels that already exist.
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelStyleForMenue");
            return new StackLayout { Padding = new Thickness(5), Children = { image, label } };
        }
    }

    public class ListeningTemplateState : MenuTemplateState { }
    public class ReadingTemplateState : MenuTemplateState { }
    public class SpeakingTemplateState : MenuTemplateState { }
    public class VocabularyTemplateState : MenuTemplateState { }
    public class GrammarTemplateState : MenuTemplateState { }
    public class WritingTemplateState : MenuTemplateState { }
    public class SeriesFilmTemplateState : MenuTemplateState { }
    public class TestTemplateState : MenuTemplateState { }
    public class PodcastRadioTemplateState : MenuTemplateState { }
}
