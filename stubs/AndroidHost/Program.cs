// Stand-in for the phone: starts the app's launcher activity as Android would, waits until the
// start page has loaded and prints that page as text: its title, each section's title and each
// row's text.
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms;
using valbezo.ViewModel;

var launcher = typeof(valbezo.Droid.MainActivity).Assembly.GetTypes()
    .First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
Android.App.Activity.Create(launcher);

var page = ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;
var viewModel = (PageViewModel)page.BindingContext;
var clock = Stopwatch.StartNew();
while (viewModel.IsLoading && clock.Elapsed < TimeSpan.FromSeconds(30))
{
    Thread.Sleep(50);
}

Console.WriteLine(page.Title);
var list = page.Descendants().OfType<ListView>().First();
foreach (var group in list.IsGroupingEnabled ? list.ItemsSource.Cast<IEnumerable>() : new[] { list.ItemsSource })
{
    if (list.IsGroupingEnabled)
    {
        Print(list.GroupHeaderTemplate, group, "");
    }
    foreach (var item in group)
    {
        Print(((DataTemplateSelector)list.ItemTemplate).SelectTemplate(item, list), item, "  ");
    }
}

// Prints the text that the cell of template shows for item.
static void Print(DataTemplate template, object item, string indent)
{
    var cell = (Cell)template.CreateContent();
    cell.BindingContext = item;
    var text = cell is TextCell textCell
        ? string.Join("  ", new[] { textCell.Text, textCell.Detail }.Where(o => !string.IsNullOrEmpty(o)))
        : string.Join("  ", ((ViewCell)cell).View.Descendants().Prepend(((ViewCell)cell).View).OfType<Label>().Select(o => o.Text));
    if (!string.IsNullOrEmpty(text))
    {
        Console.WriteLine(indent + text);
    }
}
