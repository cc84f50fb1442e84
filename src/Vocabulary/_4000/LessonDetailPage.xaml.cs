/*
 * Code-behind page whose constructor only loads its compiled XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using ZalvaZo.Portable.Component;

namespace ZalvaZo.Portable.Vocabulary._4000;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LessonDetailPage
{
	public LessonDetailPage()
	{
		// Builds the XAML-declared elements; named controls are null until this runs.
		InitializeComponent();
	}
}
