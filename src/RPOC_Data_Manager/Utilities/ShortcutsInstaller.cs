using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;

namespace RPOC_Data_Manager.Utilities
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find this class and call it for install, rollback
    /// and uninstall.
    /// </summary>
    [RunInstaller(true)]
    public class ShortcutsInstaller : Installer
    {
        /// <summary>
        /// Gets the path of the quick launch folder.
        /// </summary>
        private string QuickLaunchFolder
        {
            // Built from the roaming ApplicationData folder, so it always points at the user
            // running the installer.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Internet Explorer\Quick Launch"; }
        }

        private string _location;

        /// <summary>
        /// Gets the target of the shortcuts (this assembly path).
        /// </summary>
        private string ShortcutTarget
        {
            get
            {
                // Shortcuts point at the assembly holding this installer. The path is cached after
                // first use.
                if (_location == null)
                    _location = Assembly.GetExecutingAssembly().Location;
                return _location;
            }
        }

        private string _name;

        /// <summary>
        /// Gets the name of the shortcuts.
        /// </summary>
        private string ShortcutName
        {
            get
            {
                if (_name == null)
                {
                    // Get from the assembly title attribute
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    try
                    {
                        Object[] titleAttributes = executingAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                        // Without a title attribute, index 0 throws. The empty catch then leaves
                        // _name null, and the assembly name is used instead.
                        _name = ((AssemblyTitleAttribute)titleAttributes[0]).Title;
                    }
                    catch { }

                    // Make sure it isn't empty
                    if (_name == null || _name.Trim() == string.Empty)
                        _name = executingAssembly.GetName().Name;
                }
                return _name;
            }
        }

        private string _description;

        /// <summary>
        /// Gets the description of the shortcuts.
        /// </summary>
        private string ShortcutDescription
        {
            get
            {
                if (_description == null)
                {
                    // Get from the assembly description attribute
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    try
                    {
                        Object[] descriptionAttributes = executingAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                        // Same pattern as ShortcutName. A missing or blank description becomes
                        // "Launch " plus the shortcut name.
                        _description = ((AssemblyDescriptionAttribute)descriptionAttributes[0]).Description;
                    }
                    catch { }

                    // Make sure it isn't empty
                    if (_description == null || _description.Trim() == string.Empty)
                        _description = "Launch " + ShortcutName;
                }
                return _description;
            }
        }

        /// <summary>
        /// Override for the Install method. This method will first call the base's Install method, and
        /// then it will create the shortcut.
        /// </summary>
        /// <param name="savedState">An IDictionary used to save information needed to perform a commit, rollback, or uninstall operation.</param>
        public override void Install(IDictionary savedState)
        {
            // The base install runs first. ALLUSERS, DESKTOP_SHORTCUT and QUICKLAUNCH_SHORTCUT
            // must all be present in Context.Parameters. A missing one throws, which fails the
            // install and leads to Rollback, which deletes the shortcuts.
            base.Install(savedState);

            // Determine whether the installation should be for all users/the current user, or if
            // these options were not chosen during the install (when running as a vdir or standalone).
            if (!this.Context.Parameters.ContainsKey("ALLUSERS"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class."
                    , "ALLUSERS", this.GetType()));
            if (!this.Context.Parameters.ContainsKey("DESKTOP_SHORTCUT"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class."
                    , "DESKTOP_SHORTCUT", this.GetType()));
            if (!this.Context.Parameters.ContainsKey("QUICKLAUNCH_SHORTCUT"))
                throw new Exception(string.Format("The {0} parameter has not been provided for the {1} class."
                    , "QUICKLAUNCH_SHORTCUT", this.GetType()));

            // Retrieve the parameters
            bool allUsers = this.Context.Parameters["ALLUSERS"] != string.Empty;
            // Like allUsers, any non-empty value turns the option on, so "0" counts as on. Only an
            // empty value turns it off.
            bool createDesktopShortcut = this.Context.Parameters["DESKTOP_SHORTCUT"] != string.Empty;
            bool createQuickLaunchShortcut = this.Context.Parameters["QUICKLAUNCH_SHORTCUT"] != string.Empty;

            // Create a desktop shortcut if called for
            if (createDesktopShortcut)
            {
                // Get the desktop directory. If the shortcuts are for all users, use it. If it isn't
                // for all users (or all users didn't work), get current.
                string desktopFolder = null;
                if (allUsers)
                {
                    try
                    {
                        // Get the desktop directory shortcut for all users
                        // WScript Shell reference:
                        // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/script56/html/wslrfSpecialFoldersItem.asp
                        object allUsersDesktop = "AllUsersDesktop";
                        // Creates the WScript shell late-bound from its class ID. CreateShortcut
                        // and DeleteShortcuts use the same ID.
                        IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                        desktopFolder = shell.SpecialFolders.Item(ref allUsersDesktop).ToString();
                    }
                    catch
                    {
                    }
                }
                // Also reached when the all-users lookup failed, because the empty catch leaves
                // desktopFolder null. The shortcut then goes to the current user's desktop.
                if (desktopFolder == null)
                    desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                // Create the shortcut
                CreateShortcut(desktopFolder, ShortcutName, ShortcutTarget, ShortcutDescription);
            }

            // Create a quick launch shortcut if called for.
            // The quick launch folder is specific to the assigned user and so it cannot be created for all users.
            if (createQuickLaunchShortcut)
            {
                // Get the quick launch directory
                // Create the shortcut
                CreateShortcut(QuickLaunchFolder, ShortcutName, ShortcutTarget, ShortcutDescription);
            }

        }

        /// <summary>
        /// Override for the Uninstall method. This method will call the base's Uninstall, and then delete the shortcuts.
        /// </summary>
        /// <param name="savedState">An IDictionary that contains the state of the computer after the installation was complete.</param>
        public override void Uninstall(IDictionary savedState)
        {
            // No record of the install options is kept in savedState, so every possible location
            // is cleared.
            base.Uninstall(savedState);

            // Delete the shortcut
            DeleteShortcuts();
        }

        /// <summary>
        /// Override for the Rollback method. This method will call the base's Rollback, and then delete the shortcuts.
        /// </summary>
        /// <param name="savedState">An IDictionary that contains the state information saved by the Install method.</param>
        public override void Rollback(IDictionary savedState)
        {
            // DeleteShortcut skips files that do not exist, so a rollback after a partial install
            // raises no error.
            base.Rollback(savedState);

            // Delete the shortcut
            DeleteShortcuts();
        }

        /// <summary>
        /// Creates a shortcut in the designated folder.
        /// </summary>
        /// <param name="folder">The path to the folder where the shortcut will be created.</param>
        /// <param name="name">The name of the shortcut.</param>
        /// <param name="target">The target (path) of the shortcut.</param>
        /// <param name="description">The description of the shortcut.</param>
        private void CreateShortcut(string folder, string name, string target, string description)
        {
            // DeleteShortcut builds the same name plus ".lnk". The two must stay in step, or
            // uninstall will miss the file.
            string shortcutFilename = System.IO.Path.Combine(folder, name + ".lnk");
            try
            {
                //create the Shell object
                IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                //create the actual shortcut file
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFilename);
                // Configure the shortcut
                shortcut.TargetPath = target;
                shortcut.Description = description;
                // Create/Save the shortcut
                shortcut.Save();
            }
            catch (Exception ex)
            {
                // A failure is reported but not rethrown, so the install continues without this
                // shortcut.
                MessageBox.Show(string.Format("The shortcut \"{0}\" could not be created.\n\n{1}", shortcutFilename, ex.ToString()),
                    "Create Shortcut", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Deletes all of the possible shortcuts.
        /// </summary>
        private void DeleteShortcuts()
        {
            // Delete the desktop shortcut for all users
            try
            {
                // WScript Shell reference:
                // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/script56/html/wslrfSpecialFoldersItem.asp
                object allUsersDesktop = "AllUsersDesktop";
                // If the all-users desktop cannot be resolved, the catch skips it and the per-user
                // locations are still cleared.
                IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                string allUsersFolder = shell.SpecialFolders.Item(ref allUsersDesktop).ToString();
                DeleteShortcut(allUsersFolder, ShortcutName);
            }
            catch
            {
            }

            // Delete the desktop shortcut for the current user
            DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), ShortcutName);

            // Delete the quick launch shortcut for the current user
            DeleteShortcut(QuickLaunchFolder, ShortcutName);
        }

        /// <summary>
        /// Deletes a shortcut with the specified name in the specified folder.
        /// </summary>
        /// <param name="folder">The path to the folder where the shortcut will be deleted.</param>
        /// <param name="name">The name of the shortcut.</param>
        private void DeleteShortcut(string folder, string name)
        {
            // Generate the shortcut file name
            string shortcutFilename = System.IO.Path.Combine(folder, name + ".lnk");

            // Attempt to delete the shortcut
            FileInfo shortcutFile = new FileInfo(shortcutFilename);
            // A missing shortcut is skipped silently. This covers options that were not chosen at
            // install.
            if (shortcutFile.Exists)
            {
                try
                {
                    shortcutFile.Delete();
                }
                catch (Exception ex)
                {
                    // A failed delete is reported but not rethrown, so uninstall continues with
                    // the remaining locations.
                    MessageBox.Show(string.Format("The shortcut \"{0}\" could not be deleted.\n\n{1}", shortcutFilename, ex.ToString()),
                        "Delete Shortcut", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
