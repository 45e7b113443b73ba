/*
 * Builds a landscape PDF table of password entries and saves it to a folder kept in the user
 * settings. The table holds either every entry or only the entries of one chosen category. The
 * constructor fills CategoryNames with the localized "all" label followed by each category name
 * from MainList, and the UI sets CurrentCategoryName from that list. PrintCmd checks that the
 * selection has entries, calls CreateDocument, renders the result, protects it with the safe
 * password, then saves and opens it. CreateDocument sets the static _textMeasurement first,
 * because AdjustIfTooWideToFitIn measures every decrypted cell text through it to break words that
 * are too wide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using AbGui.Commands;
using AbSettings;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using KeyDepot.Utils;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using KeyDepot.CoreClasses;
using Document = MigraDocCore.DocumentObjectModel.Document;
using G = AbSettings.G;

namespace KeyDepot.ViewModel
{
    class PrintViewModel : ViewModelBase
    {
        /// <summary>
        /// Only the first constructed PrintViewModel is stored here; later constructions leave it
        /// unchanged, so Instance returns that first one, or null before any has been built.
        /// </summary>
        private static PrintViewModel _instance;

        public static PrintViewModel Instance
        {
            get { return _instance; }
        }

#region properties

        /// <summary>
        /// A list off all possible categorys. Public so the UI can access that.
        /// </summary>
        public List<string> CategoryNames { get; set; }
        /// <summary>
        /// PrintCmd and CreateDocument both compare this string with the "all" label, and both
        /// treat null the same way as "all".
        /// </summary>
        public string CurrentCategoryName { get; set; }

        /// <summary>
        /// This is a property that ist synced with the User Setting (in the config file).
        /// This is where the exported pdf will be saved.
        /// </summary>
        private string _exportLocation = AbSettings.G.Sk.GetValue("ExportLocation", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        /// <summary>
        /// The getter returns the value read from settings when the view model was created, which
        /// has not been through the setter's separator check; the setter raises the change
        /// notification and writes the new path back under the same settings key.
        /// </summary>
        public string ExportLocation
        {
            get { return _exportLocation; }
            set
            {
                // Adds a trailing separator so later code can append a file name.
                if (!value.EndsWith("\\"))
                {
                    value = value + System.IO.Path.DirectorySeparatorChar;
                }
                _exportLocation = value;
                InvokePropertyChanged("ExportLocation");
                AbSettings.G.Sk.SetEntry("ExportLocation", value);
            }
        }
        #endregion

        public PrintViewModel()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            // Index 0 always holds the "all" label, and the category names follow in the order
            // GetCategoryList returns them; the list is filled only here.
            CategoryNames = new List<string>();
            CategoryNames.Add(Language.Instance.PrintPasswordEntries_CategoryAll);
            foreach (var category in MainList.Instance.GetCategoryList())
            {
                CategoryNames.Add(category.category_name);
            }
        }

        #region cmds

        /// <summary>
        /// This is a command that ties the user-submit action of creating the pdf to a function.
        /// </summary>
        public ICommand PrintCmd
        {
            // Each get builds a new DelegateCommand. The lambda ignores param and reads
            // CurrentCategoryName only when the command runs.
            get
            {
                return new DelegateCommand(param =>
                {
                    Document doc;

                    var currentCategory = CurrentCategoryName;
                    // A named category passes only if at least one entry has a non-null category
                    // id that maps to a category with that name. "All" or a null selection needs
                    // only a non-empty store. A failed check shows a message and writes no file.
                    if (currentCategory != null && !currentCategory.Equals(Language.Instance.PrintPasswordEntries_CategoryAll))
                    {
                        if (MainList.Instance.MainObject._passwordEntries.Count(x => x.category_id != null && MainList.Instance.GetCategoryList().Any(c => c.category_id == x.category_id && c.category_name == currentCategory)) == 0)
                        {
                            WPFMessageBox.Show(Language.Instance.PDFExport_Fails, Language.Instance.PDFExport_FailsCategoryHasNoEntries);
                            return;
                        }


                    }
                    else
                    {
                        if (!MainList.Instance.MainObject._passwordEntries.Any())
                        {
                            WPFMessageBox.Show(Language.Instance.PDFExport_Fails, Language.Instance.PDFExport_FailsSafeHasNoEntries);
                            return;
                        }
                    }
                    doc = CreateDocument(currentCategory);
                    // Colours are output in CMYK, the same model the header text colour is defined
                    // in.
                    doc.UseCmykColor = true;
                    var renderer = new PdfDocumentRenderer(false)
                    {
                        Document = doc
                    };
                    // RenderDocument lays out the MigraDoc document and fills
                    // renderer.PdfDocument, which the save below writes.
                    renderer.RenderDocument();
                    var exportLoc = ExportLocation;
                    // An empty setting falls back to the desktop, the same default used when no
                    // setting was stored.
                    if (exportLoc.Equals(""))
                    {
                        exportLoc = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }

                    try
                    {
                        // The safe's password becomes the PDF user password, so a reader asks for
                        // it before showing the decrypted entries.
                        renderer.PdfDocument.SecuritySettings.UserPassword = SecureStringUtil.SecureStringToString(MainList.Instance.SafePassword);
                        // The file name is fixed, so each export replaces an earlier KeyDepot.pdf
                        // in the same folder.
                        renderer.PdfDocument.Save(exportLoc + System.IO.Path.DirectorySeparatorChar + "KeyDepot.pdf");
                        WPFMessageBox.Show(Language.Instance.PDFExport_Success, Language.Instance.PDFExport_SuccessHint);
                        // UseShellExecute lets the operating system open the file with whatever
                        // application is associated with PDF files.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exportLoc + System.IO.Path.DirectorySeparatorChar + "KeyDepot.pdf") { UseShellExecute = true });
                    }
                    catch (Exception ex)
                    {
                        // Any exception from setting the password, saving, the success message or
                        // launching the viewer lands here and is reported with the no-PDF-reader
                        // message.
                        G.log("Can´t start a PDF-Reader. The user has no pdf-reader. Error:" + ex.GetBaseException());
                        WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.NoPDFReader);
                    }
                }
                    );
            }
        }

        
        #endregion

        /// <summary>
        /// Holds the measuring context and Normal font for the document being built; each
        /// CreateDocument call replaces it.
        /// </summary>
        private static TextMeasurement _textMeasurement;

        /// <summary>
        /// Builds a header line, then a six-column table with an orange heading row and one row per
        /// entry, sorted by name. A failure while decrypting or wrapping the domain, username,
        /// password or comment leaves only that cell empty; the rest of the row is kept.
        /// </summary>
        private static Document CreateDocument(string categoryName)
        {
            var document = new Document();
            document.DefaultPageSetup.Orientation = Orientation.Landscape;
            // Must be created before any cell text is added, because AdjustIfTooWideToFitIn
            // measures through _textMeasurement.
            _textMeasurement = new TextMeasurement(XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards), document.Styles["Normal"].Font.Clone());

            // Add a section to the document.
            var sec = document.AddSection();

            // Add a header to the section.
            var par = sec.AddParagraph();
            par.Format.Font.Color = Color.FromCmyk(100, 30, 20, 50);
            // The header shows the bold title, then the print date and time in the current
            // culture's short formats.
            par.AddFormattedText(Language.Instance.PDFExport_KeyDepotPasswords, TextFormat.Bold);
            par.AddSpace(10);
            par.AddFormattedText(Language.Instance.PDFExport_PrintedAt + ":" + DateTime.Now.ToShortDateString(), TextFormat.NotBold);
            par.AddSpace(1);
            par.AddFormattedText(DateTime.Now.ToShortTimeString(), TextFormat.NotBold);

            //Add a table to the section.
            var table = new Table();
            // AdjustIfTooWideToFitIn subtracts this border width again when it works out how much
            // text a cell can hold.
            table.Borders.Width = 0.75;

            // Column widths add up to 1 + 3 + 6 + 6 + 6 + 3 = 25 cm. The first column is centred
            // and holds the row number.
            var column = table.AddColumn(Unit.FromCentimeter(1));
            column.Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(3));
            table.AddColumn(Unit.FromCentimeter(6));
            table.AddColumn(Unit.FromCentimeter(6));
            table.AddColumn(Unit.FromCentimeter(6));
            table.AddColumn(Unit.FromCentimeter(3));

            // Row 0 is the heading row, and each data row is appended after it.
            var row = table.AddRow();
            row.Shading.Color = Colors.Orange;

            //Add the headline row to the table
            var cell = row.Cells[0];
            cell.AddParagraph(Language.Instance.PDFExport_Index);
            cell = row.Cells[1];
            cell.AddParagraph(Language.Instance.PDFExport_Name);
            cell = row.Cells[2];
            cell.AddParagraph(Language.Instance.PDFExport_Domain);
            cell = row.Cells[3];
            cell.AddParagraph(Language.Instance.PDFExport_Username);
            cell = row.Cells[4];
            cell.AddParagraph(Language.Instance.PDFExport_Password);
            cell = row.Cells[5];
            cell.AddParagraph(Language.Instance.PDFExport_Comment);
            // Numbering starts at 1, and rows marked as invalid also take a number.
            var index = 1;

            if (categoryName != null && !categoryName.Equals(Language.Instance.PrintPasswordEntries_CategoryAll))
            {
                // Entries whose category id is null never match a named category; they appear
                // only in the "all" export.
                foreach (var item in MainList.Instance.MainObject._passwordEntries.Where(x => x.category_id != null && MainList.Instance.GetCategoryList().Any(c => c.category_id == x.category_id && c.category_name == categoryName)).OrderBy(x => x.name))
                {
                    // Entries are ordered by name with the default string comparer, so each number
                    // is an entry's position within the filtered, sorted set.
                    row = table.AddRow();

                    // index
                    cell = row.Cells[0];
                    // Invariant culture keeps the number's digits unaffected by regional settings.
                    cell.AddParagraph(index.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    try
                    {
                        // name
                        cell = row.Cells[1];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        // The name is used as stored, without decryption. A null name makes Split
                        // in AdjustIfTooWideToFitIn throw, and the catch below then marks the row.
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, item.name));
                    }
                    catch (Exception)
                    {
                        // name
                        cell = row.Cells[1];
                        cell.AddParagraph("Invalid Entry");
                        // If the name cannot be laid out, the row is marked invalid and the export
                        // goes on with the next entry.
                        index++;
                        // continue skips the index++ at the end of the loop body, which is why the
                        // increment just above keeps the numbering continuous.
                        continue;
                    }

                    // domain
                    try
                    {
                        cell = row.Cells[2];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        // Each field is decrypted with the entry's own salt before wrapping. If
                        // decryption or wrapping throws, the error is logged and the cell gets an
                        // empty paragraph; the other cells are not affected.
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.domain, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Domain'");
                        cell = row.Cells[2];
                        cell.AddParagraph("");
                    }

                    // username/email
                    try
                    {
                        cell = row.Cells[3];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.username, item.passwordsalt)));

                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Username'");
                        cell = row.Cells[3];
                        cell.AddParagraph("");
                    }
                    try
                    {
                        // password
                        cell = row.Cells[4];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.password, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Password' by Printing");
                        cell = row.Cells[4];
                        cell.AddParagraph("");
                    }

                    try
                    {
                        // comment
                        cell = row.Cells[5];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.comment, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Password' by Printing");
                        cell = row.Cells[5];
                        cell.AddParagraph("");
                    }

                    index++;
                }
            }
            else
            {
                // Same per-row steps as the category branch, but applied to every entry whatever
                // its category id.
                foreach (var item in MainList.Instance.MainObject._passwordEntries.OrderBy(x => x.name))
                {
                    row = table.AddRow();

                    // index
                    cell = row.Cells[0];
                    cell.AddParagraph(index.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    try
                    {
                        // name
                        cell = row.Cells[1];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, item.name));
                    }
                    catch (Exception)
                    {
                        // name
                        cell = row.Cells[1];
                        cell.AddParagraph("Invalid Entry");
                        // As in the category branch, a failing name marks this row and the loop
                        // goes on.
                        index++;
                        continue;
                    }

                    // domain
                    try
                    {
                        cell = row.Cells[2];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.domain, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Domain'");
                        cell = row.Cells[2];
                        cell.AddParagraph("");
                    }

                    // username/email
                    try
                    {
                        cell = row.Cells[3];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.username, item.passwordsalt)));

                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Username'");
                        cell = row.Cells[3];
                        cell.AddParagraph("");
                    }
                    try
                    {
                        // password
                        cell = row.Cells[4];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.password, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Password' by Printing");
                        cell = row.Cells[4];
                        cell.AddParagraph("");
                    }

                    try
                    {
                        // comment
                        cell = row.Cells[5];
                        cell.Format.Alignment = ParagraphAlignment.Left;
                        cell.AddParagraph(AdjustIfTooWideToFitIn(cell, SimpleAes.AesDecryption(item.comment, item.passwordsalt)));
                    }
                    catch (Exception)
                    {
                        G.log("Error on encryption 'Password' by Printing");
                        cell = row.Cells[5];
                        cell.AddParagraph("");
                    }

                    index++;
                }
            }

            // The table goes into the single section created above, and only after all rows are
            // filled.
            document.LastSection.Add(table);
            return document;
        }

        /// <summary>
        /// Usable width is the column width minus the table border and the cell border. For
        /// example, a 3 cm name column is about 85 points before those borders are taken off. Only
        /// words, split on single spaces, that measure wider than this are changed; shorter words
        /// in the same text stay as written.
        /// </summary>
        private static string AdjustIfTooWideToFitIn(Cell cell, string text)
        {
            var column = cell.Column;
            var availableWidth = column.Width - column.Table.Borders.Width - cell.Borders.Width;
            // Distinct makes sure each over-wide word is broken only once. StringBuilder.Replace
            // then swaps every occurrence of it for the broken form.
            var tooWideWords = text.Split(" ".ToCharArray()).Distinct().Where(s => TooWide(s, availableWidth));
            var sb = new StringBuilder(text);
            foreach (var tooWideWord in tooWideWords)
            {
                var replacement = MakeFit(tooWideWord, availableWidth);
                sb.Replace(tooWideWord, replacement);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The text width is measured in points and compared with the limit converted to points; a
        /// text exactly as wide as the limit still counts as fitting.
        /// </summary>
        private static bool TooWide(string word, Unit width)
        {
            // Measures with the Normal style font captured in CreateDocument, so it must only run
            // after _textMeasurement has been set for the current document.
            double widthInPoints = _textMeasurement.MeasureString(word, UnitType.Point).Width;
            return widthInPoints > width.Point;
        }

        /// <summary>
        /// Greedy split: characters are added to the current piece until one more would exceed the
        /// width. The piece is then written out followed by a carriage return, and that character
        /// starts the next piece. Example: if four characters fit, "abcdefghij" becomes
        /// "abcd\refgh\rij". If even the first character is too wide, the output begins with an
        /// empty piece and a carriage return.
        /// </summary>
        private static string MakeFit(string word, Unit width)
        {
            var sb = new StringBuilder();
            var partialWord = string.Empty;
            foreach (var c in word)
            {
                if (TooWide(partialWord + c, width))
                {
                    sb.Append(partialWord);
                    sb.Append('\r');
                    partialWord = c.ToString();
                    continue;
                }
                partialWord += c;
            }
            sb.Append(partialWord);
            return sb.ToString();
        }
    }
}
