namespace Notation.Localization {
    /// <summary>
    ///    Strongly typed resource class
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommonResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonResource() {
        }
        
        /// <summary>
        ///    Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Notation.Localization.CommonResource", typeof(CommonResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///    Overrides the current thread's CurrentUICulture property for all
        ///    resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to All files.
        /// </summary>
        internal static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Error exporting notes.
        ///
        ///The [Folder]/[Format] doesn’t support more than one note.
        ///
        ///Please select another file name or mode..
        /// </summary>
        internal static string AllNotesExportError {
            get {
                return ResourceManager.GetString("AllNotesExportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Successfully exported all notes.
        /// </summary>
        internal static string AllNotesExportSuccess {
            get {
                return ResourceManager.GetString("AllNotesExportSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Cannot find &quot;{0}&quot;.
        /// </summary>
        internal static string CannotFindText {
            get {
                return ResourceManager.GetString("CannotFindText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to {0} characters.
        /// </summary>
        internal static string CharsCountText {
            get {
                return ResourceManager.GetString("CharsCountText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Don&apos;t show this message again.
        /// </summary>
        internal static string ConfirmToDeleteNoteDialogCheck {
            get {
                return ResourceManager.GetString("ConfirmToDeleteNoteDialogCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Are you sure you want to delete this note?.
        /// </summary>
        internal static string ConfirmToDeleteNoteDialogText {
            get {
                return ResourceManager.GetString("ConfirmToDeleteNoteDialogText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Confirmation.
        /// </summary>
        internal static string ConfirmToDeleteNoteDialogTitle {
            get {
                return ResourceManager.GetString("ConfirmToDeleteNoteDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to OpenSource Simplenote Client. Copyright {0}.
        /// </summary>
        internal static string CopyrightText {
            get {
                return ResourceManager.GetString("CopyrightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Export all notes.
        /// </summary>
        internal static string ExportAllNotesDialogTitle {
            get {
                return ResourceManager.GetString("ExportAllNotesDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Export note.
        /// </summary>
        internal static string ExportNoteDialogTitle {
            get {
                return ResourceManager.GetString("ExportNoteDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Find what:.
        /// </summary>
        internal static string FindTextBox {
            get {
                return ResourceManager.GetString("FindTextBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Html file.
        /// </summary>
        internal static string HtmlFile {
            get {
                return ResourceManager.GetString("HtmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Import notes.
        /// </summary>
        internal static string ImportNotesDialogTitle {
            get {
                return ResourceManager.GetString("ImportNotesDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to KeyHook error.
        /// </summary>
        internal static string KeyHookError {
            get {
                return ResourceManager.GetString("KeyHookError", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Another application cannot be used with activation key {0}. You need to choose another one or terminate that app. After it click Retry to check again..
        /// </summary>
        internal static string KeyHookErrorMessage {
            get {
                return ResourceManager.GetString("KeyHookErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Restart the Notation client to use both.
        /// </summary>
        internal static string NeedToRestartToLanguageChange {
            get {
                return ResourceManager.GetString("NeedToRestartToLanguageChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to New note.
        /// </summary>
        internal static string NewNoteTitle {
            get {
                return ResourceManager.GetString("NewNoteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to 1 character.
        /// </summary>
        internal static string OneCharCharsCount {
            get {
                return ResourceManager.GetString("OneCharCharsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to 1 word.
        /// </summary>
        internal static string OneWordWordsCount {
            get {
                return ResourceManager.GetString("OneWordWordsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to  replacements were made..
        /// </summary>
        internal static string ReplacementsAreMadeText {
            get {
                return ResourceManager.GetString("ReplacementsAreMadeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Search:.
        /// </summary>
        internal static string SearchTextBox {
            get {
                return ResourceManager.GetString("SearchTextBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Cannot connect to the server. Please check your network connection.
        ///
        ///Simplenote say {0}.
        /// </summary>
        internal static string ServerConnectionError {
            get {
                return ResourceManager.GetString("ServerConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to System language.
        /// </summary>
        internal static string SystemLanguage {
            get {
                return ResourceManager.GetString("SystemLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Today.
        /// </summary>
        internal static string TodayDateName {
            get {
                return ResourceManager.GetString("TodayDateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Can&apos;t open the zip-backup. It may be damaged.
        ///
        ///An alternative way is to open the file manually in some text program. It&apos;s in the backup folder. The file name is always &quot;simplenote.json&quot;.
        /// </summary>
        internal static string TryOpenZipFileError {
            get {
                return ResourceManager.GetString("TryOpenZipFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Text file.
        /// </summary>
        internal static string TxtFile {
            get {
                return ResourceManager.GetString("TxtFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to {0} words.
        /// </summary>
        internal static string WordsCountText {
            get {
                return ResourceManager.GetString("WordsCountText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Wrong password! Please enter the password for zip-file &quot;{0}&quot;.
        /// </summary>
        internal static string WrongPasswordDialogText {
            get {
                return ResourceManager.GetString("WrongPasswordDialogText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Wrong password!.
        /// </summary>
        internal static string WrongPasswordErrorText {
            get {
                return ResourceManager.GetString("WrongPasswordErrorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Yesterday.
        /// </summary>
        internal static string YesterdayDateName {
            get {
                return ResourceManager.GetString("YesterdayDateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to Zip file.
        /// </summary>
        internal static string ZipFile {
            get {
                return ResourceManager.GetString("ZipFile", resourceCulture);
            }
        }
    }
}
