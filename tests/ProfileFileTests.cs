/*
 * Checks the encrypted profile format end to end: a one-row table built from the shipped schema,
 * holding a user name and an array of drives, is written as XML to memory, encrypted to a file,
 * then decrypted and read back with the same schema so each field can be compared. A second test
 * checks that a different password is refused. xUnit creates a new instance for each test, so the
 * constructor and Dispose give every test its own temporary folder and delete it afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GALDARA.NetworkDrivesManager.ADTS;
using GALDARA.NetworkDrivesManager.IO;
using Xunit;

namespace GALDARA.NetworkDrivesManager.Tests
{
    /// <summary>
    /// The encrypted profile file, written as the profile window saves it and read as the main
    /// window loads it, with the shipped XMLSchema.xml.
    /// </summary>
    public class ProfileFileTests : IDisposable
    {
        /// <summary>
        /// A random name keeps each test instance's files apart from other runs.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The schema is read from the test output folder, so it has to be copied there.
        /// </summary>
        private readonly string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XMLSchema.xml");

        public ProfileFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string SaveProfile(string password)
        {
            DataTable DT = new DataTable();
            DT.ReadXmlSchema(schema);
            DataRow DR = DT.NewRow();
            DR["user"] = "mario";
            // The second drive has a trailing backslash, a domain-style user and a quote in its
            // password, to show these survive the XML round trip.
            DR["connessioni"] = new[]
            {
                new connection { Tipoconnessione = TipoConnessione.NetworkDrive, Lettera = "H:", Percorso = @"\\server\home", Username = "mario", Password = "p1" },
                new connection { Tipoconnessione = TipoConnessione.NetworkDrive, Lettera = "S:", Percorso = @"\\server\shared\", Username = "DOM\\mario", Password = "p\"2" },
            };
            DT.Rows.Add(DR);
            var mstream = new MemoryStream();
            DT.WriteXml(mstream);
            // EncryptFile copies from the current position, so without this rewind an empty stream
            // would be encrypted.
            mstream.Position = 0;
            string path = Path.Combine(folder, "USERmario.XMLC");
            new cryptography().EncryptFile(mstream, path, password);
            return path;
        }

        [Fact]
        public void SavedProfileLoadsBackWithItsDrives()
        {
            string path = SaveProfile("secret");
            // Proves the user name is not stored in readable form.
            Assert.DoesNotContain("mario", Encoding.UTF8.GetString(File.ReadAllBytes(path)));

            var mstream = new cryptography().DecryptFile(path, "secret");
            // After decryption the stream is left at its end, so it must be rewound before
            // ReadXml.
            mstream.Position = 0;
            DataTable DT = new DataTable();
            DT.ReadXmlSchema(schema);
            DT.ReadXml(mstream);
            DataRow DR = DT.Rows[0];
            var connessioni = ((connection[])DR["connessioni"]).ToList<connection>();

            Assert.Equal("mario", DR["user"].ToString());
            Assert.Equal(new[] { "H:", "S:" }, connessioni.Select(c => c.Lettera));
            Assert.Equal(new[] { @"\\server\home", @"\\server\shared\" }, connessioni.Select(c => c.Percorso));
            Assert.Equal(new[] { "mario", "DOM\\mario" }, connessioni.Select(c => c.Username));
            Assert.Equal(new[] { "p1", "p\"2" }, connessioni.Select(c => c.Password));
            Assert.All(connessioni, c => Assert.Equal(TipoConnessione.NetworkDrive, c.Tipoconnessione));
        }

        [Fact]
        public void WrongPasswordThrows()
        {
            string path = SaveProfile("secret");
            // ThrowsAny also accepts types derived from CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => new cryptography().DecryptFile(path, "other"));
        }
    }
}
