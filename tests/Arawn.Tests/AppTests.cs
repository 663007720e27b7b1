/*
 * Drives the app through the console host's Lines and Press, as a user tapping buttons and filling
 * entries would, and checks what pages show and what reaches disk. Each test gets a fresh temp
 * folder as StorageHelper.DIRECTORY, deleted in Dispose. PASSWORD starts cleared, and every alert
 * gets the answer field. Seed writes data files encrypted under an optional PIN-derived key, then
 * clears PASSWORD again.
 */
using Arawn.Modules.Cryptography;
using Arawn.Modules.Storage;
using Arawn.Modules.Storage.Models;
using System;
using System.IO;
using Xamarin.Forms;
using Xunit;
using static Arawn.Host.Program;

namespace Arawn.Tests;

public class AppTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own folder; DIRECTORY is static,
    /// so all StorageHelper reads and writes follow it.
    /// </summary>
    private readonly string directory = StorageHelper.DIRECTORY = Directory.CreateTempSubdirectory().FullName;
    private bool answer;

    public AppTests()
    {
        CryptographyHelper.PASSWORD = null;
        Page.AlertHandler = (title, message, accept, cancel) => answer;
    }

    public void Dispose() => Directory.Delete(directory, true);

    /// <summary>
    /// Picks the first shown line starting with the prefix; if none matches, FindIndex gives -1 and
    /// the indexer throws, failing the test.
    /// </summary>
    private static void Press(string shown, string text = null) => Host.Program.Press(Array.FindIndex(Lines(), line => line.StartsWith(shown)), text);

    private static void Start(string code = "")
    {
        new App().MainPage.SendAppearing();
        Type(code);
    }

    private static void Type(string code)
    {
        foreach (char digit in code)
            Press($"[{digit}]");
    }

    private static void Seed(string pin = null)
    {
        CryptographyHelper.PASSWORD = pin == null ? null : CryptographyHelper.Encrypt(pin, pin);
        var mail = new Identifier { Name = "Mail", Password1 = CryptographyHelper.Encrypt("secret", CryptographyHelper.PASSWORD) };
        StorageHelper.IDENTIFIERS = new() { mail, new Identifier { Name = "Banque" } };
        // Perso holds the same mail instance as IDENTIFIERS, so the saved JSON repeats it and
        // loading must link the copies back together.
        StorageHelper.CATEGORIES = new() { new Category { Name = "Perso", Identifiers = { mail } }, new Category { Name = "Travail" } };
        StorageHelper.SaveDatas();
        CryptographyHelper.PASSWORD = null;
    }

    [Fact]
    public void StartFillsBothTabsAndTakesTheTheme()
    {
        Seed();
        Start();
        Assert.Equal(new[] { "== Catégories ==", "> Perso", "> Travail", "Nouvelle catégorie : ", "[Ajouter une catégorie]", "== Identifiants ==", "> Mail", "> Banque", "[Ajouter un identifiant]" }, Lines());
        // Theme files are read without decryption, so plain JSON works here.
        File.WriteAllText(Path.Combine(directory, StorageHelper.THEMEFILE), "{'BackgroundColor':'#121212'}");
        Start();
        Assert.Equal("#121212", Application.Current.MainPage.BackgroundColor.ToString());
    }

    [Fact]
    public void LoginWantsTheRightCode()
    {
        Seed("1234");
        Start("12");
        // After typing 1 then 2, the earlier digit shows as x, the latest in clear, and unfilled
        // places stay empty.
        Assert.Equal(new[] { "x", "2", "", "" }, Lines()[..4]);
        Press("[Corriger]");
        Assert.Equal(new[] { "x", "", "", "" }, Lines()[..4]);
        Press("[Effacer]");
        Type("1243");
        Assert.Equal(new[] { "", "", "", "", "Mot de passe erroné." }, Lines()[..5]);
        Type("1234");
        Assert.Contains("> Mail", Lines());
    }

    [Fact]
    public void AddedIdentifierIsEditedSavedUnderTheKeyAndViewed()
    {
        Seed("1234");
        Start("1234");
        Press("[Ajouter un identifiant]");
        Press("Nom : ", "Forum");
        Press("Mot de passe 2 : ", "cache");
        Press("Travail [ ]");
        Press("Perso [ ]");
        Press("Perso [x]");
        Top.SendBackButtonPressed();
        string[] viewer = { "Forum", "", "* * * * *", "> Travail", "[Modifier]" };
        Assert.Equal(viewer, Lines());
        Top.SendBackButtonPressed();
        // The identifiers file holds only the encrypted form, so the plain name must not appear.
        Assert.DoesNotContain("Forum", File.ReadAllText(Path.Combine(directory, StorageHelper.IDENFILE)));
        Start("1234");
        Press("> Forum");
        Assert.Equal(viewer, Lines());
        Press("* * * * *");
        Assert.Contains("cache", Lines());
        Press("cache");
        Assert.Equal(viewer, Lines());
    }

    [Fact]
    public void DeleteAsksThenRemovesEverywhere()
    {
        Seed();
        Start();
        Press("> Mail");
        Press("[Modifier]");
        // With answer still false the confirmation is declined and the page stays.
        Press("[Supprimer]");
        Assert.Contains("[Supprimer]", Lines());
        answer = true;
        Press("[Supprimer]");
        Assert.DoesNotContain("> Mail", Lines());
        Assert.Empty(StorageHelper.CATEGORIES[0].Identifiers);
    }

    [Fact]
    public void CategoriesAreAddedByName()
    {
        Start();
        // The name entry is still empty, so this first press adds nothing.
        Press("[Ajouter une catégorie]");
        Press("Nouvelle catégorie", "Perso");
        Press("[Ajouter une catégorie]");
        Start();
        Assert.Equal(new[] { "== Catégories ==", "> Perso", "Nouvelle catégorie : " }, Lines()[..3]);
        Press("[Ajouter un identifiant]");
        Assert.Contains("Perso [ ]", Lines());
    }
}
