/*
 * Holds one network drive mapping as plain get/set properties with no validation: a connection
 * type, a drive letter, a share path, and a user name and password. The user control reads
 * Lettera, Percorso, Username and Password from the selected grid row to build a net.exe command
 * line, so a null value here becomes an empty quoted argument there.
 */
namespace GALDARA.NetworkDrivesManager.ADTS
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    [Table(Name="")]
    public class connection
    {
        private TipoConnessione _Tipoconnessione;
        /// <summary>
        /// Passed to net USE exactly as stored, with no colon added.
        /// </summary>
        private string _Lettera;
        private string _Percorso;
        private string _Username;
        private string _Password;
        public TipoConnessione Tipoconnessione
        {
            get
            {
                return this._Tipoconnessione;
            }
            set
            {
                this._Tipoconnessione = value;
            }
        }
        public string Lettera
        {
            get
            {
                return this._Lettera;
            }
            set
            {
                this._Lettera = value;
            }
        }
        public string Percorso
        {
            get
            {
                return this._Percorso;
            }
            set
            {
                this._Percorso = value;
            }
        }
        public string Username
        {
            get
            {
                return this._Username;
            }
            set
            {
                this._Username = value;
            }
        }
        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                this._Password = value;
            }
        }
    }
}
