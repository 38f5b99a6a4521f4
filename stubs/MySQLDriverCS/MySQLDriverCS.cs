// Stand-in for the MySQLDriverCS driver, which no package registry serves here: the members that
// class MySQL calls, each handed on to MySqlConnector, so the SQL runs on a real server.
using System;
using MySqlConnector;

namespace MySQLDriverCS {
    public class MySQLConnectionString {
        private string text;

        public MySQLConnectionString(string host, string db, string user, string pass) {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = host;
            builder.Database = db;
            builder.UserID = user;
            builder.Password = pass;
            this.text = builder.ConnectionString;
        }

        public string AsString {
            get { return this.text; }
        }
    }

    public class MySQLConnection {
        internal MySqlConnection connection;

        public MySQLConnection(string connectionString) {
            this.connection = new MySqlConnection(connectionString);
        }

        public void Open() {
            this.connection.Open();
        }

        public void Close() {
            this.connection.Close();
        }
    }

    public class MySQLCommand {
        private MySqlCommand command;

        public MySQLCommand(string sql, MySQLConnection con) {
            this.command = new MySqlCommand(sql, con.connection);
        }

        public MySQLDataReader ExecuteReaderEx() {
            return new MySQLDataReader(this.command.ExecuteReader());
        }
    }

    public class MySQLDataReader {
        private MySqlDataReader reader;

        internal MySQLDataReader(MySqlDataReader reader) {
            this.reader = reader;
        }

        public bool Read() {
            return this.reader.Read();
        }

        public int FieldCount {
            get { return this.reader.FieldCount; }
        }

        public int GetValues(object[] values) {
            return this.reader.GetValues(values);
        }

        public void Close() {
            this.reader.Close();
        }
    }
}
