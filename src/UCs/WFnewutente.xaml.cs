using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using GALDARA.NetworkDrivesManager.ADTS;
using GALDARA.NetworkDrivesManager.IO;

namespace GALDARA.NetworkDrivesManager.UCs
{
/// <summary>
/// Profile editor: creates a new user profile or changes an existing one, and saves it encrypted
/// in the program folder, where the main window loads it.
/// </summary>
public partial class WFnewutente : Window
{
    private UserData user_data;

    public WFnewutente() : this(new UserData())
    {
    }

    public WFnewutente(UserData ud)
    {
        InitializeComponent();
        this.user_data = ud;
        this.TBusername.Text = ud.UserName;
        foreach (connection c in ud.connessioni)
        {
            UCnewmappeddrive drive_control = new UCnewmappeddrive();
            drive_control.TBdrive.Text = c.Lettera;
            drive_control.TBpath.Text = c.Percorso;
            drive_control.TBuser.Text = c.Username;
            drive_control.TBpassword.Password = c.Password;
            drive_control.CHKsavesetting.IsChecked = true;
            this.LBdrives.Items.Add(drive_control);
        }
    }

    private void BTNAddDrive_Click(object sender, RoutedEventArgs e)
    {
        this.LBdrives.Items.Add(new UCnewmappeddrive());
    }

    private void BTNSave_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            this.user_data.UserName = this.TBusername.Text;
            // Only the rows whose "Save setting" is ticked are kept.
            this.user_data.connessioni = new List<connection>();
            foreach (UCnewmappeddrive drive_control in this.LBdrives.Items)
            {
                if (drive_control.CHKsavesetting.IsChecked == true)
                {
                    connection c = new connection();
                    c.Tipoconnessione = TipoConnessione.NetworkDrive;
                    c.Lettera = drive_control.TBdrive.Text;
                    c.Percorso = drive_control.TBpath.Text;
                    c.Username = drive_control.TBuser.Text;
                    c.Password = drive_control.TBpassword.Password;
                    this.user_data.connessioni.Add(c);
                }
            }

            // Same table as the main window reads: the schema file, then one row.
            DataTable DT = new DataTable();
            DT.ReadXmlSchema(System.Windows.Forms.Application.StartupPath + "\\XMLSchema.xml");
            DataRow DR = DT.NewRow();
            DR["user"] = this.user_data.UserName;
            DR["connessioni"] = this.user_data.connessioni.ToArray();
            DT.Rows.Add(DR);
            var mstream = new MemoryStream();
            DT.WriteXml(mstream);
            mstream.Position = 0;

            // Each save gets a new random password, written as the first line of the key file.
            byte[] keybytes = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(keybytes);
            }
            var filepassword = Convert.ToBase64String(keybytes);
            var file_name = System.Windows.Forms.Application.StartupPath + "\\USER" + this.user_data.UserName;
            File.WriteAllText(file_name + ".XMLkey", filepassword);
            new cryptography().EncryptFile(mstream, file_name + ".XMLC", filepassword);
            this.Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
}
