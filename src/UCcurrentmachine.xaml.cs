/*
 * Maps or removes the drive for the row selected in the DGmain001 grid by running net.exe. Each
 * button handler casts the current cell's item to connection, builds a net USE command line from
 * quoted values, starts net.exe and blocks the UI thread until it exits. Any exception in a
 * handler, such as a failed cast or a failed start, is shown in an error message box.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GALDARA.NetworkDrivesManager.ADTS;

namespace GALDARA.NetworkDrivesManager
{
    public partial class UCcurrentmachine : UserControl
    {
        public UCcurrentmachine()
        {
            InitializeComponent();
        }

        private void BTNActivateDrive_CLICK(object sender, RoutedEventArgs e)
        {
            try
            {
                connection selected = (connection)DGmain001.CurrentCell.Item;
                string arguments = "USE " + QuoteArgument(selected.Lettera)
                    + " " + QuoteArgument(selected.Percorso)
                    + " /user:" + QuoteArgument(selected.Username)
                    + " " + QuoteArgument(selected.Password);
                using (Process net = Process.Start("net.exe", arguments))
                {
                    net.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BTNDEActivateDrive_CLICK(object sender, RoutedEventArgs e)
        {
            try
            {
                connection selected = (connection)DGmain001.CurrentCell.Item;
                // /YES answers net's confirmation prompt, so the wait below does not stall on
                // input.
                string arguments = "USE " + QuoteArgument(selected.Lettera) + " /DELETE /YES";
                using (Process net = Process.Start("net.exe", arguments))
                {
                    net.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Detail: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Wraps the value in double quotes so the usual Windows argument parser reads it back as
        /// one unchanged argument, even with spaces; null becomes an empty quoted argument.
        /// Backslashes are counted and written only once the next character is known. Before a
        /// quote they are doubled, plus one more to escape the quote. Before another character they
        /// are copied as they are. At the end they are doubled so the closing quote stays
        /// unescaped. For example, a"b becomes "a\"b" and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    builder.Append('\\', backslashes * 2 + 1);
                    builder.Append('"');
                }
                else
                {
                    builder.Append('\\', backslashes);
                    builder.Append(ch);
                }
                backslashes = 0;
            }
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
