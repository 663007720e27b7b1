// Stand-in for the phone: starts the app as Droid/MainActivity does, prints the top page as numbered lines, reads commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Arawn.Host;

public static class Program
{
    public static Page Top => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;

    public static void Main()
    {
        Page.AlertHandler = (title, message, accept, cancel) =>
        {
            Console.Write($"{title} : {message} ({accept}/{cancel}) ");
            return Console.ReadLine()?.Trim() == accept;
        };
        new App().MainPage.SendAppearing();
        while (true)
        {
            string[] lines = Lines();
            for (int i = 0; i < lines.Length; i++)
                Console.WriteLine($"{i + 1}. {lines[i]}");
            string[] command = (Console.ReadLine() ?? "quit").Trim().Split(new[] { ' ' }, 2);
            if (command[0] == "quit" || command[0] == "back" && !Top.SendBackButtonPressed())
                return;
            if (int.TryParse(command[0], out int n) && n > 0 && n <= lines.Length)
                Press(n - 1, command.Length > 1 ? command[1] : "");
        }
    }

    public static string[] Lines() => Items(Top).Select(item => item.Item switch
    {
        Button button => $"[{button.Text}]",
        Entry entry => $"{entry.Placeholder} : {entry.Text}",
        SwitchCell cell => $"{cell.Text} [{(cell.On ? "x" : " ")}]",
        TextCell cell => $"> {cell.Text}",
        Label label => label.Text ?? "",
        _ => item.Item.ToString()
    }).ToArray();

    public static void Press(int index, string text)
    {
        var (item, list) = Items(Top)[index];
        switch (item)
        {
            case Entry entry: entry.Text = text; break;
            case Button button: button.SendClicked(); break;
            case SwitchCell cell: cell.On = !cell.On; break;
            case Cell cell: list.NotifyRowTapped(cell); break;
            case Label label: foreach (TapGestureRecognizer recognizer in label.GestureRecognizers) recognizer.SendTapped(label); break;
        }
    }

    static List<(object Item, ListView List)> Items(BindableObject element)
    {
        List<(object, ListView)> items = [];
        if (element is VisualElement visual && !visual.IsVisible)
            return items;
        if (element is Page page && page.Title != null)
            items.Add(($"== {page.Title} ==", null));
        if (element is ListView list)
            items.AddRange(list.Cells.Select(cell => ((object)cell, list)));
        if (element is Label || element is Button || element is Entry)
            items.Add((element, null));
        foreach (BindableObject child in element.LogicalChildren)
            items.AddRange(Items(child));
        return items;
    }
}
