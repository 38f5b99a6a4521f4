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
            using (MySQL mysql = new MySQL("exampledll_test", "exampledll", "exampledll")) {
                // Dropping first lets a table left by an earlier run not break the CREATE or the
                // row counts.
                mysql.Query("DROP TABLE IF EXISTS users");
                mysql.Query("CREATE TABLE users (nick VARCHAR(32), share BIGINT)");

                // An INSERT yields no rows, so the returned list is empty.
                Assert.Empty(mysql.Insert("users", "nick, share", "('alice', 10), ('bob', 20), ('carol', 30)"));
                Assert.Equal(3, mysql.Select("*", "users").Count);
                System.Collections.ArrayList rows = mysql.Select("nick, share", "users", "share > 15 ORDER BY nick");
                Assert.Equal(2, rows.Count);
                // BIGINT comes back as a long, so the expected values must be longs. An int 20
                // would not equal a boxed 20L.
                Assert.Equal(new object[] { "bob", 20L }, (object[])rows[0]);
                Assert.Equal(new object[] { "carol", 30L }, (object[])rows[1]);

                mysql.Update("users", "share = 0", "nick = 'bob'");
                Assert.Single(mysql.Select("nick", "users", "share = 0"));
                mysql.Delete("users", "users", "share = 0");
                Assert.Equal(2, mysql.Select("nick", "users").Count);
                // With no condition, every remaining row is updated.
                mysql.Update("users", "share = 1");
                Assert.Equal(2, mysql.Select("nick", "users", "share = 1").Count);
                // With only a table name, every row is deleted.
                mysql.Delete("users");
                Assert.Empty(mysql.Select("nick", "users"));
            }
        }

        [Fact]
        public void BadSqlReachesTheCaller() {
            using (MySQL mysql = new MySQL("exampledll_test", "exampledll", "exampledll")) {
                // Server errors reach the caller as exceptions rather than as empty results.
                // ThrowsAny accepts any derived exception type.
                Assert.ThrowsAny<Exception>(() => mysql.Select("nick", "no_such_table"));
                Assert.ThrowsAny<Exception>(() => mysql.Query("SELEKT 1"));
            }
        }
    }
}
