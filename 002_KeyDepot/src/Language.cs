/*
 * Holds the program's user-facing texts as string properties, each with its English text in a
 * DefaultValue attribute and its German text in a German attribute. LanguageFactory.FillInstance
 * fills the properties for the current language when an object is built, and again whenever the
 * current language changes. After each fill, every public property name is announced through
 * PropertyChanged so that bound views reread their text. A shared object is kept in a static
 * field, and every constructor call overwrites that field. WriteLanguageFiles walks the same
 * properties by reflection, fills empty ones from the English attribute, and merges both attribute
 * sets into the English and German .lang files, keyed by property name.
 */
using AbFlexTrans;
using AbGui.Converters;
using AbSettings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace KeyDepot {

    /// <summary>
    /// The texts are auto-properties with public setters, so WriteLanguageFiles can assign them
    /// through PropertyInfo.SetValue. The property name is the key under which a text is read with
    /// GetEntry and written into both .lang files, so a renamed property is looked up and exported
    /// under its new name. The class implements INotifyPropertyChanged so that views bound to these
    /// properties pick up refills.
    /// </summary>
    public class Language : INotifyPropertyChanged {

        /// <summary>
        /// allPropertyChanged raises this once for each name in m_properties. There is no single
        /// empty-name notification, so a language switch produces one event per public property,
        /// including the computed ones.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A static constructor runs once, when Language is first touched, which is either the
        /// first object built or the first static member used, such as Instance. The converter
        /// receives typeof(Language) at that moment and not at program start.
        /// </summary>
        static Language() {
            StringToLocalizedStringFormatConverter.DefaultLanguageTypeToApplyToConversions = typeof(Language);
        }

        // Social
        [German("Ich nutze CCFinder, um kostenlose und frei nutzbare Bilder herunterladen - und es funktioniert super :-)")]
        [DefaultValue("I use CCFinder to download pictures that are free to use - and it works great :-)")]
        public string SocialMessageFreePictures { get; set; }
        /// <summary>
        /// The German and DefaultValue attributes appear in either order throughout the class.
        /// WriteLanguageFiles fetches them by attribute type rather than by position, so their
        /// order has no effect on lookup or export.
        /// </summary>
        [DefaultValue("Free-to-use pictures")]
        [German("Frei nutzbare Bilder")]
        public string SocialTitle { get; set; }

        // ToolTips
        [German("Als PDF speichern")]
        [DefaultValue("Export Safe as PDF-File")]
        public string Tooltip_ExportAsPDF { get; set; }
        
        /// <summary>
        /// Names with the Tooltip_ prefix are ordinary keys. Nothing in this class treats the
        /// prefix specially. Only names ending in immutable or nochange get different handling, in
        /// writeAttributeValuesToLangFiles.
        /// </summary>
        [German("Öffnet das Handbuch")]
        [DefaultValue("Open the manual")]
        public string Tooltip_OpenManual { get; set; }

        [German("Zu den Einstellungen")]
        [DefaultValue("To the Settings")]
        public string Tooltip_ToTheSettings { get; set; }
        
        [DefaultValue("To the Cloud Manager")]
        [German("Zum Cloud Manager")]
        public string Tooltip_ToTheCloudManager { get; set; }
        
        [German("Speichert den veränderten Eintrag")]
        [DefaultValue("Save the modified Entry")]
        public string Tooltip_SaveTheModifedEntry { get; set; }
        
        /// <summary>
        /// This tooltip and the next one describe the same copy window. They differ only in whether
        /// the browser is opened as well, and the German text of this one also mentions the web
        /// address. When editing one side, keep the pair's wording distinct.
        /// </summary>
        [DefaultValue("Opens the browser and a window where you can copy the data to the clipboard")]
        [German("Öffnet die Internetadresse im Browser und ein Fenster um leicht die enthaltenen Daten zu kopieren.")]
        public string Tooltip_OpenTheCopyWindow { get; set; }
        
        [German("Öffnet ein Fenster um leicht die enthaltenen Daten zu kopieren")]
        [DefaultValue("Open a window where you can copy the data to the clipboard")]
        public string Tooltip_OpenTheCopyWindowWithoutOpenBrowser { get; set; }
        
        [German("Löscht den Eintrag aus dem Safe")]
        [DefaultValue("Delete the Entry")]
        public string Tooltip_DeleteTheEntry { get; set; }
        
        [German("Speichert den neuen Eintrag")]
        [DefaultValue("Save the new Entry")]
        public string Tooltip_SaveNewEntry { get; set; }
        
        /// <summary>
        /// The English default begins in lower case. Nothing in this class changes the case of a
        /// text, so it is shown exactly as stored.
        /// </summary>
        [German("Öffnet ein Dialog worüber Sie eine neue Kategorie erstellen können")]
        [DefaultValue("open a Dialog where you can create a new Category")]
        public string Tooltip_CreateNewCategory { get; set; }
        
        [German("Speichert die Auswahl der Kategorie")]
        [DefaultValue("Save the selection of the Category")]
        public string Tooltip_SaveSelectCategory { get; set; }

        // Cloud

        [DefaultValue("This function are not available on a portable version.")]
        [German("Diese Funktion ist nicht in der portablen Version verfügbar.")]
        public string PortableVersion_NotAvailable { get; set; }

        /// <summary>
        /// The "// Cloud" heading above only groups the source. Headings have no effect on keys, so
        /// this general cancel tooltip is exported like any other entry.
        /// </summary>
        [DefaultValue("Cancel")]
        [German("Abbrechen")]
        public string Tooltip_Cancel { get; set; }

        [DefaultValue("Save the entered Password")]
        [German("Speichert das eingegebene Passwort")]
        public string Tooltip_SaveNewPassword { get; set; }

        [DefaultValue("Close the Window")]
        [German("Schließt das Fenster")]
        public string Tooltip_CloseNewPassword { get; set; }

        [DefaultValue("Copy the password to the clipboard.")]
        [German("Kopiert das hinterlegte Passwort in die Zwischenablage")]
        public string Tooltip_CopyPasswordToClipboard { get; set; }

        [DefaultValue("Copy the username to the clipboard.")]
        [German("Kopiert den hinterlegten Benutzername in die Zwischenablage")]
        public string Tooltip_CopyUsernameToClipboard { get; set; }

        [DefaultValue("Shows the time how long the Data is in Clipboard")]
        [German("Zeigt an wie lange die Daten im Zwischenspeicher sind.")]
        public string Tooltip_DisplayTimeInClipboard { get; set; }

        [DefaultValue("Open the form to edit the entry")]
        [German("Öffnet das Formular zum Bearbeiten des Eintrags.")]
        public string Tooltip_OpenTheEditForm { get; set; }

        [DefaultValue("Save the entered Category")]
        [German("Speichert die eingegebene Kategorie")]
        public string Tooltip_SaveTheEnteredCategory { get; set; }

        [DefaultValue("Delete the current safe from the cloud service.")]
        [German("Löscht den aktuellen Safe aus der Cloud Service.")]
        public string Tooltip_DeleteTheCloudAccount { get; set; }

        [DefaultValue("Create the entered Clouduser on the Cloud-Service and synchronize it with the cloud.")]
        [German("Erstellt den eingetragenen Cloud-Benutzer und synchronisiert den Safe mit der Cloud.")]
        public string Tooltip_CreateCloudUser { get; set; }

        [German("Synchronisiert den aktuellen Safe mit der Cloud")]
        [DefaultValue("Synchronize the current safe with the cloud.")]
        public string Tooltip_SynchronizeNow { get; set; }

        [German("Speichert die veränderten Cloudsynchronisationseinstellungen.")]
        [DefaultValue("Save the Cloud Sychronize Settings")]
        public string Tooltip_SaveCloudSettings { get; set; }

        [German("Sie melden sich am ausgewählten Safe an.")]
        [DefaultValue("Login into the selected safe.")]
        public string Tooltip_LoginIntoTheSafe { get; set; }

        /// <summary>
        /// The German tooltip runs to several sentences and warns that this login is only for when
        /// no local safe of the cloud account exists. The English default is one short sentence.
        /// The two languages are not kept to the same length or content, so each must be edited on
        /// its own.
        /// </summary>
        [German("Über die von Ihnen eingetragenen Benutzerdaten wird Ihr Safe aus der Cloud herruntergeladen und synchronisiert sich dann automatisch. Benutzen Sie diese Anmeldung nur wenn kein lokaler Safe ihres Cloud-Account existiert.")]
        [DefaultValue("Login into the Cloud and download your safe.")]
        public string Tooltip_LoginCloudUser { get; set; }

        [German("Generiert mit den eingestellten Parametern ein zufälliges Passwort in der eingestellten Länge.")]
        [DefaultValue("Generate a random Password.")]
        public string Tooltip_GeneratePassword { get; set; }

        [DefaultValue("Accepts the generated password in the password entry that was previously opened.")]
        [German("Übernimmt das erstellte Passwort in den zuvor geöffneten Passwort-Eintrag.")]
        public string Tooltip_SaveGeneratePassword { get; set; }

        //Messages
        [German(" - oder -")]
        [DefaultValue(" - or -")]
        public string OrSeperator { get; set; }
        /// <summary>
        /// Several messages below come as a Short or plain title paired with a Long or fuller text
        /// for the same situation. Each half is a separate key, so changing one leaves the other
        /// untouched.
        /// </summary>
        [DefaultValue("No Internetconnection. Please repeat this operation on a later time.")]
        [German("Derzeit keine Internetverbindung. Bitte versuchen Sie es später erneut.")]
        public string NoInternetConnection { get; set; }
        /// <summary>
        /// TestVersion_Hint1 and TestVersion_Hint2 are the two halves of one sentence. Hint1 ends
        /// with a space and Hint2 begins with one, so a number placed between them stays separated.
        /// For example, Hint1 + "5" + Hint2 gives "Testversion: You can add 5 more Entries to the
        /// list.". The German Hint1 ends in two spaces, which puts a double space before the
        /// number.
        /// </summary>
        [DefaultValue("Testversion: You can add ")]
        [German("Testversion: Es sind noch  ")]
        public string TestVersion_Hint1 { get; set; }
        [German(" weitere Einträge möglich.")]
        [DefaultValue(" more Entries to the list.")]
        public string TestVersion_Hint2 { get; set; }

        [German("- Kein Cloud-Account gewünscht -")]
        [DefaultValue("- No Cloud Account -")]
        public string NoActiveCloudAccount { get; set; }

        /// <summary>
        /// CloudUserDidNotExitsShort and CloudUserDidNotExits follow the short/long pattern. Only
        /// the longer one tells the user to create a new safe with that username.
        /// </summary>
        [DefaultValue("Cloud User did not exits.")]
        [German("Cloud Benutzer existiert nicht.")]
        public string CloudUserDidNotExitsShort { get; set; }
        [German("Cloud Benutzer existiert nicht. Bitte erstellen Sie einen neuen Safe mit diesem Nutzeraccount.")]
        [DefaultValue("Cloud User did not exits. Please create a new Safe with this Username.")]
        public string CloudUserDidNotExits { get; set; }

        [DefaultValue("Safe Name allready exits.")]
        [German("Safe Name existiert bereits.")]
        public string SafeNameAllreadyExitsShort { get; set; }
        /// <summary>
        /// Part1, Part2 and Part3 read as one message with inserted text after Part1 and after
        /// Part2. Part1 and Part2 end with a space, while Part2 and Part3 begin without one. Any
        /// separator after each inserted name must therefore come from whatever is inserted or from
        /// the code joining the parts.
        /// </summary>
        [DefaultValue("The Safen with the name ")]
        [German("Der Safename ")]
        public string SafeNameAllreadyExitsPart1 { get; set; }
        [DefaultValue("allready exists. A new Safe with the name ")]
        [German("existiert bereits schon. Es wurde der Safe ")]
        public string SafeNameAllreadyExitsPart2 { get; set; }
        [DefaultValue("created. The Safe will be automatically with the cloud synchronize.")]
        [German("erstellt. Dieser wird nun automatisch mit der Cloud synchronisiert.")]
        public string SafeNameAllreadyExitsPart3 { get; set; }

        [German("Safe nicht gefunden.")]
        [DefaultValue("Safe not found on harddrive.")]
        public string FileNotFound { get; set; }
        [German("Safe nicht im Verzeichnis gefunden. Möglicherweiße wurde dieser gelöscht.")]
        [DefaultValue("Safe not found on harddrive. Maybe the file was deleted.")]
        public string SafeFileNotFound { get; set; }

        /// <summary>
        /// CloudLoginSuccessfullPart1 and Part2 read as text before and after an inserted name. The
        /// English Part1 has no trailing space and Part2 no leading space, while the German Part2
        /// starts with a space. Spacing around the name therefore differs by language unless the
        /// joining code adds it.
        /// </summary>
        [DefaultValue("The Cloud Login was successfull. A Safe")]
        [German("Der Cloudlogin war erfolgreich. Es wurde der Safe")]
        public string CloudLoginSuccessfullPart1 { get; set; }
        [German(" erstellt. Dieser wird nun automatisch mit der Cloud synchronisiert.")]
        [DefaultValue("created. The Safe will be automatically synchronize with the cloud.")]
        public string CloudLoginSuccessfullPart2 { get; set; }

        [German("Noch keine Einträge vorhanden.")]
        [DefaultValue("No Entries yet.")]
        public string NoPasswordAvailable { get; set; }
        [German("Passwort Eintrag exisitiert nicht mehr.")]
        [DefaultValue("The password entry no longer exits.")]
        public string PasswordEntryDidNotExits { get; set; }

        [DefaultValue("PDF Reader did not found.")]
        [German("PDF Reader nicht gefunden.")]
        public string NoPDFReader { get; set; }

        [German("Keine Kategorie vorhanden.")]
        [DefaultValue("No Category available.")]
        public string NoCategoryAvailable { get; set; }
        
        [DefaultValue("No Category selected.")]
        [German("Keine Kategorie ausgewählt.")]
        public string NoCategorySelected { get; set; }
        
        /// <summary>
        /// The German text is a question and the English default a plain phrase. Punctuation such
        /// as the question mark is part of the stored value and is never added by this class.
        /// </summary>
        [German("Kategorie hinzufügen?")]
        [DefaultValue("Add a Category")]
        public string AddCategory { get; set; }
        
        [DefaultValue("Operation successful")]
        [German("Aktion erfolgreich")]
        public string Operation_Success { get; set; }
        
        [German("Aktion fehlgeschlagen")]
        [DefaultValue("Operation fails")]
        public string Operation_Fails { get; set; }
        
        [German("Derzeit nicht möglich!")]
        [DefaultValue("Currently not possible!")]
        public string CurrentlyNotPossible { get; set; }

        /// <summary>
        /// BrokenSafe is the short title. AutomaticallyRestoreSafe is the fuller text that states a
        /// backup restore is attempted and that data may be lost.
        /// </summary>
        [DefaultValue("Found broken Safe.")]
        [German("Defekten Safe gefunden!")]
        public string BrokenSafe { get; set; }
        [DefaultValue("Found a broken Safe. The programms try to restore automatically the last Backup. It may be possible that data has been lost.")]
        [German("Ein defekter Safe wurde gefunden. Es wird nun versucht, automatisch die letzte Sicherung wiederherzustellen. Leider kann es dabei zu einem Datenverlust gekommen sein.")]
        public string AutomaticallyRestoreSafe { get; set; }

        [German("Ungültige Cloud-Zugangsdaten")]
        [DefaultValue("Invalid Cloud credentials")]
        public string InvalidCloudCredentials { get; set; }
        [German("KeyDepot deaktiviert automatisch Ihren Cloud Account. Bitte hinterlegen Sie die korrekten Zugangsdaten.")]
        [DefaultValue("KeyDepot deactivate the automatically synchronization with the cloud. Please the correct credentials in the cloud manager.")]
        public string InvalidCloudCredentialsLong { get; set; }

        [DefaultValue("Error on the save the Safe")]
        [German("Fehler beim Speichern des Safes.")]
        public string SaveSafeError { get; set; }
        [DefaultValue("The safe can´t write to the drive. The programm will close.")]
        [German("Der Safe konnte nicht gespeichert werden. Das Programm wird aus Sicherheitsgründen automatisch beendet.")]
        public string SaveSafeErrorLong { get; set; }


        // Button
        
        [DefaultValue("Finish")]
        [German("Fertig stellen")]
        public string Finish { get; set; }
        /// <summary>
        /// Confirmation_DeleteEntry holds the full question, while Confirmation right below holds a
        /// one-word heading. The two are separate keys and can be reused independently.
        /// </summary>
        [German("Möchten Sie diesen Eintrag wirklich löschen?")]
        [DefaultValue("Do you really want to delete this entry?")]
        public string Confirmation_DeleteEntry { get; set; }
        [German("Bestätigung")]
        [DefaultValue("Confirmation")]
        public string Confirmation { get; set; }
        
        [German("Anmelden")]
        [DefaultValue("Login")]
        public string Login { get; set; }
        
        [German("Neuer Eintrag")]
        [DefaultValue("New Entry")]
        public string NewEntry { get; set; }
        
        [DefaultValue("New Password")]
        [German("Neues Passwort")]
        public string NewPassword { get; set; }
        
        [DefaultValue("Image Upload")]
        [German("Bild hochladen")]
        public string ImageUpload { get; set; }
        
        /// <summary>
        /// Like every other property, Name is exported under a key equal to its name, here Name.
        /// PDFExport_Name further down is a different key with the same text.
        /// </summary>
        [German("Name")]
        [DefaultValue("Name")]
        public string Name { get; set; }
        [DefaultValue("Category")]
        [German("Kategorie")]
        public string Category { get; set; }
        [German("Kategorie zu kurz")]
        [DefaultValue("Category too short")]
        public string CategoryToShort { get; set; }
        [DefaultValue("Generate Password")]
        [German("Passwort generieren")]
        public string GeneratePassword { get; set; }
        [DefaultValue("Username")]
        [German("Benutzername")]
        public string Username { get; set; }
        /// <summary>
        /// The English default speaks of an e-mail address and the German text of a user name.
        /// Which wording appears depends on the loaded .lang file, not on the property.
        /// </summary>
        [German("Benutzername ungültig")]
        [DefaultValue("E-Mail invalid")]
        public string UsernameInvalid { get; set; }
        [German("Passwort")]
        [DefaultValue("Password")]
        public string Password { get; set; }
        /// <summary>
        /// Note is labelled Comment in English and Notizen in German, while PDFExport_Comment uses
        /// a different German word. Keys sharing a meaning do not share text, because each property
        /// is filled independently.
        /// </summary>
        [DefaultValue("Comment")]
        [German("Notizen")]
        public string Note { get; set; }
        [German("Speichern")]
        [DefaultValue("Save")]
        public string Save { get; set; }
        [German("Drucken")]
        [DefaultValue("Print")]
        public string Print { get; set; }
        [German("Kopieren")]
        [DefaultValue("Copy")]
        public string Copy { get; set; }
        [German("Löschen")]
        [DefaultValue("Delete")]
        public string Delete { get; set; }

        /// <summary>
        /// The capital letters of UC_Category are stored in the value itself. This class never
        /// changes case at runtime.
        /// </summary>
        [German("KATEGORIEN")]
        [DefaultValue("CATEGORY")]
        public string UC_Category { get; set; }
        [DefaultValue("Website")]
        [German("Webseite")]
        public string Website { get; set; }

        /// <summary>
        /// Login
        /// </summary>
        [DefaultValue("Not all required fields are completed.")]
        [German("Nicht alle benötigten Felder sind ausgefüllt.")]
        public string MissingFields { get; set; }
        /// <summary>
        /// WrongPasswordShort and WrongPassword form a title/body pair. The body states that the
        /// safe could not be opened in addition to the reason.
        /// </summary>
        [DefaultValue("Wrong Password.")]
        [German("Falsches Passwort.")]
        public string WrongPasswordShort { get; set; }
        [DefaultValue("Your Safe can´t opened. Wrong Password.")]
        [German("Ihr Safe konnte nicht geöffnet werden. Falsches Passwort.")]
        public string WrongPassword { get; set; }

        [German("Kein Safe ausgewählt.")]
        [DefaultValue("No Safe selected.")]
        public string NoSelectedSafe { get; set; }
        [German("Sie haben keinen Safe ausgewählt. Bitte wählen Sie einen Safe aus, den Sie öffnen möchten.")]
        [DefaultValue("No Safe selected. Please select a Safe.")]
        public string NoSelectedSafeLong { get; set; }
        [DefaultValue("Please enter a Password")]
        [German("Kein Passwort.")]
        public string NoEnteredPassword { get; set; }

        [German("Kein Cloud-Benutzer eingegeben.")]
        [DefaultValue("No Cloud User entered.")]
        public string NoCloudUserEntered { get; set; }

        [German("Sie haben kein Password eingegeben.")]
        [DefaultValue("No Password entered.")]
        public string NoEnteredPasswordLong { get; set; }
        [German("Keine gültige Internetadresse")]
        [DefaultValue("The entered URL is not valid.")]
        public string NoValidURL { get; set; }
        [DefaultValue("Please enter a valid URL to open it in your Internet Browser.")]
        [German("Bitte gebe eine gültige Internetadresse ein um die Webseite direkt aufzurufen.")]
        public string NoValidURLDescription { get; set; }
        /// <summary>
        /// CategoryDelete is the heading. The question itself is assembled from the two parts that
        /// follow.
        /// </summary>
        [German("Kategorie löschen?")]
        [DefaultValue("Delete the Category?")]
        public string CategoryDelete { get; set; }
        /// <summary>
        /// part1 and part2 surround the category name, and the quotes around the name live in these
        /// two texts: "Möchten Sie die Kategorie '" + name + "' löschen?".
        /// </summary>
        [DefaultValue("Do you want to delete the Category '")]
        [German("Möchten Sie die Kategorie '")]
        public string CategoryDelete_part1 { get; set; }
        /// <summary>
        /// Part2 closes the quote that part1 opened. For example, part1 + "Work" + part2 gives "Do
        /// you want to delete the Category 'Work'?". The German part2 also carries the verb, so the
        /// word order stays correct in both languages.
        /// </summary>
        [DefaultValue("'?")]
        [German("' löschen?")]
        public string CategoryDelete_part2 { get; set; }
        [German("Passwort hinzufügen")]
        [DefaultValue("Add Password")]
        public string MainWindow_AddPassword { get; set; }
        [German("Kategorie verwalten")]
        [DefaultValue("Manage Categories")]
        public string MainWindow_ManageCategory { get; set; }
        [DefaultValue("Search")]
        [German("Suche")]
        public string MainWindow_Search { get; set; }
        [DefaultValue("All Passwords")]
        [German("Alle Passwörter")]
        public string MainWindow_AllPasswords { get; set; }

        /// <summary>
        /// The title and the question below are the two texts for leaving with changes not yet
        /// synchronized. The names as written here are the lookup keys, so they must match the
        /// .lang entries character for character.
        /// </summary>
        [German("Aussstehende Synchronisation")]
        [DefaultValue("Outstanding synchronization.")]
        public string MainWindow_ExitProgrammMissingSnyc { get; set; }
        [DefaultValue("Do you want to snychronize the changes with the cloud before your exit the Programm?")]
        [German("Möchten Sie die Änderungen mit der Cloud synchronisieren bevor Sie KeyDepot beenden?")]
        public string MainWindow_ExitProgrammMissingSnycAsk { get; set; }

        [German("Kategorien verwalten")]
        [DefaultValue("Manage your Category")]
        public string ManageCategoryEntryForm_ManageCategory { get; set; }
        [German("Bearbeiten")]
        [DefaultValue("Edit")]
        public string ManageCategoryEntryForm_Edit { get; set; }
        [DefaultValue("Delete")]
        [German("Löschen")]
        public string ManageCategoryEntryForm_Delete { get; set; }
        [DefaultValue("Up")]
        [German("Hoch")]
        public string ManageCategoryEntryForm_Up { get; set; }
        [German("Runter")]
        [DefaultValue("Down")]
        public string ManageCategoryEntryForm_Down { get; set; }
        [DefaultValue("Category Name")]
        [German("Kategoriename")]
        public string ManageCategoryEntryForm_CategoryName { get; set; }
        [German("Eine neue Kategorie hinzufügen")]
        [DefaultValue("Add a new Category")]
        public string ManageCategoryEntryForm_AddNewCategory { get; set; }
        /// <summary>
        /// Blank, VeryWeak, Weak, Medium, Strong and VeryStrong are six labels for password
        /// strength, from none to very strong. The German Blank text means no security rather than
        /// empty.
        /// </summary>
        [DefaultValue("Blank")]
        [German("Keine Sicherheit")]
        public string Blank { get; set; }
        [German("Sehr schwach")]
        [DefaultValue("Very weak")]
        public string VeryWeak { get; set; }
        [DefaultValue("Weak")]
        [German("Schwach")]
        public string Weak { get; set; }
        [DefaultValue("Medium")]
        [German("Mittel")]
        public string Medium { get; set; }
        [DefaultValue("Strong")]
        [German("Stark")]
        public string Strong { get; set; }
        [German("Sehr Stark")]
        [DefaultValue("Very Strong")]
        public string VeryStrong { get; set; }
        
        [DefaultValue("Generate Password")]
        [German("Passwort generieren")]
        public string PasswordGenerator_Title { get; set; }
        
        [DefaultValue("Password Complexity")]
        [German("Passwort Komplexität")]
        public string Complexity { get; set; }

        /// <summary>
        /// The English defaults of AlphaLowerCase and AlphaUpCharacterSet carry parenthesised
        /// explanations that the German texts leave out. Numeric and Symbolic begin in lower case
        /// in English.
        /// </summary>
        [DefaultValue("Alpha Characters (only lowercase characters)")]
        [German("Kleinbuchstaben")]
        public string AlphaLowerCase { get; set; }
        [DefaultValue("Alpha Characters (only uppercase characters)")]
        [German("Großbuchstaben")]
        public string AlphaUpCharacterSet { get; set; }

        [German("Zahlen")]
        [DefaultValue("numbers")]
        public string Numeric { get; set; }
        [German("Sonderzeichen")]
        [DefaultValue("symbolic")]
        public string Symbolic { get; set; }
        /// <summary>
        /// PasswordToShort and PasswordToLong are the two messages for a length outside the allowed
        /// range. The numeric bounds are not stored in this class.
        /// </summary>
        [German("Passwort ist zu kurz.")]
        [DefaultValue("Password is too short.")]
        public string PasswordToShort { get; set; }
        [DefaultValue("Passwordlength is too high.")]
        [German("Passwortlänge ist zu hoch.")]
        public string PasswordToLong { get; set; }
        [German("Auswahl der Kategorie")]
        [DefaultValue("Select the Category")]
        public string CategorySelectWindow_Title { get; set; }
        [DefaultValue("Create a new Category")]
        [German("Neue Kategorie anlegen")]
        public string CategorySelectWindow_CreateNewCategory { get; set; }
        [German("Wähle deine Kategorie")]
        [DefaultValue("Select the category")]
        public string CategorySelectWindow_LblSelectCategory { get; set; }
        [German("Keine Kategorie ausgewählt.")]
        [DefaultValue("No Category was chosen.")]
        public string CategorySelectWindow_ErrorMSG { get; set; }
        [DefaultValue("Copy Username & Password")]
        [German("Benutzername & Passwort kopieren")]
        public string CopyPasswordEntryView_Title { get; set; }
        [DefaultValue("Copy Username")]
        [German("Benutzername kopieren")]
        public string CopyPasswordEntryView_CopyUsername { get; set; }
        [German("Passwort kopieren")]
        [DefaultValue("Copy Password")]
        public string CopyPasswordEntryView_CopyPassword { get; set; }
        [German("KeyDepot-Cloud-Service aktivieren")]
        [DefaultValue("Activate the KeyDepot Cloud Service")]
        public string CloudManagerForm_ActivateKeyDepotCloud { get; set; }

        [German("KeyDepot Synchronisations-Einstellungen")]
        [DefaultValue("KeyDepot Synchronization Settings")]
        public string CloudManagerForm_SynchronizationSettings { get; set; }

        /// <summary>
        /// The description contains \n escape sequences. Each \n\n produces an empty line between
        /// paragraphs, so the text depends on the displaying control honouring line breaks.
        /// </summary>
        [DefaultValue("The KeyDepot Cloud is a secure Place on our secure Obrotia Server to store your Passwords in a secure way. Your Passwords were secure encrypted and only you can decrypt it with your Safe Password.\n\nThe KeyDepot CloudServer is required that you can synchronize your Passwords between different Computers. That is easy. You can create or change an existing Password. The Changes will by automatically synchronize between all your Computers that use KeyDepot.\n\nWe recommend to use the Cloud Service. Please use a valid E-Mailadress as Username. To activate the Cloud-Service please check the Checkbox and click on Create Cloud Account.")]
        [German("Die KeyDepot-Cloud ist ein sicherer Ort auf unseren geschützten Obrotia-Servern, um Ihre Passwörter zu speichern. Ihre Passwörter werden sicher verschlüsselt und lassen sich nur mit Ihrem Safe-Passwort entschlüsseln.\n\nDer KeyDepot Cloud-Service ist erforderlich, damit Sie Ihre gespeicherten Passwörter auch auf anderen Computern simultan nutzen zu können. Das funktioniert ganz einfach: Erstellen Sie ein neues Passwort oder ändern ein bestehendes, wird diese Änderung automatisch auf allen Computern in Ihrem Zugriff übertragen, die mit Ihrem KeyDepot Cloud-Konto verbunden sind. Um den Cloud-Service zu nutzen, müssen Sie einfach nur die Checkbox aktivieren. Als Benutzername ist eine gültige E-Mail-Adresse erforderlich.")]
        public string CloudManagerForm_DescriptionCloudService { get; set; }
        /// <summary>
        /// In the English text the \n has a space on each side, so its second line starts with a
        /// space. The German text places \n directly between words.
        /// </summary>
        [German("Mit diesem Einstellungen können Sie bestimmen, wie häufig KeyDepot\nim Hintergrund automatisch synchronisieren soll.")]
        [DefaultValue("With this Settings you can adjust how often KeyDepot should \n synchronize in the Background.")]
        public string CloudManagerForm_LblSynchronizationSettings { get; set; }

        /// <summary>
        /// These are interval labels from 30 seconds to 10 minutes. Only the wording lives here;
        /// the durations they stand for are not part of this class.
        /// </summary>
        [DefaultValue("Every 30 Seconds")]
        [German("Alle 30 Sekunden")]
        public string CloudManagerForm_30Seconds { get; set; }
        [German("Jede Minute")]
        [DefaultValue("Every Minute")]
        public string CloudManagerForm_EveryMinute { get; set; }
        [German("Alle 2 Minuten")]
        [DefaultValue("Every 2 Minutes")]
        public string CloudManagerForm_Every2Minute { get; set; }
        [German("Alle 5 Minuten")]
        [DefaultValue("Every 5 Minutes")]
        public string CloudManagerForm_Every5Minute { get; set; }
        [DefaultValue("Every 10 Minutes")]
        [German("Alle 10 Minuten")]
        public string CloudManagerForm_Every10Minute { get; set; }

        [German("Erfolgreich gespeichert")]
        [DefaultValue("Successful saved.")]
        public string CloudManager_Save { get; set; }
        [DefaultValue("Your Cloud Settings were saved successfully.")]
        [German("Die Cloud-Einstellungen wurden erfolgreich gespeichert.")]
        public string CloudManager_SaveLong { get; set; }
        [German("Jetzt synchronisieren")]
        [DefaultValue("Synchronize now")]
        public string CloudManagerForm_Synchronize { get; set; }
        [German("Cloud-Konto anlegen")]
        [DefaultValue("Create Cloud Account")]
        public string CloudManagerForm_CreateCloudAccount { get; set; }
        [DefaultValue("Delete Cloud Account")]
        [German("Cloud-Konto löschen")]
        public string CloudManagerForm_CloudAccountDelete { get; set; }
        [DefaultValue("Clearing the Cloud Account?")]
        [German("Löschen des Cloud Accounts?")]
        public string CloudManagerForm_AskCloudDelete { get; set; }
        [DefaultValue("Are you sure that you want to delete your Cloud Account on the server? Your local safe will remain there.")]
        [German("Sind Sie sich sicher, dass Sie den Cloud-Account auf dem Server löschen möchten. Ihr lokaler Safe bleibt dabei bestehen.")]
        public string CloudManagerForm_AskCloudDeleteLong { get; set; }

        [German("Die Verbindung zur Cloud war erfolgreich.")]
        [DefaultValue("The Cloud Connection was succesfull.")]
        public string CloudManagerForm_CloudSettingsCorrectly { get; set; }
        [German("Der Cloud-Account existiert bereits.")]
        [DefaultValue("The Cloud Accout allready exists.")]
        public string CloudManagerForm_CloudAllreadyExits { get; set; }

        [DefaultValue("Please use the Cloud Login on the program's starting screen to first download the Safe from the cloud and then use the Safe in KeyDepot or create a new Cloud-Account with a different Username.")]
        [German("Bitte benutzen Sie den Cloud-Login beim Programmstart, um einen vorhandenen Safe aus der Cloud herunterzuladen. Um das aktuelle KeyDepot in die Cloud zu sichern, müssen Sie einen neuen Cloud-Account anlegen.Bitte benutzen Sie den Cloud-Login beim Programmstart, um einen vorhandenen Safe aus der Cloud herunterzuladen. Um das aktuelle KeyDepot in die Cloud zu sichern, müssen Sie einen neuen Cloud-Account anlegen.")]
        public string CloudManagerForm_CloudAllreadyExitsLong { get; set; }

        [German("E-Mail")]
        [DefaultValue("E-Mail")]
        public string CloudManagerForm_Email { get; set; }

        /// <summary>
        /// The product name and year in Title and Login_SafeLogin are literal text in both
        /// attributes. A change must be made in both languages, and in any .lang file that already
        /// holds them.
        /// </summary>
        [DefaultValue("KeyDepot 2016")]
        [German("KeyDepot 2016")]
        public string Title { get; set; }

        [German("Herzlich Willkommen bei KeyDepot 2016")]
        [DefaultValue("Welcome to KeyDepot 2016")]
        public string Login_SafeLogin { get; set; }
        [DefaultValue("Login:")]
        [German("Anmelden:")]
        public string Login_SignIn { get; set; }
        [DefaultValue("Import a local Safe")]
        [German("Lokalen Safe importieren")]
        public string Login_ImportASafe { get; set; }
        [German("Neuen Safe erstellen")]
        [DefaultValue("Create a new Safe")]
        public string Login_CreateANewSafe { get; set; }
        [German("Neuen Safe erstellen/importieren")]
        [DefaultValue("Create / Import a Safe")]
        public string Login_NewSafeCreateOrImport { get; set; }
        [German("Ihr Safe")]
        [DefaultValue("Your Safe")]
        public string Login_YourSafe { get; set; }
        [DefaultValue("Delete Safe?")]
        [German("Safe löschen?")]
        public string Login_DeleteSafe { get; set; }
        /// <summary>
        /// WelcomeText quotes button captions. The German quotes match the German texts of
        /// Login_CreateANewSafe, Login_SafeDidnotExits and Login_ImportASafe. Changing one of those
        /// captions leaves this text out of step unless it is edited too.
        /// </summary>
        [DefaultValue("Welcome to KeyDepot. The Wizard helps you to set up KeyDepot in a few steps. To use KeyDepot a so-called „digital safe“ is required in which all passwords are securely encrypted. \n\nIf you use KeyDepot for the first time and you have not use a previously Version of the Obrotia password manager, please select „Create a New Safe“ to create a new safe.\n\nIf you have already created a safe with KeyDepot and stored it in the cloud, you can easily import these safe by selecting „Import safe from the cloud.“. Do you want to use an existing previous Obrotia password manager Safe or import a Keepass Safe, please click on „Import local Safe“. ")]
        [German("Willkommen bei KeyDepot.\n\nDieser Assistent hilft Ihnen dabei, Ihr KeyDepot in wenigen Schritten optimal einzurichten. Zur Nutzung von KeyDepot wird ein sogenannter digitaler „Safe“ benötigt, in dem alle Passwörter sicher verschlüsselt werden.\n\nWenn Sie KeyDepot zum ersten Mal nutzen und zuvor noch keinen anderen Passwortmanager von Obrotia verwendet haben, wählen Sie bitte „Neuen Safe erstellen“, um einen neuen Safe anzulegen.\n\nHaben Sie bereits einen Safe mit KeyDepot angelegt und in der Cloud gespeichert, können Sie diesen Safe ganz einfach importieren, indem Sie „Safe aus der Cloud importieren“ auswählen. Möchten Sie einen bestehenden Safe eines vorherigen Passwortmanagers von Obrotia nutzen oder einen Keepass-Safe importieren, klicken Sie auf „Lokalen Safe importieren“.")]
        public string WelcomeText { get; set; }
        [German("Willkommen bei KeyDepot. Bitte melden Sie sich an.")]
        [DefaultValue("Welcome to KeyDepot. Please login.")]
        public string NormalWelcomeText { get; set; }

        [German("Safe Passwort")]
        [DefaultValue("Safe Password")]
        public string Login_SafePassword { get; set; }
        /// <summary>
        /// Despite its name, Login_SafeDidnotExits holds the caption for importing a safe from the
        /// cloud. The name stays as written because it is the lookup key.
        /// </summary>
        [DefaultValue("Import the Safe from the Cloud")]
        [German("Safe aus der Cloud importieren")]
        public string Login_SafeDidnotExits { get; set; }

        /// <summary>
        /// Login_IllegalPath is the title and Login_IllegalPathLong the body. The body states that
        /// the default path is used instead.
        /// </summary>
        [DefaultValue("Invalid Safe Path found.")]
        [German("Ungültiger Safe-Pfad entdeckt.")]
        public string Login_IllegalPath { get; set; }
        [German("In den Einstellungen wurde ein Safe-Pfad angegeben, der derzeit nicht verfügbar ist. KeyDepot verwendet nun den Standardpfad.")]
        [DefaultValue("You have selected a path for your Safe location that is not available on the current system. KeyDepot has change the Safe's path to the default value.")]
        public string Login_IllegalPathLong { get; set; }

        [German("Neues Passwort eingeben:")]
        [DefaultValue("Enter new Password:")]
        public string EnterNewPassword_EnterNewPassword { get; set; }
        [German("Passwort")]
        [DefaultValue("Password")]
        public string EnterNewPassword_Password { get; set; }
        [DefaultValue("Repeat")]
        [German("Wiederholung")]
        public string EnterNewPassword_Repeat { get; set; }

        [German("Assistent zur Safe-Erstellung")]
        [DefaultValue("Assistence for the Safe Creation")]
        public string WizardCreateSafe_Title { get; set; }

        [DefaultValue("Create a new Safe")]
        [German("Neuen Safe erstellen.")]
        public string WizardCreateSafe_IntroTitle { get; set; }
        [German("Der Assistent hilft Ihnen bei der Erstellung des KeyDepot-Safes.")]
        [DefaultValue("This assistent helps you create a KeyDepot-Safe")]
        public string WizardCreateSafe_IntroDescription { get; set; }

        [DefaultValue("Assign the Name of the Safe")]
        [German("Name des Safes festlegen")]
        public string WizardCreateSafe_Page1Title { get; set; }
        [German("Legen Sie den Namen des neuen Safes fest.")]
        [DefaultValue("Specify the name of the Safe")]
        public string WizardCreateSafe_Page1Description { get; set; }
        [German("Safe Name")]
        [DefaultValue("Safe Name")]
        public string WizardCreateSafe_Page1SafeName { get; set; }
        [German("Safename ist zu kurz oder ungültig.")]
        [DefaultValue("Safe Name is too short or incorrect.")]
        public string WizardCreateSafe_Page1NotValidSafeName { get; set; }
        /// <summary>
        /// The German text asks for a different name, while the English default only states that
        /// the name is already in the list.
        /// </summary>
        [German("Safe Name existiert bereits. Bitte wählen Sie einen anderen Namen.")]
        [DefaultValue("Safe name allready exists in the list.")]
        public string WizardCreateSafe_Page1SafeNameAllreadyExits { get; set; }

        [DefaultValue("KeyDepot Cloud-Service set up")]
        [German("KeyDepot Cloud-Service einrichten")]
        public string WizardCreateSafe_Page2Title { get; set; }
        [DefaultValue("The KeyDepot Cloud is a secure Place on our secure Obrotia Server to store your Passwords in a secure way. Your Passwords were secure encrypted and only you can decrypt it with your Safe Password.\n\nThe KeyDepot Cloud-Service is required that you can synchronize your Passwords between different Computers. That is easy. You can create or change an existing Password. The Changes will by automatically synchronize between all your Computers that use KeyDepot.\n\nWe recommend to use the Cloud Service. Please use a valid E-Mailadress as Username.")]
        [German("Die KeyDepot Cloud ist ein sicherer Ort auf unseren geschützten Obrotia-Servern, um Ihre Passwörter zu speichern. Ihre Passwörter werden sicher verschlüsselt und lassen sich nur mit Ihrem Safe-Passwort entschlüsseln.\n\nDer KeyDepot Cloud-Service ist erforderlich, damit Sie Ihre gespeicherten Passwörter auch auf anderen Computern simultan nutzen zu können. Das funktioniert ganz einfach: Erstellen Sie ein neues Passwort oder ändern ein bestehendes, wird diese Änderung automatisch auf allen Computern in Ihrem Zugriff übertragen, die mit Ihrem KeyDepot Cloud-Konto verbunden sind.\n\nWir empfehlen den Cloud Service zu aktivieren. Als Benutzername ist eine gültige E-Mailadresse erforderlich.")]
        public string WizardCreateSafe_Page2Description { get; set; }
        [German("KeyDepot Cloud-Service aktivieren.")]
        [DefaultValue("Activate KeyDepot Cloud-Service.")]
        public string WizardCreateSafe_Page2ActivateSecuCloud { get; set; }
        [DefaultValue("E-Mail")]
        [German("E-Mailadresse")]
        public string WizardCreateSafe_Page2Username { get; set; }
        [German("E-Mailadresse ist zu kurz oder ungültig. Bitte tragen Sie eine korrekte E-Mailadresse ein.")]
        [DefaultValue("E-mail address is too short or invalid. Please enter a correct e-mail address.")]
        public string WizardCreateSafe_Page2NotValidUsername { get; set; }

        [DefaultValue("Define safe password.")]
        [German("Legen Sie Ihr Safe-Passwort fest")]
        public string WizardCreateSafe_Page3Title { get; set; }
        [DefaultValue("Repeat")]
        [German("Wiederholung")]
        public string WizardCreateSafe_Page3RepeatPassword { get; set; }
        /// <summary>
        /// The English Page3Description starts with a heading line ended by \n, which the German
        /// text does not have. The two texts therefore differ in line count.
        /// </summary>
        [DefaultValue("Specify the Safe Password\nThe Safe Password is the only password that you need for KeyDepot. Please choose a password that you can good remember. Please pay attention to the use of small and capital letters.")]
        [German("Das Safe-Passwort ist ab sofort das einzige Passwort, dass Sie sich noch merken müssen. Bitte wählen Sie ein sicheres Passwort, das Sie sich auch gut merken können. Achten Sie dabei auf die Groß- und Kleinschreibung.")]
        public string WizardCreateSafe_Page3Description { get; set; }
        [German("Ihr Safe Passwort")]
        [DefaultValue("Your Safe Password")]
        public string WizardCreateSafe_PageYourSafePassword { get; set; }
        [DefaultValue("Safe Password")]
        [German("Safe Passwort")]
        public string WizardCreateSafe_Page3SafePassword { get; set; }
        [DefaultValue("Safe Password is to short or to simple.")]
        [German("Safe-Passwort ist zu kurz oder zu einfach.")]
        public string WizardCreateSafe_Page3NotValidPassword { get; set; }

        [German("Überprüfen Ihrer Eingaben")]
        [DefaultValue("Check your input")]
        public string WizardCreateSafe_Page4Title { get; set; }
        [DefaultValue("In this step you can check your inputs.")]
        [German("In diesem Schritt können Sie prüfen ob alle Eingabe korrekt hinterlegt sind.")]
        public string WizardCreateSafe_Page4Description { get; set; }

        [German("Ihr Safe wurde erfolgreich erstellt.")]
        [DefaultValue("Your Safe was successfully created.")]
        public string WizardCreateSafe_LastPage_Title { get; set; }
        [German("Ihr Safe wurde erfolgreich erstellt und Sie können Ihn als Safe-Login verwenden.")]
        [DefaultValue("Your Safe was successfully created and you can now login to it.")]
        public string WizardCreateSafe_LastPage_Description { get; set; }

        [German("Ihr Safe-Name")]
        [DefaultValue("Your Safe-Name")]
        public string WizardCreateSafe_Page4SafeName { get; set; }
        [DefaultValue("Your Cloud User")]
        [German("Ihr Cloud-Benutzer")]
        public string WizardCreateSafe_Page4CloudUser { get; set; }

        [DefaultValue("Error during creation of the Safe.")]
        [German("Fehler beim Erstellen des Safe")]
        public string WizardCreateSafe_ErrorSafeCreate { get; set; }
        [German("Es besteht derzeit keine Verbindung zum KeyDepot-Cloud-Service. Aus diesem Grund konnte kein Safe in der Cloud angelegt werden. Die Erstellung des Safes wurde abgebrochen.")]
        [DefaultValue("There is currently no connection to the KeyDepot Cloud service. For this reason, no Safe in the Cloud could be created. The creation of the safe was cancelled.")]
        public string WizardCreateSafe_ErrorSafeCreateNoInternet { get; set; }
        [German("Während der Erstellung des Safes ist ein unbekannter Fehler aufgetreten.")]
        [DefaultValue("During the Creation of the Safe an unknown exception occured.")]
        public string WizardCreateSafe_ErrorSafeCreateLong { get; set; }
        /// <summary>
        /// This text and WizardCreateSafe_ErrorUserAllreadyExistsLong below carry identical texts
        /// in both languages, unlike most short/long pairs. Editing one does not change the other.
        /// </summary>
        [German("Benutzer existiert bereits.")]
        [DefaultValue("User already exists.")]
        public string WizardCreateSafe_ErrorUserAllreadyExists { get; set; }

        [German("Benutzer existiert bereits.")]
        [DefaultValue("User already exists.")]
        public string WizardCreateSafe_ErrorUserAllreadyExistsLong { get; set; }
        /// <summary>
        /// The English defaults of the two MissingInformation keys are identical, while the German
        /// Long text is worded more fully. A view showing both in English repeats the same words.
        /// </summary>
        [German("Fehlende Informationen.")]
        [DefaultValue("Missing Information.")]
        public string WizardCreateSafe_ErrorMissingInformation { get; set; }
        [German("Es fehlen notwendige Informationen.")]
        [DefaultValue("Missing Information.")]
        public string WizardCreateSafe_ErrorMissingInformationLong { get; set; }

        [German("Cloudlogin")]
        [DefaultValue("Cloud Login")]
        public string CloudLogin_Title { get; set; }
        [DefaultValue("E-Mail")]
        [German("E-Mailadresse")]
        public string CloudLogin_Username { get; set; }
        [German("Safe Passwort")]
        [DefaultValue("Safe Password")]
        public string CloudLogin_SafePassword { get; set; }
        [DefaultValue("Back to Safe Login")]
        [German("Zurück zum Safe-Login")]
        public string CloudLogin_BackToSafeLogin { get; set; }
        [German("Als PDF exportieren")]
        [DefaultValue("Export as PDF")]
        public string PrintPasswordEntries_Title { get; set; }
        [German("Alle Kategorien")]
        [DefaultValue("All Categories")]
        public string PrintPasswordEntries_CategoryAll { get; set; }
        [German("Auswahl der Kategorie")]
        [DefaultValue("Select the category")]
        public string PrintPasswordEntries_SelectTheCategory { get; set; }
        [DefaultValue("General")]
        [German("Allgemeines")]
        public string SettingsForm_General { get; set; }
        [German("Import / Export")]
        [DefaultValue("Import / Export")]
        public string SettingsForm_ImportExport { get; set; }
        [DefaultValue("Backups")]
        [German("Sicherungen")]
        public string SettingsForm_Backups { get; set; }
        [German("Sicherheitseinstellungen")]
        [DefaultValue("Security Settings")]
        public string SettingsForm_SecuritySettings { get; set; }
        /// <summary>
        /// SettingsForm_ClipboardHowLong is a question about seconds in German and a statement in
        /// English. The number of seconds is not part of either text.
        /// </summary>
        [DefaultValue("How long should KeyDepot copy the Data to the Clipboard.")]
        [German("Wieviel Sekunden sollen Daten in die Zwischenablage kopiert werden?")]
        public string SettingsForm_ClipboardHowLong { get; set; }
        [DefaultValue("Attention! With this function you can delete your Safe - all data will be irreversibly lost. This operation can not be undone.")]
        [German("Achtung! Mit dieser Funktion können Sie Ihren Safe löschen. Dabei werden alle enthaltenen Daten unwiederbringlich gelöscht. Diese Aktion ist nicht rückgängig zu machen.")]
        public string SettingsForm_AttenctionHintSafeDelete { get; set; }
        [German("Cloud verwalten")]
        [DefaultValue("Cloud manage")]
        public string SettingsForm_CloudManage { get; set; }
        [DefaultValue("Clipboard Settings")]
        [German("Zwischenablage-Einstellungen")]
        public string SettingsForm_ClipboardSettings { get; set; }
        [German("Safe-Kennwort ändern")]
        [DefaultValue("Change the Safe Password")]
        public string SettingsForm_ChangeSafePassword { get; set; }
        [German("Achtung! Mit dieser Funktion können Sie Ihr Safe-Passwort verändern. Bitte beachten Sie, dass dieses Kennwort zukünftig auch für den Login in der Cloud verwendet wird.")]
        [DefaultValue("Attenction! With this Function can you chage your Safe-Password. Please keep in mind that the new password will be also use for cloud login.")]
        public string SettingsForm_AttenctionHintPasswordChange { get; set; }
        [German("Cloud Accout löschen?")]
        [DefaultValue("Cloud Account delete?")]
        public string SettingsForm_AskCloudDeleteTitle { get; set; }

        [DefaultValue("Do you want to also delete your Cloud Account? This includes all Passwords on the KeyDepot Cloud Service. This operation can not be undone.")]
        [German("Möchten Sie auch Ihr Cloud-Account löschen. Dieser enthält alle Passwörter die auf dem KeyDepot-CLoud-Service hinterlegt sind. Dieser Vorgang lässt sich nicht rückgängig machen.")]
        public string SettingsForm_AskCloudDelete { get; set; }
        [German("Wirklich Safe löschen?")]
        [DefaultValue("Do you really want to delete the Safe?")]
        public string SettingsForm_AskSafeDeleteTitle { get; set; }
        [DefaultValue("Do you really want to delete the Safe from your hard drive?")]
        [German("Sind Sie sich sicher, dass Sie den Safe löschen möchten?")]
        public string SettingsForm_AskSafeDelete { get; set; }
        [German("Import des Safes")]
        [DefaultValue("Import into the Safe")]
        public string SettingsForm_ImportIntoTheSafe { get; set; }
        [DefaultValue("Export your Safe")]
        [German("Export des Safes")]
        public string SettingsForm_ExportTheSafe { get; set; }
        [DefaultValue("Import from existing Safe")]
        [German("Import von bestehendem Safe")]
        public string SettingsForm_ImportExistingSafe { get; set; }
        [DefaultValue("Import from KeePass")]
        [German("Import von KeePass")]
        public string SettingsForm_ImportFromKeePass { get; set; }
        [German("Export des aktuellen Safe")]
        [DefaultValue("Export of the current Safe")]
        public string SettingsForm_ExportOfTheCurrentSafe { get; set; }

        [DefaultValue("Import successfull.")]
        [German("Import erfolgreich.")]
        public string SettingsForm_ImportSuccessfull { get; set; }
        [German("Import konnte erfolgreich abgeschlossen werden.")]
        [DefaultValue("The Import was successfull.")]
        public string SettingsForm_ImportSuccessfullLong { get; set; }

        [German("Fehler beim Import.")]
        [DefaultValue("Error during the Import.")]
        public string SettingsForm_ImportFails { get; set; }
        [DefaultValue("Error during the Import. Please contact our support.")]
        [German("Fehler beim Import. Bitte wenden Sie sich an unserem Support.")]
        public string SettingsForm_ImportFailsLong { get; set; }

        [DefaultValue("Non valid KeePass-File")]
        [German("Keine gültige KeePass-Datei")]
        public string SettingsForm_NoValidKeePassFile { get; set; }
        /// <summary>
        /// The German long text names the expected XML schema and says the file cannot be imported.
        /// The English default only states that no valid file was found.
        /// </summary>
        [German("Die angegebene KeePass-Datei entspricht nicht dem KeePass 2.X XML Schema und kann deshalb nicht importiert werden.")]
        [DefaultValue("Non valid KeePass-File 2.x XML found.")]
        public string SettingsForm_NoValidKeePassFileLong { get; set; }

        [German("Automatische Backups Ihres Safes")]
        [DefaultValue("Automatic Backup of your Safe")]
        public string SettingsForm_AutomaticBackups { get; set; }
        [DefaultValue("Backup Filename")]
        [German("Backup-Datei")]
        public string SettingsForm_BackupFileName { get; set; }
        [German("Datum des Backups")]
        [DefaultValue("Date of the Backup")]
        public string SettingsForm_BackupFileDateTime { get; set; }
        [German("Wiederherstellen des Backups")]
        [DefaultValue("Restoring the backups")]
        public string SettingsForm_RestoringBackups { get; set; }
        [DefaultValue("Backuplocation of the Safe")]
        [German("Backup-Verzeichnis des Safes")]
        public string SettingsForm_BackupLocationOfTheSafe { get; set; }
        /// <summary>
        /// The German text places \n\n between its sentences, while the English default has no line
        /// break.
        /// </summary>
        [German("Wenn Sie die KeyDepot-Cloud nicht einsetzen, legt KeyDepot automatisch Backups Ihres Safes an. \n\nSie können den Pfad des Backups selbst bestimmen, indem Sie auf Durchsuchen klicken.")]
        [DefaultValue("If you not use the KeyDepot-Cloud-Service, then KeyDepot will automatically create these Backups. You can choose the Backup-Folder, when you click on the Choose-Button")]
        public string SettingsForm_BackupLocationLongDesc { get; set; }
        [German("Pfad")]
        [DefaultValue("Path")]
        public string SettingsForm_SafeLocation { get; set; }
        [DefaultValue("Choose")]
        [German("Durchsuchen")]
        public string SettingsForm_Choose { get; set; }

        [DefaultValue("Path of the Safe")]
        [German("Safe-Verzeichnis")]
        public string SettingsForm_PathOfTheSafe { get; set; }
        [German("Mit dieser Funktion haben Sie die Möglichkeit, das Safe-Verzeichnis auf Ihrer Festplatte zu verändern.")]
        [DefaultValue("With this function you can change the Path of Safe Directory on your Harddrive.")]
        public string SettingsForm_SafePathLongDesc { get; set; }

        [DefaultValue("Restoring was successfull")]
        [German("Erfolgreiche Wiederherstellung")]
        public string SettingsForm_RestoreSuccessfull { get; set; }
        [German("Die Wiederherstellung des Safes war erfolgreich. Um den neuen Safe zu nutzen, muss KeyDepot neugestartet werden.")]
        [DefaultValue("Restoring was successfull. The Software needs to be restarted.")]
        public string SettingsForm_RestoreSuccessfullNeedRestart { get; set; }
        [German("Fehler beim Wiederherstellen.")]
        [DefaultValue("Restoring was not successfull")]
        public string SettingsForm_RestoreNotSuccessfull { get; set; }
        [German("Die Wiederherstellung war nicht erfolgreich. Bitte wenden Sie sich an den Support.")]
        [DefaultValue("Restoring of the Backup was not successfull. Please countact our Support.")]
        public string SettingsForm_RestoreNotSuccessfullDesc { get; set; }

        [German("Safe löschen")]
        [DefaultValue("Safe delete")]
        public string SettingsForm_SafeDelete { get; set; }
        [German("Safe wurde erfolgreich gelöscht.")]
        [DefaultValue("Safe was successful deleted.")]
        public string SettingsForm_SafeDeleteSuccessful { get; set; }

        [German("Cloud-Konto verwalten")]
        [DefaultValue("Manage your Cloud Account")]
        public string SettingsForm_CloudSafeManage { get; set; }
        [German("Safe Kennwort ändern")]
        [DefaultValue("Change Safe Password")]
        public string SettingsForm_ChangePassword { get; set; }

        [German("Derzeit ist ein Zusammenfügen zweier Safes nicht möglich. Bitte wenden Sie sich in diesem Fall an dem Support.")]
        [DefaultValue("Currently a joining of two Safes are not possible. Please contact our Support.")]
        public string SettingsForm_MergeNotPossible { get; set; }
        [German("Dezeit können KeyDepot-Safes nicht mit Ihrem aktuellen Safe zusammengefügt werden. Möchten Sie stattdessen den Safe importieren?")]
        [DefaultValue("Currently a joining of two Safes are not possible. Do you want to Import the Safe into your Safe-List?")]
        public string SettingsForm_AskImportKeyDepotSafe { get; set; }
        [German("Ihr KeyDepot-Safe wurde erfolgreich importiert. Das Programm wird neugestartet damit Sie den neuen Safe benutzen können.")]
        [DefaultValue("The KeyDepot was successfully import into your SafeList. The program must be restarted to use the new Safe.")]
        public string SettingsForm_ImportKeyDepot { get; set; }

        [DefaultValue("Program Settings")]
        [German("Programmeinstellungen")]
        public string SettingsForm_ProgramSettings { get; set; }

        [German("Schnellstartmenü")]
        [DefaultValue("Quick Access")]
        public string SettingsForm_QuickAccess { get; set; }
        [DefaultValue("Using the Quick Access menu you can access the data of a Safe very quickly.")]
        [German("Sie können über das Schnellstart-Menü leicht auf Zugangsdaten eines Passwort-Safes zugreifen.")]
        public string SettingsForm_QuickAccessDesc { get; set; }
        [DefaultValue("Enable Quick Access Menu")]
        [German("Schnellstartmenü aktivieren")]
        public string SettingsForm_QuickAccessActivate { get; set; }
        [German("Starteinstellungen")]
        [DefaultValue("Program Startup")]
        public string SettingsForm_ProgramStartup { get; set; }
        [German("KeyDepot automatisch zusammen mit Windows starten")]
        [DefaultValue("Start KeyDepot automatically with windows")]
        public string SettingsForm_ProgramStartupKeyDepotAutomatically { get; set; }

        [DefaultValue("Automatically Close the Safe")]
        [German("Automatischen Schließen des Safes")]
        public string SettingsForm_AutomaticClosing { get; set; }
        [DefaultValue("Close Password Safe automatically if the program is not used for a while.")]
        [German("Automatisches Schließen des Safes, wenn das Programm längere Zeit nicht mehr benuzt wird.")]
        public string SettingsForm_AutomaticClosingDescription { get; set; }

        [German("Passwort Safe automatisch schließen, wenn die Windows Sitzung gesperrt wird.")]
        [DefaultValue("Close Password Safe automatically when the Windows Session is beeing locked.")]
        public string SettingsForm_AutomaticalSafeCloseOnSessionExit { get; set; }
        /// <summary>
        /// These are ten auto-close choices, from Never up to 8 hours. They hold only the labels;
        /// the timeouts they stand for are not stored in this class.
        /// </summary>
        [DefaultValue("Never")]
        [German("Nie")]
        public string SettingsForm_AutomaticCloseNever { get; set; }
        [German("Nach 5 Minuten")]
        [DefaultValue("After 5 Minutes")]
        public string SettingsForm_AutomaticCloseAfter5Minutes { get; set; }
        [DefaultValue("After 10 Minutes")]
        [German("Nach 10 Minuten")]
        public string SettingsForm_AutomaticCloseAfter10Minutes { get; set; }
        [DefaultValue("After 20 Minutes")]
        [German("Nach 20 Minuten")]
        public string SettingsForm_AutomaticCloseAfter20Minutes { get; set; }
        [DefaultValue("After 30 Minutes")]
        [German("Nach 30 Minuten")]
        public string SettingsForm_AutomaticCloseAfter30Minutes { get; set; }
        [DefaultValue("After 45 Minutes")]
        [German("Nach 45 Minuten")]
        public string SettingsForm_AutomaticCloseAfter45Minutes { get; set; }
        [DefaultValue("After 1 Hour")]
        [German("Nach 1 Stunde")]
        public string SettingsForm_AutomaticCloseAfter1Hour { get; set; }
        [German("Nach 2 Stunde")]
        [DefaultValue("After 2 Hours")]
        public string SettingsForm_AutomaticCloseAfter2Hours { get; set; }
        [German("Nach 4 Stunde")]
        [DefaultValue("After 4 Hours")]
        public string SettingsForm_AutomaticCloseAfter4Hours { get; set; }
        [DefaultValue("After 8 Hours")]
        [German("Nach 8 Stunde")]
        public string SettingsForm_AutomaticCloseAfter8Hours { get; set; }

        /// <summary>
        /// The hotkey texts that follow are SettingsForm_ActivateHotKey plus labels for the parts
        /// of the shortcut: CtrlLeft, AltLeft, SwitchKey and Letter. The key combination itself is
        /// not kept here.
        /// </summary>
        [German("Programmfenster in den Vordergrund bringen")]
        [DefaultValue("Bring KeyDepot to the front")]
        public string SettingsForm_BringKeyDepotToTheFront { get; set; }
        [DefaultValue("You can use the shortcut ky below to bring the program window of KeyDepot to the front on the desktop.")]
        [German("Über die voreingestellte Tastaturkombination können Sie KeyDepot in sekundenschnelle in den Vordergrund holen und direkt eine Suche starten.")]
        public string SettingsForm_BringKeyDepotToTheFrontDesc { get; set; }
        [DefaultValue("Use shortcut key")]
        [German("HotKey aktivieren")]
        public string SettingsForm_ActivateHotKey { get; set; }
        [DefaultValue("Ctrl left")]
        [German("Strg Links")]
        public string SettingsForm_CtrlLeft { get; set; }
        [German("Alt Links")]
        [DefaultValue("Alt left")]
        public string SettingsForm_AltLeft { get; set; }
        [German("Umschalttaste")]
        [DefaultValue("Switchkey")]
        public string SettingsForm_SwitchKey { get; set; }
        [German("Buchstabe")]
        [DefaultValue("Letter")]
        public string SettingsForm_Letter { get; set; }

        /// <summary>
        /// This key is spelled Settingsform_ with a lower-case f, unlike the SettingsForm_ keys.
        /// The spelling as written is what gets exported and looked up.
        /// </summary>
        [German("Programm über Schließen Button in die System-Trayleiste verschieben")]
        [DefaultValue("Minimize the program to the system tray if the close button is clicked.")]
        public string Settingsform_MinimizeOnCloseButton { get; set; }
        [DefaultValue("Import the Safe")]
        [German("Importieren des Safe")]
        public string ImportOldKeyDepot_Import { get; set; }
        [DefaultValue("Safe Password:")]
        [German("Safe Passwort:")]
        public string ImportOldKeyDepot_SafePassword { get; set; }
        [DefaultValue("Safe Path:")]
        [German("Safe Pfad:")]
        public string ImportOldKeyDepot_SafePath { get; set; }

        [German("Sicherheitsprüfung erforderlich")]
        [DefaultValue("Securitycheck necessary")]
        public string SecurityCheck_Title { get; set; }
        [DefaultValue("For Security Reason please type in the Safe password.")]
        [German("Zur Ihrer Sicherheit benötigen wir Ihr Safe Passwort.")]
        public string SecurityCheck_TitleLong { get; set; }
        [German("Ihr Safe-Passwort")]
        [DefaultValue("Your Safe Password")]
        public string SecurityCheck_SafePassword { get; set; }
        [DefaultValue("Wrong Password")]
        [German("Falsches Passwort")]
        public string SecurityCheck_PasswordInvalid { get; set; }
        [German("Programm beenden")]
        [DefaultValue("Close Program")]
        public string SecurityCheck_ExitProgram { get; set; }

        [DefaultValue("New Safe Password")]
        [German("Neues Safe Passwort")]
        public string NewPasswordWindow_Title { get; set; }
        [DefaultValue("New Safe Password")]
        [German("Neues Safe Passwort")]
        public string NewPasswordWindow_SafePassword { get; set; }
        [DefaultValue("Repeat Password")]
        [German("Wiederholung Passwort:")]
        public string NewPasswordWindow_RepeatSafePassword { get; set; }

        /// <summary>
        /// The DalraDex name part also appears in the FirstStart_ keys further down. It appears
        /// only in property names; the displayed texts speak of a previous version.
        /// </summary>
        [German("Import von bestehendem Safe")]
        [DefaultValue("Import of a safe from a previous Version.")]
        public string DalraDexImport_Title { get; set; }
        [German("Passwort vom bestehendem Safe")]
        [DefaultValue("previous Safe Password")]
        public string DalraDexImport_SafePassword { get; set; }

        [DefaultValue("New Category Name")]
        [German("Neuer Kategorienamen")]
        public string EditCategoryName_Title { get; set; }
        [German("Bitte vergeben Sie nun einen neuen Kategorie Namen")]
        [DefaultValue("Please type in a new Category Name")]
        public string EditCategoryName_TitleLong { get; set; }

        [DefaultValue("Safe Password was changed.")]
        [German("Safe Passwort wurde geändert.")]
        public string PasswordChanged_Success { get; set; }
        [German("Fehler beim Ändern des Passwortes")]
        [DefaultValue("Error on the Password Change")]
        public string PasswordChanged_Error { get; set; }
        [DefaultValue("The new Safe Password is too short. Please repeat the process.")]
        [German("Das neue Safe-Passwort ist zu kurz. Bitte wiederholen Sie den Vorgang.")]
        public string PasswordChanged_ErrorLong { get; set; }
        [German("Safe Passwort wurde geändert.Es ist ein Neustart der Anwendung erforderlich.")]
        [DefaultValue("Safe Password was changed. A restart of the program is required.")]
        public string PasswordChanged_RestartRequired { get; set; }
        [DefaultValue("Error during the change of the cloud password.")]
        [German("Fehler beim Ändern des Cloud-Passwortes.")]
        public string PasswordChanged_ErrorCloudPasswordChange { get; set; }
        [DefaultValue("Error during the change of the cloud password. Please use your old Safe-Password for the login.")]
        [German("Fehler beim Ändern des Cloud-Passwortes. Bitte verwenden Sie weiterhin das alte Cloud-Passwort für den Login.")]
        public string PasswordChanged_ErrorCloudPasswordChangeLong { get; set; }

        /// <summary>
        /// These are the PDFExport_ column headings. Index is the literal # in both languages, and
        /// Domain reads Url in English. Each heading is an independent key, separate from the
        /// similar labels used in the forms.
        /// </summary>
        [DefaultValue("KeyDepot Passwords")]
        [German("KeyDepot Passwörter")]
        public string PDFExport_KeyDepotPasswords { get; set; }
        [German("Ausdruck vom")]
        [DefaultValue("Printed at:")]
        public string PDFExport_PrintedAt { get; set; }
        [German("#")]
        [DefaultValue("#")]
        public string PDFExport_Index { get; set; }
        [DefaultValue("Name")]
        [German("Name")]
        public string PDFExport_Name { get; set; }
        [German("Domain")]
        [DefaultValue("Url")]
        public string PDFExport_Domain { get; set; }
        [German("Benutzername")]
        [DefaultValue("Username")]
        public string PDFExport_Username { get; set; }
        [DefaultValue("Password")]
        [German("Passwort")]
        public string PDFExport_Password { get; set; }
        [DefaultValue("Comment")]
        [German("Kommentar")]
        public string PDFExport_Comment { get; set; }
        [DefaultValue("The print was successfull.")]
        [German("Ausdruck erfolgreich erstellt.")]
        public string PDFExport_Success { get; set; }
        [DefaultValue("Export fails.")]
        [German("Ausdruck fehlgeschlagen")]
        public string PDFExport_Fails { get; set; }
        [German("Kategorie enthält keine Einträge.")]
        [DefaultValue("Category has no entries.")]
        public string PDFExport_FailsCategoryHasNoEntries { get; set; }
        [DefaultValue("Your Safe has no entries.")]
        [German("Ihr Safe enthält keine Einträge.")]
        public string PDFExport_FailsSafeHasNoEntries { get; set; }
        [DefaultValue("The PDF-Print was successfull created. Please use your Safe-password to open the File. Please delete the File after the print.")]
        [German("Ihr PDF-Ausdruck wurde erfolgreich erstellt. Als Passwort verwenden Sie bitte ihr Safe-Passwort. Bitte löschen Sie die Datei nach dem Ausdruck.")]
        public string PDFExport_SuccessHint { get; set; }

        [DefaultValue("Previous Version detected.")]
        [German("Vorherige Version erkannt.")]
        public string FirstStart_DalraDexDetected { get; set; }
        [German("Möchten Sie einen bestehenden Safe aus einer vorherigen Version importieren?")]
        [DefaultValue("Do you want to import a existing Safe from the previous Version?")]
        public string FirstStart_DalraDexImportAsk { get; set; }

        [DefaultValue("Start KeyDepot")]
        [German("Starte KeyDepot")]
        public string TrayIcon_StartProgram { get; set; }
        [DefaultValue("Close KeyDepot")]
        [German("KeyDepot beenden")]
        public string TrayIcon_CloseProgram { get; set; }

        [DefaultValue("KeyDepot FastView")]
        [German("KeyDepot Schnellansicht")]
        public string TrayPopup_Title { get; set; }
        [DefaultValue("Copy")]
        [German("Kopieren")]
        public string TrayPopup_ListEntry_Copy { get; set; }
        [DefaultValue("Copy & Open")]
        [German("Kopieren & öffnen")]
        public string TrayPopup_ListEntry_CopyAndOpen { get; set; }

        /// <summary>
        /// Sicherung and email follow neither the English naming nor the Section_Text pattern of
        /// most keys. They are still exported like any other writable string property that has
        /// these attributes.
        /// </summary>
        [German("Sicherung")]
        [DefaultValue("Backup")]
        public string Sicherung { get; set; }

        [German("Email und Internet")]
        [DefaultValue("Email and Internet")]
        public string email { get; set; }

        [German("Optionale Backup Einstellungen")]
        [DefaultValue("Optional backup-settings")]
        public string BackupSettings { get; set; }

        /// <summary>
        /// Version is literal text in both attributes. It is separate from VersionInfo further
        /// down, which has no setter and is never filled from a .lang file.
        /// </summary>
        [German("Version 1.0.0.0")]
        [DefaultValue("Version 1.0.0.0")]
        public string Version { get; set; }

        [German("Bewerten Sie jetzt Obrotia Backup")]
        [DefaultValue("Rate the Obrotia Backup now")]
        public string RateString { get; set; }
        [German("Zurück")]
        [DefaultValue("Backward")]
        public string Backward { get; set; }
        [German("Weiter")]
        [DefaultValue("Forward")]
        public string Forward { get; set; }

        [German("Kompression")]
        [DefaultValue("Compression")]
        public string Compression { get; set; }
        [DefaultValue("On")]
        [German("Ein")]
        public string On { get; set; }
        [German("Aus")]
        [DefaultValue("Off")]
        public string Off { get; set; }
        [German("Kein Passwortschutz")]
        [DefaultValue("No password protection")]
        public string NoProtect { get; set; }
        [German("Zielordner")]
        [DefaultValue("Target  directory")]
        public string TargetDir { get; set; }
        [German("Sicherungsname")]
        [DefaultValue("Securing name")]
        public string SecuringName { get; set; }
        [German("Passwort Schutz")]
        [DefaultValue("Protecting password")]
        public string ProtectPassword { get; set; }

        /// <summary>
        /// BugPopupText, NotifyButton1 and NotifyButton2 hold their own names as text in both
        /// languages. On screen, an untranslated key and a filled one look the same.
        /// </summary>
        [German("BugPopupText")]
        [DefaultValue("BugPopupText")]
        public string BugPopupText { get; set; }

        [German("Der Fehlerbericht ist angekommen. Wir versuchen die Ursache so schnell wie möglich zu beheben!")]
        [DefaultValue("The error report was successfully submitted. We'll try to fix it as soon as possible.")]
        public string ThanksForReportingBug { get; set; }

        [German("Diese Version ignorieren")]
        [DefaultValue("Ignore this version")]
        public string IgnoreVersion { get; set; }

        [German("Fehlerbericht senden")]
        [DefaultValue("Send bug report")]
        public string SendBugReport { get; set; }

        [German("Schließen")]
        [DefaultValue("Close")]
        public string Close { get; set; }

        [German("Noch einmal versuchen")]
        [DefaultValue("Try again")]
        public string TryAgain { get; set; }

        /// <summary>
        /// Bildersuche is a German-named key whose texts speak of a template. Beispiel further down
        /// keeps the German word even as its English default.
        /// </summary>
        [German("Die Vorlage")]
        [DefaultValue("The Template")]
        public string Bildersuche { get; set; }

        [German("Update verfügbar!")]
        [DefaultValue("Update available!")]
        public string UpdateAvailable { get; set; }

        [German("NotifyButton1")]
        [DefaultValue("NotifyButton1")]
        public string NotifyButton1 { get; set; }

        [German("NotifyButton2")]
        [DefaultValue("NotifyButton2")]
        public string NotifyButton2 { get; set; }

        /// <summary>
        /// Only the German text contains {0}, used twice. If the text is passed through
        /// string.Format with one argument, the German text inserts it twice and the English text
        /// shows none, since unused arguments are ignored.
        /// </summary>
        [German("Die Anwendung {0} läuft noch. Wollen Sie diese beenden und {0} erneut öffnen?")]
        [DefaultValue("The application is running. Do you want to terminate it and open it again?")]
        public string IsRunning { get; set; }

        /// <summary>
        /// The number 30 is literal text in both languages, not a placeholder. A different trial
        /// length would need both texts edited.
        /// </summary>
        [German("Die 30 Tage der Testversion sind abgelaufen. Bitte kaufen Sie das Programm, wenn Sie es weiter verwenden wollen.")]
        [DefaultValue("Sorry, the 30 days test period is up. Please buy the full version if you would like to continue using it.")]
        public string Sorry30daysUp { get; set; }

        [German(".lang Dateien generieren")]
        [DefaultValue("Generate .lang files")]
        public string GenerateLanguageFiles { get; set; }

        [German(".lang Datei-Änderungen in Language.cs kopieren")]
        [DefaultValue("copy .lang changes to Language.cs")]
        public string LanguageToLang { get; set; }

        /// <summary>
        /// MainWindow_Manual and Manual have equal texts but are separate keys. Whether a manual
        /// exists is decided by HasManual below, not by these labels.
        /// </summary>
        [German("Handbuch")]
        [DefaultValue("Manual")]
        public string MainWindow_Manual { get; set; }
        [German("Handbuch")]
        [DefaultValue("Manual")]
        public string Manual { get; set; }
        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string MainWindow_Settings { get; set; }
        [German("Schließen")]
        [DefaultValue("Close")]
        public string MainWindow_Close { get; set; }
        [German("Weiter")]
        [DefaultValue("Next")]
        public string Next { get; set; }
        /// <summary>
        /// These are the MsgBox_ captions for Yes, No, OK and Cancel. MsgBox_Cancel and
        /// Tooltip_Cancel hold the same text under different keys.
        /// </summary>
        [DefaultValue("Yes")]
        [German("Ja")]
        public string MsgBox_Yes { get; set; }
        [DefaultValue("No")]
        [German("Nein")]
        public string MsgBox_No { get; set; }
        [DefaultValue("OK")]
        [German("OK")]
        public string MsgBox_OK { get; set; }
        [German("Abbrechen")]
        [DefaultValue("Cancel")]
        public string MsgBox_Cancel { get; set; }

        [German("Einstellungen")]
        [DefaultValue("Settings")]
        public string SettingsView_Title { get; set; }
        [DefaultValue("Language")]
        [German("Sprache")]
        public string SettingsView_Language { get; set; }
        [DefaultValue("Search for update")]
        [German("Jetzt nach Updates suchen")]
        public string SettingsView_CheckForUpdates { get; set; }
        [German("Automatisch Updates suchen")]
        [DefaultValue("Automatically find updates")]
        public string SettingsView_AutomaticallyLookForUpdates { get; set; }

        [German("Bitte Spenden Sie!")]
        [DefaultValue("Please donate!")]
        public string Buy_Title { get; set; }

        /// <summary>
        /// The 30-password limit appears as literal text in both languages. This class holds no
        /// setting behind it.
        /// </summary>
        [DefaultValue("This program is a restricted version. You can only manage 30 Passwords. If you are happy with this program, please consider buying it.")]
        [German("Bei diesem Programm handelt es sich um eine auf 30 Passwörter beschränkte Version. Wenn Sie mit der Software zufrieden sind, kaufen Sie bitte das Programm.")]
        public string Buy_InfoText { get; set; }

        [German("Wenn Sie nur ein bisschen Geld spenden, können wir die Entwicklung von KeyDepot weiterführen und Sie bekommen die Pro-Version als kleines Dankeschön.")]
        [DefaultValue("If you donate even a little money, it will aid in our continued work on this software and you'll get the KeyDepot Pro version as a small thank you!")]
        public string Buy_InfoText2 { get; set; }

        [German("Ja!")]
        [DefaultValue("Yes!")]
        public string Buy_YesTitle { get; set; }
        [German("Jetzt kaufen!")]
        [DefaultValue("Donate now!")]
        public string Buy_YesText { get; set; }

        [German("Nein")]
        [DefaultValue("No")]
        public string Buy_NoTitle { get; set; }
        [DefaultValue("Empty")]
        [German("Leer")]
        public string Empty { get; set; }
        [German("Fehler")]
        [DefaultValue("Error")]
        public string Error { get; set; }
        [German("Server nicht verfügbar")]
        [DefaultValue("Server not available")]
        public string ErrorServerNotAvailable { get; set; }

        [German("Ihr Cloud-Konto konnte nicht gelöscht werden")]
        [DefaultValue("Your Cloud Account can't be deleted.")]
        public string ErrorCloudDeleteError { get; set; }
        [DefaultValue("An unforeseen error occurred")]
        [German("Ein Fehler ist aufgetreten")]
        public string ErrorHappened { get; set; }
        [German("Update verfügbar. Programm schließen und installieren?")]
        [DefaultValue("Update available. Close program and install now?")]
        public string UpdateNowMessage { get; set; }
        [German("Beispiel")]
        [DefaultValue("Beispiel")]
        public string Beispiel { get; set; }

        /// <summary>
        /// Both languages contain one {0}. For example, string.Format(text, "host") gives "Update
        /// URL host is not reachable at the moment". A lone brace added while editing would make
        /// string.Format throw a FormatException.
        /// </summary>
        [German("Die Update URL {0} ist momentan nicht erreichbar.")]
        [DefaultValue("Update URL {0} is not reachable at the moment")]
        public string UpdateUrlNotReachable { get; set; }

        [German("Es wurde kein Update gefunden.")]
        [DefaultValue("No update was found.")]
        public string NoUpdateFound { get; set; }

        /// <summary>
        /// Reads a per-language setting by building a property name from a prefix and the lowered
        /// culture name, then reading that property of Properties.Settings from C.S by reflection.
        /// The three methods below follow the same pattern with other prefixes, and all return an
        /// empty string on any failure.
        /// </summary>
        public string GetBuyLink() {
            try {
                // With culture name "EN" the name becomes "BuyLink_en". GetProperty returns null
                // when no public property of that exact, case-sensitive name exists, so GetValue
                // throws a NullReferenceException, which the catch turns into an empty string. A
                // null culture name yields just "BuyLink_", because concatenating null adds
                // nothing.
                return (string)typeof(Properties.Settings).GetProperty("BuyLink_" + this.GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            } catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// This is the same lookup under the WebsiteLink_ prefix, for example "WebsiteLink_de". A
        /// missing or non-string setting gives an empty string, so callers have to treat empty as
        /// no link.
        /// </summary>
        public string GetProgramWebsiteLink() {
            try {
                return (string)typeof(Properties.Settings).GetProperty("WebsiteLink_" + this.GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            } catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// The prefix WebSiteCompany_ uses a capital S and a different word order from
        /// WebsiteLink_. The settings property must match this spelling exactly, because
        /// GetProperty compares names case-sensitively by default.
        /// </summary>
        public string GetCompanyWebsiteLink() {
            try {
                return (string)typeof(Properties.Settings).GetProperty("WebSiteCompany_" + this.GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            } catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// This is the same pattern for the manual's name. The empty string returned on failure is
        /// exactly what HasManual tests.
        /// </summary>
        public string GetManualName() {
            try {
                string strName = ("ManualName_" + this.GetLanguageShortLettersLowercase());
                return (string)typeof(Properties.Settings).GetProperty(strName).GetValue(C.S, null);
            } catch (Exception) {
                return string.Empty;
            }

        }

        /// <summary>
        /// True only when a ManualName_ setting exists for the current culture and holds non-empty
        /// text. For example, with culture "fr" and no ManualName_fr property, GetManualName
        /// catches the failure and returns empty, so this is false. The value is recomputed on each
        /// read and is announced by allPropertyChanged like the texts.
        /// </summary>
        public bool HasManual {
            get {
                return !string.IsNullOrEmpty(this.GetManualName());
            }
        }

        // Class necessities
        private static Language _instance;
        /// <summary>
        /// This passes C.VersionInfo through. With no setter nothing can assign it, and
        /// WriteLanguageFiles skips it because CanWrite is false.
        /// </summary>
        public string VersionInfo { get { return C.VersionInfo; } }
        /// <summary>
        /// Creates the shared object lazily. new Language() already stores itself in _instance and
        /// attaches its own language-change handler. The getter then stores the same object again
        /// and attaches a second handler, so on a language change the object created here is
        /// refilled and announced by both handlers.
        /// </summary>
        public static Language Instance {
            get {
                if (_instance == null) {
                    _instance = new Language();
                    // The handler reads _instance when the event fires, not the object built
                    // above. If a later constructor call has replaced _instance, this handler
                    // refreshes that newer object.
                    G.CurrentLanguageChanged += (param0, param1) => {
                        LanguageFactory.FillInstance(typeof(Language), _instance);
                        _instance.allPropertyChanged();
                    };
                }
                return _instance;
            }
            // Only code inside this class can assign the shared object through this setter. The
            // constructor writes _instance directly instead.
            private set {
                _instance = value;
            }
        }

        /// <summary>
        /// Returns AbSettings.G.Language as it stands. As a non-string property it is skipped by
        /// WriteLanguageFiles but still announced by allPropertyChanged.
        /// </summary>
        public AbFlexTrans.LanguageInfo LanguageInfo { get { return AbSettings.G.Language; } }

        /// <summary>
        /// Matches only the exact lowered name "en", so "en-US" gives false. A missing culture name
        /// gives false because of the null check.
        /// </summary>
        public bool IsEnglish() {
            return !string.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && GetLanguageShortLettersLowercase() == "en";
        }

        /// <summary>
        /// The same check for "de": "DE" matches after lowering, while "de-DE" becomes "de-de" and
        /// does not.
        /// </summary>
        public bool IsGerman() {
            return !string.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && GetLanguageShortLettersLowercase() == "de";
        }

        /// <summary>
        /// This static form goes through Instance, so calling it can create the shared object and
        /// attach its handlers as a side effect.
        /// </summary>
        public static bool IsGermanStatic() {
            return !string.IsNullOrEmpty(Instance.GetLanguageShortLettersLowercase()) && Instance.GetLanguageShortLettersLowercase() == "de";
        }

        /// <summary>
        /// Returns null when either the language or its culture name is missing. Otherwise it
        /// returns the whole name lowered, for example "DE" to "de". A region part is kept, so
        /// "de-DE" gives "de-de", and the link lookups then search for names such as
        /// "BuyLink_de-de".
        /// </summary>
        public string GetLanguageShortLettersLowercase() {
            if (AbSettings.G.Language == null || AbSettings.G.Language.LanguageCultureName == null) {
                return null;
            }
            return AbSettings.G.Language.LanguageCultureName.ToLower();
        }


        /// <summary>
        /// This instance field initializer runs before the constructor body, so the names are ready
        /// when the constructor first calls allPropertyChanged. It collects every public instance
        /// property, computed ones included. The static Instance property is excluded by the
        /// binding flags.
        /// </summary>
        private string[] m_properties = typeof(Language).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Select(item => item.Name).ToArray();

        /// <summary>
        /// The steps run in this order: fill the properties, announce them, then publish this
        /// object as the shared one. Every call replaces _instance, so Instance returns the most
        /// recently built object.
        /// </summary>
        public Language() {
            LanguageFactory.FillInstance(typeof(Language), this);
            allPropertyChanged();
            _instance = this;
            // Each object keeps its own handler on CurrentLanguageChanged that refills and
            // re-announces that object. This class never removes the handler.
            AbSettings.G.CurrentLanguageChanged += (param0, param1) => {
                LanguageFactory.FillInstance(typeof(Language), this);
                allPropertyChanged();
            };
        }

        /// <summary>
        /// The null check means that raising the event while nothing is subscribed does nothing
        /// instead of throwing.
        /// </summary>
        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Covers HasManual, VersionInfo and LanguageInfo as well as the texts, so bindings to
        /// those also refresh after a language change.
        /// </summary>
        private void allPropertyChanged() {
            foreach (var item in m_properties) {
                this.NotifyPropertyChanged(item);
            }


        }

        /// <summary>
        /// Works in three steps. It sets each writable string property from the current language's
        /// entry and fills empty ones from the English attribute. It then collects the English and
        /// German attributes keyed by property name. Finally, writeAttributeValuesToLangFiles
        /// merges the collected texts into the .lang files. The attributes, not the current values,
        /// are what get exported.
        /// </summary>
        public void WriteLanguageFiles(bool fromApplication = false) {
            try {
                Dictionary<string, string> EnglishAttributeEntries = new Dictionary<string, string>();
                Dictionary<string, string> GermanAttributeEntries = new Dictionary<string, string>();

                foreach (var item in m_properties) {
                    // Non-string properties such as HasManual and LanguageInfo are passed over at
                    // this point.
                    if (typeof(Language).GetProperty(item).PropertyType != typeof(string))
                        continue;
                    // VersionInfo is a string without a setter and stops here, so computed strings
                    // are never overwritten or exported.
                    if (!typeof(Language).GetProperty(item).CanWrite)
                        continue;
                    // If AbSettings.G.Language is null, this call throws; the catch below logs the
                    // error and rethrows it.
                    typeof(Language).GetProperty(item).SetValue(this, AbSettings.G.Language.GetEntry(item), null);
                    // When fromApplication is false, the language manager is initialised with an
                    // XML settings keeper for the app name, and its supported languages are
                    // queried. The call sits inside the loop, so it runs once for every string
                    // property processed, not once per call.
                    if (!fromApplication) {
                        AbFlexTrans.LanguageManager.InitializeLanguageManager(new AbSettingsKeeper.SettingsKeeper(AbSettingsKeeper.Managers.ManagerType.Xml, AbSettings.G.S.AppName));
                        AbFlexTrans.LanguageManager.Instance.GetSupportedLanguages();
                    }
                    // Reads back what GetEntry placed, so the empty check below sees the
                    // current-language value. For example, with German active, a key for which
                    // GetEntry yields null or empty falls back to the English default.
                    string value = (string)typeof(Language).GetProperty(item).GetValue(this, null);

                    // The attributes are fetched by type, so their order on the property does not
                    // matter. The false argument ignores inherited attributes.
                    object[] myAttributesDefault = typeof(Language).GetProperty(item).GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false);
                    object[] myAttributesGerman = typeof(Language).GetProperty(item).GetCustomAttributes(typeof(AbSettings.GermanAttribute), false);
                    string defaultValue = null;
                    // DefaultValueAttribute does not allow multiple use, so the length is 0 or 1.
                    // A property without one is neither given a fallback nor exported to
                    // default.lang.
                    if (myAttributesDefault.Length == 1) {
                        System.ComponentModel.DefaultValueAttribute defaultAttribute = ((System.ComponentModel.DefaultValueAttribute)myAttributesDefault[0]);
                        defaultValue = (string)defaultAttribute.Value;
                        // An empty current value is replaced by the English default. This is the
                        // only point where a missing translation is filled in-process.
                        if (String.IsNullOrEmpty(value)) {
                            AbSettings.G.log(String.Format("PROPERTY {0} NOT SET! Replacing with DefaultValue ", defaultValue));
                            typeof(Language).GetProperty(item).SetValue(this, defaultValue, null);
                        }
                        // The English dictionary receives the attribute text, not the current
                        // value. The attribute is therefore the source of what default.lang will
                        // hold. Property names are unique, so Add never meets a duplicate key.
                        EnglishAttributeEntries.Add(item, (string)((System.ComponentModel.DefaultValueAttribute)myAttributesDefault[0]).Value);
                    }
                    // A property without a German attribute goes only into the English dictionary
                    // and is never written to de.lang.
                    if (myAttributesGerman.Length == 1) {
                        GermanAttributeEntries.Add(item, ((GermanAttribute)myAttributesGerman[0]).Value);
                    }
                }

                // Runs only after every property has been processed. An exception anywhere earlier
                // skips all file writing.
                writeAttributeValuesToLangFiles(EnglishAttributeEntries, GermanAttributeEntries);

            } catch (Exception ex) {
                // The message is logged and the same exception is rethrown. The allPropertyChanged
                // call below is then skipped, so properties assigned before the failure keep their
                // new values without a change notification.
                AbSettings.G.log(ex.Message);
                throw;
            }
            allPropertyChanged();
        }

        /// <summary>
        /// Each file is loaded, the collected entries are merged in, and the result is written
        /// elsewhere. A language whose dictionary is empty, or whose source file is missing, is
        /// skipped without creating a file.
        /// </summary>
        private void writeAttributeValuesToLangFiles(Dictionary<string, string> EnglishAttributeEntries, Dictionary<string, string> GermanAttributeEntries) {

            // Path.Combine with a single element returns that element unchanged. The path is built
            // by concatenating the current directory with the relative part.
            string defaultLangFile = System.IO.Path.Combine(
                    new string[]{
                    System.IO.Directory.GetCurrentDirectory() + @"\lang\default.lang"
                    });
            if (EnglishAttributeEntries.Count > 0 && System.IO.File.Exists(defaultLangFile)) {
                // The existing file is loaded first, so entries whose keys are no longer
                // properties are kept. Only keys from the dictionary are added or replaced.
                LanguageInfo currentSettings = AbFlexTrans.AbFlexTrans.LoadFromFile(defaultLangFile);
                foreach (KeyValuePair<string, string> kvp in EnglishAttributeEntries) {
                    // The suffix test is case-insensitive because of ToLower. For example, a key
                    // "HeaderNoChange" becomes "headernochange", ends with "nochange", and is only
                    // added when the file has no text for it yet.
                    if (kvp.Key.ToLower().EndsWith("immutable") || kvp.Key.ToLower().EndsWith("nochange")) {
                        string existingEntry = currentSettings.GetEntry(kvp.Key);// Do not overwrite existing entries with nochange/immutable
                        if (string.IsNullOrEmpty(existingEntry)) {
                            currentSettings.Entries.Add(kvp.Key, kvp.Value);
                        }
                    } else {
                        // The indexer adds the key when it is absent and otherwise overwrites the
                        // file's text with the attribute text.
                        currentSettings.Entries[kvp.Key] = kvp.Value;
                    }
                }
                // The path is relative to the current directory, not to the file that was read.
                // With a current directory of X\bin\Debug, the input is
                // X\bin\Debug\lang\default.lang and the output is X\default.lang.
                string path = "../../default.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(currentSettings, path);
            }

            string langFile = System.IO.Path.Combine(
                    new string[] {
                                  System.IO.Directory.GetCurrentDirectory()
                                  + @"\lang\de.lang"
                                 });

            // The German export is independent of the English one. A missing default.lang does not
            // stop de.lang from being written, and the reverse holds too.
            if (GermanAttributeEntries.Count > 0 && System.IO.File.Exists(langFile)) {
                // This builds the same path as langFile above, so the file checked for existence
                // is the one loaded.
                string filenameDe = System.IO.Directory.GetCurrentDirectory() + @"\lang\de.lang";
                LanguageInfo currentDeSettings = AbFlexTrans.AbFlexTrans.LoadFromFile(filenameDe);
                foreach (KeyValuePair<string, string> kvp in GermanAttributeEntries) {
                    if (kvp.Key.ToLower().EndsWith("immutable") || kvp.Key.ToLower().EndsWith("nochange")) {
                        string existingEntry = currentDeSettings.GetEntry(kvp.Key);// Do not overwrite existing entries with nochange/immutable
                        if (string.IsNullOrEmpty(existingEntry)) {
                            currentDeSettings.Entries.Add(kvp.Key, kvp.Value);
                        }
                    } else {
                        currentDeSettings.Entries[kvp.Key] = kvp.Value;
                    }
                }

                // The German file goes two directories above the current directory, next to the
                // English output. Neither write goes back into the lang folder the files were read
                // from.
                string pathDe = "../../de.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(currentDeSettings, pathDe);
            }


        }

    }
}
