/*
 * Checks two features against the shared MainList that TestSafe.Fresh resets: the PDF export of
 * PrintViewModel and the name search of TrayPopupViewModel. The PDF test fills the safe with
 * entries whose fields are encrypted by SimpleAes under each entry's own salt. It then runs the
 * print command into the temporary folder and reads the file back with PdfSharpCore under the safe
 * password. PdfText joins the raw page streams so decrypted passwords can be searched for as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Advanced;
using PdfSharpCore.Pdf.IO;
using Xunit;

public class PdfAndTrayTests
{
    [Fact]
    public void PdfHoldsTheChosenEntriesDecryptedAndOpensOnlyWithTheSafePassword()
    {
        // Fresh sets the safe password to "secret1" by default, which is the password the PDF is
        // opened with below.
        var list = TestSafe.Fresh();
        list.AddCategoryEntry(new CategoryEntry { category_id = "c1", category_name = "Mail" });
        list.AddCategoryEntry(new CategoryEntry { category_id = "c2", category_name = "Bank" });
        foreach (var (name, category, password) in new[] { ("GMail", "c1", "mailpass"), ("Savings", "c2", "bankpass") })
            list.AddPasswordEntry(new PasswordEntry { password_id = name, name = name, category_id = category, passwordsalt = "s" + name,
                password = SimpleAes.AesEncryption(password, "s" + name), username = SimpleAes.AesEncryption("me", "s" + name),
                domain = SimpleAes.AesEncryption("https://x", "s" + name), comment = SimpleAes.AesEncryption("", "s" + name) });
        // An entry whose name cannot be laid out is marked in its row; the entries after it still follow.
        list.AddPasswordEntry(new PasswordEntry { password_id = "unnamed", passwordsalt = "s" });
        // Folder ends with a separator, so it is trimmed here; the export is then expected at
        // Folder + "KeyDepot.pdf".
        G.Sk.SetEntry("ExportLocation", TestSafe.Folder.TrimEnd(Path.DirectorySeparatorChar));
        string pdf = TestSafe.Folder + "KeyDepot.pdf";

        // PrintCmd saves the PDF, then shows its success message, which needs WPF (not loaded here).
        Record.Exception(() => new PrintViewModel().PrintCmd.Execute(null));
        // The plaintext "mailpass" turning up in the page streams shows the export writes
        // decrypted passwords; with CurrentCategoryName unset, entries of both categories are
        // included.
        Assert.Contains("mailpass", PdfText(pdf, "secret1"));
        Assert.Contains("bankpass", PdfText(pdf, "secret1"));
        // ThrowsAny accepts any exception type, so the test only requires that a wrong password
        // cannot open the file.
        Assert.ThrowsAny<Exception>(() => PdfReader.Open(pdf, "wrong", PdfDocumentOpenMode.ReadOnly));

        // Deleting the first file makes sure the text read below comes from the second export and
        // not from the earlier one.
        File.Delete(pdf);
        // Setting CurrentCategoryName to "Bank" limits the export to entries of category c2, so
        // only the Savings password may appear.
        Record.Exception(() => new PrintViewModel { CurrentCategoryName = "Bank" }.PrintCmd.Execute(null));
        string text = PdfText(pdf, "secret1");
        Assert.Contains("bankpass", text);
        Assert.DoesNotContain("mailpass", text);
    }

    /// <summary>
    /// Each page's Contents elements are references to stream dictionaries; UnfilteredValue gives
    /// the stream bytes with filters removed, and Latin1 maps each byte to one char so text
    /// compares as written.
    /// </summary>
    static string PdfText(string path, string password)
    {
        using var doc = PdfReader.Open(path, password, PdfDocumentOpenMode.ReadOnly);
        return string.Concat(doc.Pages.Cast<PdfPage>().SelectMany(p => p.Contents.Elements.Cast<PdfReference>()
            .Select(r => Encoding.Latin1.GetString(((PdfDictionary)r.Value).Stream.UnfilteredValue))));
    }

    [Fact]
    public void TraySearchFindsEntriesByPartOfTheNameIgnoringCase()
    {
        var list = TestSafe.Fresh();
        foreach (var name in new[] { "GMail", "Savings", "Mailbox" })
            list.AddPasswordEntry(new PasswordEntry { password_id = name, name = name, passwordsalt = "salt" });
        var tray = new TrayPopupViewModel();
        // The match is a case-insensitive substring: "MAIL" finds GMail and Mailbox but not
        // Savings, and the sequence assert also requires insertion order.
        tray.SearchByName("MAIL");
        Assert.Equal(new[] { "GMail", "Mailbox" }, tray.PasswordEntries.Select(x => x.name));
        // "vin" occurs only inside "Savings", so exactly one entry remains.
        tray.SearchByName("vin");
        Assert.Equal("Savings", Assert.Single(tray.PasswordEntries).name);
    }
}
