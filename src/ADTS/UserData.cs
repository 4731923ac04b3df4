/*
 * Holds one user's profile, a user name and a list of connections, which the main window fills
 * from a decrypted file. The constructor starts the list empty rather than null.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Security.Cryptography;

namespace GALDARA.NetworkDrivesManager.ADTS
{
[Table(Name = "")]
public class UserData
{
    public UserData()
    {
        connessioni = new List<connection>();
    }
        
    [Column(Storage = "_UserName", CanBeNull=false)]
    public string UserName {
       get {
            return this.userName;
       }
       set {
          this.userName = value;
       }
    }
        
    [Column(Storage = "_connessioni", CanBeNull=false)]
    public List<connection> connessioni;
    private string userName;
}
}
