using System;
using ExampleDllProject.Util;
using Xunit;

namespace ExampleDllProject.Tests {
    /// <summary>
    /// Runs against the MariaDB database and user that tests/run.sh makes on localhost.
    /// </summary>
    public class MySQLTests {
        [Fact]
        public void StatementsRunOnTheServerAndSelectGivesOneEntryARow() {
            MySQL mysql = new MySQL("exampledll_test", "exampledll", "exampledll");
            mysql.Query("DROP TABLE IF EXISTS users");
            mysql.Query("CREATE TABLE users (nick VARCHAR(32), share BIGINT)");

            Assert.Empty(mysql.Insert("users", "nick, share", "('alice', 10), ('bob', 20), ('carol', 30)"));
            Assert.Equal(3, mysql.Select("*", "users").Count);
            Assert.Equal(2, mysql.Select("nick", "users", "share > 15").Count);

            mysql.Update("users", "share = 0", "nick = 'bob'");
            Assert.Single(mysql.Select("nick", "users", "share = 0"));
            mysql.Delete("users", "users", "share = 0");
            Assert.Equal(2, mysql.Select("nick", "users").Count);
            mysql.Update("users", "share = 1");
            Assert.Equal(2, mysql.Select("nick", "users", "share = 1").Count);
            mysql.Delete("users");
            Assert.Empty(mysql.Select("nick", "users"));
        }

        [Fact]
        public void BadSqlGivesAnEmptyList() {
            MySQL mysql = new MySQL("exampledll_test", "exampledll", "exampledll");

            Assert.Empty(mysql.Select("nick", "no_such_table"));
            Assert.Empty(mysql.Query("SELEKT 1"));
        }
    }
}
