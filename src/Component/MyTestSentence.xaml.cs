/*
 * Turns a bound sentence into a fill-in-the-blank exercise. Whenever the bound detail object
 * changes, its text is split on "***" and "]]]" markers into plain and blank segments, which are
 * then added on the main thread as labels and answer entries in a flex layout. The Answers button
 * toggles between filling every entry with its answer and clearing it. The check button colours
 * each non-empty entry green or red by a case-insensitive comparison. The play button forwards the
 * detail object to a bound command.
 */
using ZalvaZo.Portable.AllDb;
using ZalvaZo.Portable.Utility;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;

namespace ZalvaZo.Portable.Component;

public partial class MyTestSentence : ContentView
{
    /// <summary>
    /// Shared between clicks of the Answers button: when true the entries show their answers and
    /// the button reads "Clear", when false they are blanked.
    /// </summary>
    private bool IsShowAnswer = false;
    public static readonly BindableProperty PlayThisMediCommandProperty =
           BindableProperty.Create(nameof(PlayThisMediCommand), typeof(ICommand), typeof(MyTestSentence), defaultBindingMode: BindingMode.OneWay);
    /// <summary>
    /// Public and settable, so a caller may replace it; the default set in the constructor executes
    /// the command only when CanExecute returns true for the detail object.
    /// </summary>
    public Action<ClsAllDtlDtl> onPlayThisMedi { get; set; }
    public ICommand PlayThisMediCommand
    {
        get => (ICommand)GetValue(PlayThisMediCommandProperty);
        set => SetValue(PlayThisMediCommandProperty, value);
    }
    public MyTestSentence()
    {
        InitializeComponent();
        onPlayThisMedi = (ClsAllDtlDtl DtlDtl) =>
        {
            if (PlayThisMediCommand?.CanExecute(DtlDtl) == true)
            {
                PlayThisMediCommand?.Execute(DtlDtl);
            }
        };
    }
    public ClsAllDtlDtl DtlDtl
    {
        get => (ClsAllDtlDtl)GetValue(DtlDtlProperty);
        set => SetValue(DtlDtlProperty, value);
    }
    /// <summary>
    /// Changing this value, including through its two-way binding, calls SetLabels to rebuild the
    /// segment list.
    /// </summary>
    public static readonly BindableProperty DtlDtlProperty = BindableProperty.Create(
     nameof(DtlDtl), typeof(ClsAllDtlDtl), typeof(MyTestSentence),
    defaultBindingMode: BindingMode.TwoWay,
    propertyChanged: OnDtlDtlChanged);
    private static void OnDtlDtlChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (MyTestSentence)bindable;
        control.SetLabels();
    }
    private string Seperators = "***";
    private string EndSeperators = "]]]";
    /// <summary>
    /// Reused on each rebuild and cleared first. Type 1 marks plain text shown as a label; type 2
    /// marks a blank whose text is the expected answer.
    /// </summary>
    private List<MySentenceOrder> ListMySentenceOrder = new List<MySentenceOrder>();
    public void SetLabels()
    {
        ListMySentenceOrder.Clear();
        if (DtlDtl == null)
            return;
        // For "I ***am]]] happy" the split gives "I " (type 1), then "am]]] happy", which yields
        // "am" (type 2) and " happy" (type 1).
        string[] ts = DtlDtl.Txt.Split(new string[] { Seperators }, StringSplitOptions.None);
        foreach (string t0 in ts)
        {
            if (t0.Contains(EndSeperators))//]]]
            {
                string[] t1 = t0.Split(new string[] { EndSeperators }, StringSplitOptions.None);
                ListMySentenceOrder.Add(
                    new MySentenceOrder
                    {
                        text = t1[0],
                        type = 2
                    }
                );
                ListMySentenceOrder.Add(
                   new MySentenceOrder
                   {
                       text = t1[1],
                       type = 1
                   }
               );
            }
            else
            {
                ListMySentenceOrder.Add(
                    new MySentenceOrder
                    {
                        text = t0,
                        type = 1
                    }
                );
            }
        }
        // Controls are created through the main thread; the returned task is not awaited.
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            for (int i = 0; i < ListMySentenceOrder.Count; i++)
            {
                var v = ListMySentenceOrder[i];
                if (v.type == 1)
                {
                    Label label1 = new Label
                    {
                        Text = ClsUtil.HtmlToPlainText(v.text),
                        VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                        BackgroundColor = Colors.Transparent,
                        Padding = new Thickness(5, 5, 5, 5),
                        LineBreakMode=LineBreakMode.WordWrap,
                        TextColor= ClsUtil.MyDarkMode ? Colors.White : Colors.Black
                    };
                    MYFlexLayout.Children.Add(label1);
                }
                else if (v.type == 2)
                {
                    // The entry starts empty and keeps the plain-text answer in TextAnswer for the
                    // show and check buttons.
                    MyTestEntery entry = new()
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        Text = "",
                        TextAnswer = ClsUtil.HtmlToPlainText(v.text),
                    };
                    MYFlexLayout.Children.Add(entry);
                }
            } 
        });
    }
    private void PlayPause_Clicked(object sender, EventArgs e)
    {
        onPlayThisMedi(DtlDtl);
    }
    private void ShowAnswers_Clicked(object sender, EventArgs e)
    {
        // Each click flips the state, so the first click reveals the trimmed answers and the next
        // clears the entries.
        IsShowAnswer = !IsShowAnswer;
        foreach (var child in MYFlexLayout.Children)
        {
            if (IsShowAnswer)
            {
                ShowAnswerButton1.Text = "Clear";
            }
            else
            {
                ShowAnswerButton1.Text = "Answers";
            }
            // The exact type comparison skips labels and any subclass of MyTestEntery.
            if (child.GetType() == typeof(MyTestEntery))
            {
                MyTestEntery entery = (MyTestEntery)child;
                entery.MyTextColor = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;
                if (IsShowAnswer)
                {
                    entery.Text = entery.TextAnswer.Trim() ?? "";
                }
                else
                {
                    entery.Text = "";
                }
            }
        }
    }
    public void CheckAnswers_Clicked(object sender, EventArgs e)
    {
        foreach (var child in MYFlexLayout.Children)
        {
            if (child.GetType() == typeof(MyTestEntery))
            {
                MyTestEntery entery = (MyTestEntery)child;
                // The colour is reset before checking, so results from an earlier check do not
                // carry over.
                entery.MyTextColor = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;
                if (!string.IsNullOrEmpty(entery.Text.Trim()))
                {
                    // Both sides are trimmed and lowercased, so " Am " matches "am"; an entry left
                    // empty keeps the default colour instead of turning red.
                    if (entery.Text.Trim().ToLower() == (entery.TextAnswer.Trim().ToLower() ?? ""))
                    {
                        entery.MyTextColor = Colors.Green;
                    }
                    else
                    {
                        entery.MyTextColor = Colors.Red;
                    }
                }
                else
                {
                    entery.MyTextColor = ClsUtil.MyDarkMode ? Colors.White : Colors.Black;
                }
            }
        }
    }
    /// <summary>
    /// One parsed segment of the sentence, in display order.
    /// </summary>
    private class MySentenceOrder
    {
        public string text;
        public int type;
    }
}
