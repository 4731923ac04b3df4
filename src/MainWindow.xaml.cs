/*
 * Lists the user profiles stored as encrypted files in the program folder and opens forms to view,
 * edit or add them. On load or refresh, each file named USER*.XMLC is decrypted with a password
 * from a matching key file. It is then parsed against XMLSchema.xml into a UserData and shown as a
 * UCutente whose two buttons call back into this window. Those handlers find their profile by
 * walking up from the clicked button. Every failure ends in an error message box instead of
 * leaving the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Forms;
using GALDARA.NetworkDrivesManager.ADTS;
using GALDARA.NetworkDrivesManager.IO;
using System.Collections.ObjectModel;

namespace GALDARA.NetworkDrivesManager
{
/// <summary>
/// Main Form
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void MAINForm_LOADED(object sender, RoutedEventArgs e)
    {
        try
        {
            // Clearing first keeps a reload from listing each profile twice.
            this.LBMain001.Items.Clear();
            var dirInfo = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);
            FileInfo[] files = dirInfo.GetFiles();
            foreach (FileInfo file in files)
            {
                try
                {
                    // Upper-casing makes the prefix and extension checks ignore case, and the key
                    // name below is built from this upper-cased form.
                    var file_name = file.Name.ToUpper();
                    if (file_name.StartsWith("USER"))
                    {
                        if (file_name.EndsWith(".XMLC"))
                        {
                            // Drops the last character, so USER1.XMLC gives USER1.XML and the key
                            // file looked for is USER1.XMLkey.
                            var key_file_prefix = file_name.Remove(file_name.Length - 1);

                            // The last error of a key file that fails is reported when no key file loads
                            // the profile.
                            Exception load_error = null;
                            // retrieve key file: next to the program first, then in the root of each drive
                            for (char drive_letter = 'a'; drive_letter <= 'z'; drive_letter++)
                            {
                                try
                                {
                                    FileInfo keyfileinfo = null;
                                    if (drive_letter == 'a')
                                    {
                                        keyfileinfo = new FileInfo(System.Windows.Forms.Application.StartupPath + "\\" + key_file_prefix + "key");
                                        if (!keyfileinfo.Exists)
                                        {
                                            keyfileinfo = new FileInfo(drive_letter + ":\\" + key_file_prefix + "key");
                                        }
                                    }
                                    else
                                    {
                                        keyfileinfo = new FileInfo(drive_letter + ":\\" + key_file_prefix + "key");
                                    }

                                    // A missing key file on a drive is not an error, and the loop
                                    // moves to the next letter. If no drive has one and none
                                    // threw, the profile is left out without any message.
                                    if (keyfileinfo.Exists)
                                    {
                                        var sr = keyfileinfo.OpenText();
                                        // Only the first line of the key file is used as the
                                        // password, and a blank line is skipped like a missing
                                        // file.
                                        var filepassword = sr.ReadLine();
                                        sr.Close();

                                        if (filepassword.Trim() != String.Empty)
                                        {
                                            cryptography cph = new cryptography();
                                            var mstream = cph.DecryptFile(file.FullName, filepassword);
                                            // Rewinds the decrypted stream, which ReadXml would
                                            // otherwise read from its current position.
                                            mstream.Position = 0;

                                            DataTable DT = new DataTable();
                                            // The schema must be read before the data so the table
                                            // has the user and connessioni columns, and the cast
                                            // below expects connessioni to hold a connection
                                            // array.
                                            DT.ReadXmlSchema(System.Windows.Forms.Application.StartupPath + "\\XMLSchema.xml");
                                            DT.ReadXml(mstream);
                                            // Only the first row is used, and a file with no rows
                                            // throws here and is recorded as the load error.
                                            DataRow DR = DT.Rows[0];

                                            UserData ud = new UserData();
                                            ud.UserName = DR["user"].ToString();
                                            ud.connessioni = ((connection[])DR["connessioni"]).ToList<connection>();

                                            UCs.UCutente USUARIO = new UCs.UCutente(ud);
                                            // Both buttons are handled in this window, which finds
                                            // the profile again by walking up from the clicked
                                            // button.
                                            USUARIO.BTNEditUserSettings.Click += this.BTNEditUserProfile_CLICK;
                                            USUARIO.BTNAddUserSettings.Click += this.BTNAddUserSettings_Click;

                                            this.LBMain001.Items.Add(USUARIO);
                                            // A successful load clears errors from earlier drives,
                                            // and the break ends the search so each file adds at
                                            // most one entry.
                                            load_error = null;
                                            break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    load_error = ex;
                                }
                            }
                            if (load_error != null)
                            {
                                // Rethrowing hands the error to the per-file catch, which shows it
                                // and then goes on with the next file.
                                throw load_error;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void BTNAddUserSettings_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Assumes the button sits in a StackPanel directly inside a UCutente, and any other
            // layout gives a cast error shown by the catch below.
            StackPanel button_panel = (StackPanel)((System.Windows.Controls.Button)sender).Parent;
            UCs.UCutente user_control = (UCs.UCutente)button_panel.Parent;

            // Copied into an observable collection so the grid bound below can track added or
            // removed items.
            ObservableCollection<connection> user_connections = new ObservableCollection<connection>();
            foreach (connection c in user_control.user_data.connessioni )
            {
                user_connections.Add(c);
            }

            foreach (connection c in user_connections)
            {
                // Only network-drive connections get an entry in the list, and entries are
                // appended without removing those added by earlier clicks.
                if (c.Tipoconnessione == TipoConnessione.NetworkDrive) 
                {
                    UCs.UCdrivemap drive_control = new UCs.UCdrivemap(c);
                    drive_control.LABELdrive.Content = c.Lettera;
                    drive_control.LABELnetworkpath.Content = c.Percorso;
                    drive_control.LABELuser.Content = c.Username;
                    this.UCCurrentMachine002.LBvoci.Items.Add(drive_control);
                } 
            }
            // The same drives can be activated and deactivated in the grid below the list.
            this.UCCurrentMachine002.UCcurrentmachine001.DGmain001.ItemsSource = user_connections;
            // Switches the tab control to its second tab to show the result.
            this.TCMaintc001.SelectedIndex = 1;
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void BTNAddNewUser_CLICK(object sender, RoutedEventArgs e)
    {
        try
        {
            // Opened without a profile for a new user, and because Show returns at once, the list
            // here changes only when it is reloaded.
            var wfnewutente = new UCs.WFnewutente();
            wfnewutente.Show();
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
    
    private void BTNUpdateUserList_CLICK(object sender, RoutedEventArgs e)
    {
        this.MAINForm_LOADED(null,null);
    }

    private void BTNEditUserProfile_CLICK(object sender, RoutedEventArgs e)
    {
        try
        {
            // Uses the same walk from button through StackPanel to UCutente as adding settings,
            // and the form then gets that control's profile data.
            StackPanel button_panel = (StackPanel)((System.Windows.Controls.Button)sender).Parent;
            UCs.UCutente user_control = (UCs.UCutente)button_panel.Parent;

            var wfnewutente = new UCs.WFnewutente(user_control.user_data);
            wfnewutente.Show();
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

}
}
